/*
 * Drives a chasing enemy: each frame it steers toward the player through the NavMeshAgent, then
 * checks for death, then attacks when in reach. Death pays the player mana, capped at 100, and
 * score, and spawns a floating text bubble. A slow, started by a slowing bullet, halves the
 * enemy's velocity for 4 s and spreads to nearby enemies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public GameObject BubblePrefab;
    public float movementSpeed;
    public float attackSpeed;
    public float attackDistance;
    public float health;
    public float attack;
    public float regainValue; //how much health do i regain when I die
    public int score;
    public bool slowed;

    private Animator anim;
    private Rigidbody body;
    private UnityEngine.NavMeshAgent navAgent;
    private GameObject player;
    private PlayerStatus status;
    private float nextAttack;
    private Vector3 prevPos;
    private float smoothSpeed;

    // Use this for initialization
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        body = GetComponent<Rigidbody>();
        navAgent = GetComponent<UnityEngine.NavMeshAgent>();
        navAgent.speed = movementSpeed;

        player = GameObject.FindGameObjectWithTag("Player");
        status = player.GetComponent<PlayerStatus>();
        // Starting the cooldown at the current time lets the first attack land as soon as the
        // player is in range.
        nextAttack = Time.time;

        slowed = false;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        Kill();
        AttackPlayer();
    }

    void Move()
    {
        navAgent.SetDestination(player.transform.position);
        // The agent only plans the path and the Rigidbody carries the actual motion, so halving
        // this velocity is all a slow needs.
        body.velocity = navAgent.desiredVelocity; //displacement per second

        if (slowed)
        {
            body.velocity /= 2;
        }
        transform.LookAt(player.transform);

        //Smoothly change speed
        float speed = ((new Vector3(transform.position.x, 0, transform.position.z) - prevPos).magnitude) * 100;
        // Ground distance moved this frame is scaled by 100, then blended 8% per frame into
        // smoothSpeed; from 0, a 0.05-unit step gives speed 5 and smoothSpeed 0.4.
        smoothSpeed = smoothSpeed * 0.92f + speed * 0.08f;

        if (anim != null)
        {
            anim.SetFloat("Speed", smoothSpeed);
        }
        prevPos = transform.position;
        // The stored position drops its height, as the speed above does, so only ground motion counts.
        prevPos.y = 0;
    }

    void AttackPlayer()
    {
        float distance = Vector3.Distance(player.transform.position, transform.position);
        if (Time.time >= nextAttack && distance <= attackDistance)
        {
            status.RemHP(attack);
            // The cooldown is the reciprocal of attackSpeed: attackSpeed 2 allows one hit every
            // 0.5 s.
            nextAttack = Time.time + (1f / attackSpeed);
        }
    }

    public void TakeDamage(float ATK)
    {
        health -= ATK;
    }

    void Kill()
    {
        if (health <= 0)
        {
            status.Mana += regainValue;
            // Clamps mana to 100, so 95 plus a regainValue of 10 leaves 100.
            if (status.Mana > 100)
            {
                status.Mana = 100;
            }
            // Destroy takes effect after the frame, so the transform is still usable for placing
            // the bubble below.
            Destroy(this.gameObject);
            status.AddScore(score);

            //create bubble to show the regained mana when killing the ghost
            GameObject bubble = Instantiate(BubblePrefab);
            bubble.transform.position = transform.position + new Vector3(0, 2, 0);
            bubble.GetComponentInChildren<Text>().text = "+" + regainValue;

        }
    }
    public void applySlow(float radius)
    {
        // Slows this enemy and every Enemy-tagged object within radius of this enemy's position.
        Slow();
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            print(Vector3.Distance(enemy.transform.position, transform.position));
            if (Vector3.Distance(enemy.transform.position, transform.position) <= radius)
            {
                if (enemy.gameObject.GetComponent<Enemy>())
                {
                    enemy.gameObject.GetComponentInParent<Enemy>().Slow();
                }
            }
        }

    }
    public void Slow()
    {
        print("slowed");
        slowed = true;
        // A new slow replaces the pending clear, so it lasts its full 4 s.
        CancelInvoke("clearSlow");
        Invoke("clearSlow", 4);
    }
    void clearSlow()
    {
        slowed = false;
    }

}
