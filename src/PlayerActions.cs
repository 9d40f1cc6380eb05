/*
 * Turns mouse input into attacks while not paused: a right-button release fires the special
 * attack. A left-button release fires a heavy attack if the button was held 0.25 s or longer,
 * otherwise a light one. Each attack needs enough mana at release, starts an animator trigger and
 * spawns the bullet prefab 0.33 s later, when mana is checked again and spent.
 */
using UnityEngine;

public class PlayerActions : MonoBehaviour
{
    //attack bullets
    public GameObject lightAttack;
    public GameObject heavyAttack;
    public GameObject specialAttack;

    private PlayerStatus stats;
    private Pause pause;
    private float clickTime;
    private Animator anim;

    // Use this for initialization
    void Start()
    {
        pause = FindObjectOfType<Pause>();
        stats = GetComponent<PlayerStatus>();
        // The animator is taken from the children of the Player-tagged object, not from this
        // object.
        anim = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause.isPaused())
        {
            //Right Click Button for special attack
            if (Input.GetMouseButtonUp(1) && stats.Mana >= specialAttack.GetComponent<Bullet>().manaNeeded)
            {
                anim.SetTrigger("Attack2");
                Invoke("fireSpecialAttack", 0.33f);
            }

            //Left Mouse Button for basic or heavy attack
            if (Input.GetMouseButtonDown(0))
            {
                clickTime = Time.time;
            }

            // On release, hold time picks the attack: pressed at 1.0 s and released at 1.3 s gives
            // 0.3 s, a heavy attack, while 0.2 s would give a light one.
            if (Input.GetMouseButtonUp(0))
            {
                // After a UI pause or resume click, this release is used up resetting Pause's flag
                // and fires nothing.
                if (pause.isNextAttackCleared())
                {
                    pause.cleared();
                }
                else
                {
                    //heavy attack
                    if ((Time.time - clickTime) >= 0.25f && stats.Mana >= heavyAttack.GetComponent<Bullet>().manaNeeded)
                    {
                        anim.SetTrigger("Attack2");
                        Invoke("fireHeavyAttack", 0.33f);
                    }
                    //light attack
                    if ((Time.time - clickTime) < 0.25f && stats.Mana >= lightAttack.GetComponent<Bullet>().manaNeeded)
                    {
                        anim.SetTrigger("Attack1");
                        Invoke("fireLightAttack", 0.33f);
                    }

                }
            }
        }

    }

    private void fireSpecialAttack()
    {
        Vector3 spawnPos = transform.position + transform.eulerAngles.normalized;
        // The spawn height comes from the player's scale, three quarters of its y scale, not from
        // its position.
        spawnPos.y = transform.localScale.y * 0.75f;
        // Mana may have changed during the delay, so the bullet spawns only if RemMana returns
        // true, and it takes the player's rotation.
        if (stats.RemMana(specialAttack.GetComponent<Bullet>().getManaNeeded()))
        {
            print("special right attack");
            Instantiate(specialAttack, spawnPos, transform.rotation);
        }
        else
        {
            print("No mana for special attack");
        }
    }
   

    private void fireHeavyAttack()
    {
        Vector3 spawnPos = transform.position + transform.eulerAngles.normalized;
        spawnPos.y = transform.localScale.y * 0.75f;
        if (stats.RemMana(heavyAttack.GetComponent<Bullet>().getManaNeeded()))
        {
            print("Heavy left attack");
            Instantiate(heavyAttack, spawnPos, transform.rotation);
        }
        else
        {
            print("No mana for heavy attack");
        }
    }

    private void fireLightAttack()
    {
        Vector3 spawnPos = transform.position + transform.eulerAngles.normalized;
        spawnPos.y = transform.localScale.y * 0.75f;
        if (stats.RemMana(lightAttack.GetComponent<Bullet>().getManaNeeded()))
        {
            print("Light left attack");
            Instantiate(lightAttack, spawnPos, transform.rotation);
        }
        else
        {
            print("No mana for light attack");
        }
    }
}
