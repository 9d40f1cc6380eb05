/*
 * Menu buttons: start loads the next scene in build order, and quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public void onStartClick()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }

    public void onQuitClick()
    {
        Application.Quit();
    }
}
