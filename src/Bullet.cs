/*
 * Moves a projectile along its forward axis at speed units per second while the game is not
 * paused, and resolves its hit when it enters a trigger. Enemy hits either spread a slow or deal
 * damage and then remove the bullet, while walls only remove it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed;
    public float manaNeeded;
    public float damage;
    public float stunRadius;

    private Pause pause;

    // Use this for initialization
    void Start()
    {
        pause = FindObjectOfType<Pause>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause.isPaused())
        {
            //walking bullets
            transform.position += transform.forward.normalized * speed * Time.deltaTime;
        }
    }

    public float getManaNeeded() {
        return manaNeeded;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy" || other.tag == "EnemyFront")
        {
            // A positive stunRadius makes this a slowing shot that deals no damage; zero or less
            // falls through to plain damage.
            if (stunRadius > 0)
            {
                other.gameObject.GetComponentInParent<Enemy>().applySlow(stunRadius);
            }
            else
            {
                other.gameObject.GetComponentInParent<Enemy>().TakeDamage(damage);
            }
            Destroy(this.gameObject);
        }
        if (other.tag == "Wall")
        {
            Destroy(this.gameObject);
        }
    }
}
