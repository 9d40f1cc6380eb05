/*
 * Shows the game-over panel with the final score and freezes play by zeroing Time.timeScale and
 * marking Pause as paused. That stops the pause-gated scripts and, through isGameover, the Escape
 * toggle. Restart reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

    private bool gameover;
    private Pause pause;


    public GameObject gameoverPanel;
    public Text scoreText;
    
	// Use this for initialization
	void Start () {
        // Time.timeScale persists across scene loads, so this undoes a freeze left by an earlier
        // game over or pause.
        Time.timeScale = 1;
        pause = FindObjectOfType<Pause>();
        gameoverPanel.SetActive(false);
        gameover = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public bool isGameover()
    {
        return gameover;
    }

    public void endGame(float score)
    {
        gameover = true;
        Time.timeScale = 0;
        gameoverPanel.SetActive(true);
        scoreText.text = "Your score is " + score;
        pause.setPause();
    }

    public void restartClicked()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void toMainMenuClicked()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
