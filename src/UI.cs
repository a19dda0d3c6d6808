/*
 * Methods for UI events that load scenes by build index or name, show or hide GameObjects, and
 * quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour {

    public void sceneChange(int i) {
        Debug.Log(i);
        SceneManager.LoadScene(i);
    }

    public void sceneChange(string str) {
        Debug.Log(str);
        SceneManager.LoadScene(str);
    }

    public void showObject(GameObject go) {

        go.SetActive(true);
    }

    public void disableObject(GameObject go) {

        go.SetActive(false);
    }

    public void quit() {

        Application.Quit();
        // Application.Quit has no effect in the editor, so this pauses play there.
        Debug.Break();
    }
}
