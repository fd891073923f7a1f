/*
 * Loads the named scene when LoadScene is called. It loads synchronously, or, with preload set, it
 * uses an asynchronous load begun in Start and held back until LoadScene allows activation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ComponentLoadScene : MonoBehaviour {

    public string Scene;
    public bool preload;
    private AsyncOperation loadOp;

    // Use this for initialization
    void Start () {
        if (preload)
        {
            loadOp = SceneManager.LoadSceneAsync(Scene);
            loadOp.allowSceneActivation = false;
        }
	}
	
	public void LoadScene()
    {
        if (preload)
        {
            loadOp.allowSceneActivation = true;
        }
        else
        {
            SceneManager.LoadScene(Scene);
        }

    }
}
