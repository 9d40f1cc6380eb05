/*
 * Moves the player's Rigidbody on the ground plane from the raw horizontal and vertical axes in
 * each physics step. It also sets the animator's running flag while either axis is non-zero.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float Speed;
    private Vector3 movement;
    private Rigidbody playerRigidbody;
    private Animator anim;

    // Use this for initialization
    void Start()
    {
        playerRigidbody = GetComponent<Rigidbody>();
        anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame, use fixedupdate instead of update since using physics
    void FixedUpdate()
    {
        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");

        Move(h, v);
    }

    private void Move(float h, float v)
    {
        movement.Set(h, 0, v);
        // Normalizing keeps diagonal input as fast as straight input: (1,0,1) becomes length 1
        // before it is scaled by Speed.
        movement = movement.normalized * Speed * Time.deltaTime;

        playerRigidbody.MovePosition(transform.position + movement);
        
        if (h != 0 || v != 0)
        {
            anim.SetBool("IsRunningForward", true);
        }
        else
        {
            anim.SetBool("IsRunningForward", false);
        }
    }

}
