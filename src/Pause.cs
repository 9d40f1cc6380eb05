/*
 * Owns the paused flag that Bullet, PlayerActions and PlayerRotation poll, and switches the pause
 * menu, the pause button and Time.timeScale between 0 and 1. Escape toggles only while the game is
 * not over. The UI pause and resume handlers also raise clearNextAttack, which makes PlayerActions
 * swallow the next left-button release instead of firing, and PlayerActions then clears the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour {

    public GameObject pauseMenu;
    public GameObject pauseButton;

    private bool paused;
    private GameOver gameover;
    private bool clearNextAttack;

	// Use this for initialization
	void Start () {
        gameover = FindObjectOfType<GameOver>();
        paused = false;
        pauseButton.SetActive(true);
        pauseMenu.SetActive(false);
        clearNextAttack = false;
	}
	
	// Update is called once per frame
	void Update () {

        // isGameover is checked so that Escape cannot unfreeze time after GameOver.endGame.
        if (Input.GetKeyDown(KeyCode.Escape) && !gameover.isGameover())
        {
            //pause on escape key
            paused = !paused;
            if (paused)
            {
                pauseMenu.SetActive(true);
                pauseButton.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                pauseMenu.SetActive(false);
                pauseButton.SetActive(true);
                Time.timeScale = 1;
            }
        }

	}

    public bool isPaused()
    {
        return paused;
    }

    public bool isNextAttackCleared()
    {
        return clearNextAttack;
    }

    public void resumeClicked()
    {
        paused = false;
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
        clearNextAttack = true;
        pauseButton.SetActive(true);
    }

    public void toMainMenuClicked()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void cleared()
    {
        clearNextAttack = false;
    }

    public void pauseClicked()
    {
        clearNextAttack = true;
        paused = true;
        pauseMenu.SetActive(true);
        Time.timeScale = 0;
        pauseButton.SetActive(false);
    }

    public void setPause()
    {
        // Sets only the flag; GameOver already handles timeScale and the panels.
        paused = true;
    }
}
