using UnityEngine;

public class CamFollow : MonoBehaviour {

    public Transform Target;

    Vector3 velocity;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // 0.2 is the approximate smoothing time in seconds; velocity must persist between frames
        // for SmoothDamp to ease.
        transform.position = Vector3.SmoothDamp(transform.position, Target.position, ref velocity, 0.2f);
	}
}
