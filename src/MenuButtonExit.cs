/*
 * Quits the application when the mouse button is released over this object's collider after being
 * pressed on it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtonExit : MonoBehaviour {

	void OnMouseUp () {
        Application.Quit();
	}
}
