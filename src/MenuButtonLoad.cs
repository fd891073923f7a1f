/*
 * Loads the named scene on mouse release. With randomize set, it appends a number from 1 to
 * maxRandom, e.g. Level plus 2, and redraws until the result differs from the active scene when
 * more than one choice exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtonLoad : MonoBehaviour {

    public string scene;
    public bool randomize;
    public int maxRandom;

	public void OnMouseUp () {
        if (randomize)
        {
            string current = scene + Random.Range(1, maxRandom + 1);
            if (maxRandom > 1)
            {
                while (current == SceneManager.GetActiveScene().name)
                {
                    current = scene + Random.Range(1, maxRandom + 1);
                }
            }
            scene = current;

        }
        SceneManager.LoadScene(scene);
   }
}
