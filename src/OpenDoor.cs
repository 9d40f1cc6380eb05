/*
 * Counts Enemy-tagged colliders in this trigger and wears the door down: lostHP grows by
 * enemyCounter × damageFrequency per second. With doorHP 10, two enemies and damageFrequency 1,
 * the door opens after 5 s, hiding the parent's renderer and collider for CloseDoor to restore.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{

    int enemyCounter;
    float lostHP;

    public float doorHP;
    public float damageFrequency;

    void Update()
    {
        UpdateHP();
        Open();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            enemyCounter++;      
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy" && enemyCounter > 0)
        {
            enemyCounter--;
        }
    }

    void UpdateHP()
    {
        if (doorHP - lostHP > 0)
        {
            lostHP += enemyCounter * damageFrequency * Time.deltaTime;
        }
    }

    void Open()
    {
        if (lostHP >= doorHP)
        {
            transform.parent.GetComponent<Renderer>().enabled = false;
            transform.parent.GetComponent<Collider>().enabled = false;
            // Resetting here means the next closing starts with an empty count and full HP.
            enemyCounter = 0;
            lostHP = 0;
        }
    }
}
