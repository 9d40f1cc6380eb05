/*
 * Restores the player's HP and mana while a Player-tagged collider is inside this trigger, at
 * HPRegenRate and ManaRegenRate per second, since each frame adds the rate times the frame time.
 */
using UnityEngine;

public class ShrineController : MonoBehaviour {

    public float HPRegenRate;
    public float ManaRegenRate;
    private bool withinRange;
    private GameObject player;
    private PlayerStatus status;

    // Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        status = player.GetComponent<PlayerStatus>();
	}
	
	// Update is called once per frame
	void Update () {
        if (withinRange)
        {
            // With a rate of 10 and a 0.02 s frame, 0.2 is added that frame.
            status.AddHPAndMana(HPRegenRate * Time.deltaTime, ManaRegenRate * Time.deltaTime);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            withinRange = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            withinRange = false;
        }
    }

}
