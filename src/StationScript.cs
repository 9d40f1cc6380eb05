using UnityEngine;
using UnityEngine.UI;

public class StationScript : MonoBehaviour {

    //will be used to print info text
    public Text text;
    public int Cost;

    private GameObject player; 
    private Inventory inventory;
    private PlayerStatus status;

    private WaveSystem waves;
    private int currentWave;
    private GameObject spawner;

    private bool canBuyElixir = true;
    private bool canBuyBead = true;

	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        inventory = player.GetComponent<Inventory>();
        status = player.GetComponent<PlayerStatus>();
        spawner = GameObject.FindGameObjectWithTag("Spawner");
        waves = spawner.GetComponent<WaveSystem>();
	}

    // Update is called once per frame
    void Update() //in case items can be bought after every wave
    {
        // A new wave allows one purchase of each item again.
        if (currentWave != waves.waveNum) {
            currentWave = waves.waveNum;
            canBuyElixir = true;
            canBuyBead = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            text.color = new Color(0, 0, 0, 1);

            if (tag == "Elixir")
            {
                text.text = "Press (Q) to Buy HP & Mana";
            }
            else
            {
                text.text = "Press (Q) to Buy Sheild";
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            text.color = Color.clear;
        }
    }

    void OnTriggerStay(Collider other) //if player is at station and pressed Q to buy the item
    {
        // Cost is charged only when the item is granted, so a refused or repeated buy costs nothing.
        if (other.tag == "Player" && Input.GetKeyDown(KeyCode.Q) && status.score >= Cost)
        {
            if (tag == "Elixir")
            {
                // Once canBuyElixir is false, the AddItem call is skipped, until the next wave.
                if (canBuyElixir && !inventory.AddItem("Elixir"))
                {
                    text.text = "You can only have one Elixir";
                }
                else if (canBuyElixir && status.ConsumeScore(Cost))
                {
                    canBuyElixir = false;
                }
            }
            else
            {
                if(canBuyBead && !inventory.AddItem("BlueBead"))
                {
                    text.text = "You can only have one Blue Bead";
                }
                else if (canBuyBead && status.ConsumeScore(Cost))
                { 
                    canBuyBead = false;
                }
            }
        }
    }
}
