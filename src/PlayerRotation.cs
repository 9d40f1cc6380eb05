/*
 * Turns the player each frame toward the point where the mouse ray hits GroundCollider, unless
 * paused.
 */
using UnityEngine;

public class PlayerRotation : MonoBehaviour
{
    public BoxCollider GroundCollider;
    private Pause pause;
    private Camera cam;

    // Use this for initialization
    void Start()
    {

        pause = FindObjectOfType<Pause>();
        cam = Camera.main;

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Input.mousePosition;

        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        // Only GroundCollider is tested, within 10000 units; on a miss the player keeps its
        // facing.
        if (!GroundCollider.Raycast(ray, out hit, 10000f))
        {
            return;
        }
        pos = hit.point;

        if (!pause.isPaused())
        {
            transform.LookAt(pos);
            // Keeping only yaw stops the player tilting toward hit points that are lower or
            // higher.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }
}
