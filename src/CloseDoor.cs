/*
 * Restores a door that OpenDoor hid: once something has stayed in this trigger for longer than
 * waitingTime while the parent is invisible, the parent's renderer and collider are re-enabled.
 */
using UnityEngine;

public class CloseDoor : MonoBehaviour {

    public float waitingTime;

    Renderer parentRenderer;
    float timer;
    bool isColliding; 

	// Use this for initialization
	void Start () {
        parentRenderer = transform.parent.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {

        if (isColliding && parentRenderer.enabled == false)
        {
            // The timer is not reset on exit, so time spent inside adds up across visits.
            timer += Time.deltaTime;
        }

        if (timer>waitingTime)
        {
            timer = 0;
            parentRenderer.enabled = true;
            transform.parent.GetComponent<Collider>().enabled = true;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        isColliding = true;
    }

    void OnTriggerExit(Collider other)
    {
        isColliding = false;
    }
}
