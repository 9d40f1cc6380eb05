/*
 * Holds the player's health, mana, shield and score, and redraws the bars and score label from
 * them every frame. Start needs a Player-tagged object with an Inventory, plus a GameOver and a
 * Pause in the scene. While the game is unpaused, keys 1 and 2 call RemItem with slot 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour
{
    public float HP = 100f;
    public float Mana = 100f;
    public float Sheild = 0;

    public RectTransform HPSlider;
    public RectTransform ManaSlider;
    public RectTransform SheildSlider;
    public Text ScoreText;
    public int score = 0;

    Inventory inventory;
    GameObject player;
    GameOver gameover;
    Pause pause;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        inventory = player.GetComponent<Inventory>();
        gameover = FindObjectOfType<GameOver>();
        pause = FindObjectOfType<Pause>();
    }

    void Update()
    {
        if (!pause.isPaused() && Input.GetKeyDown(KeyCode.Alpha1)) {
            inventory.RemItem(0);
        }
        else if (!pause.isPaused() && Input.GetKeyDown(KeyCode.Alpha2)) {
            inventory.RemItem(1);
        }

        refreshUI();

        // This runs every frame, so endGame is called on each frame while HP stays at or below
        // zero.
        if (HP <= 0) {
            gameover.endGame(score);
        }
    }

    public void FillHP()
    {
        HP = 100f;
    }


    /// <summary>
    /// The shield absorbs damage first and only the overflow reaches HP: with Sheild 30 and damage
    /// 50, Sheild ends at 0 and HP drops by 20.
    /// </summary>
    public void RemHP(float damage)
    {
        Sheild -= damage;

        if (Sheild < 0){
            HP += Sheild;
            Sheild = 0;
        }
    }

    public void FillMana()
    {
        Mana = 100f;
    }

    /// <summary>
    /// If too little mana remains, nothing changes and false is returned.
    /// </summary>
    public bool RemMana(float usage)
    {
        if (usage > Mana)
            return false;
        Mana -= usage;
        return true;
    }

    public void FillSheild()
    {
        Sheild = 100f;
    }

    /// <summary>
    /// A stat is raised only while it is below 100, then clamped to 0..100, so HP 95 plus 20 ends
    /// at 100.
    /// </summary>
    public void AddHPAndMana(float hpValue, float manaValue){
        if (HP < 100){
            HP += hpValue;
        }

        if (Mana < 100){
            Mana += manaValue;
        }

        HP = Mathf.Clamp(HP, 0, 100);
        Mana = Mathf.Clamp(Mana, 0, 100);
    }

    public void AddScore(int score) { this.score += score; }

    public bool ConsumeScore(int score) {
        if (this.score < score)
            return false;
        this.score -= score;
        return true;
    }

    void refreshUI()
    {
        // The bars are scaled with 100 as full, so HP 50 gives half width. The shield bar scales
        // vertically.
        HPSlider.localScale = new Vector3(HP / 100, 1, 1);
        ManaSlider.localScale = new Vector3(Mana / 100, 1, 1);
        SheildSlider.localScale = new Vector3(1, Sheild / 100, 1);
        ScoreText.text = "Score: " + score;
    }
}
