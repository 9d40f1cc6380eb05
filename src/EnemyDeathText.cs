using UnityEngine;

public class EnemyDeathText : MonoBehaviour {


    private float timer;
    public int duration;

	// Update is called once per frame
	void Update () {
	    timer+=Time.deltaTime;
        // duration is in whole seconds; the text removes itself once reached.
        if (timer>=duration)
        {
            Destroy(this.gameObject);
        }
	}
}
