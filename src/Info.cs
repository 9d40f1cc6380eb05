/*
 * Plays the attached audio clip and loads the next scene in build order when it ends, or sooner if
 * toMainMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Info : MonoBehaviour
{
    AudioSource intro_track;
	// Use this for initialization
	void Start () {
        intro_track = GetComponent<AudioSource>();
        Invoke("toMainMenu", intro_track.clip.length);

	}

    public void toMainMenu()
    {
        print("skipped");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }
}
