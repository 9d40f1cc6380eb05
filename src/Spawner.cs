/*
 * Spawns queued prefabs one at a time at this object's position under Parent, waiting a random
 * MinTime to MaxTime seconds between spawns. Other code adds items to Queue through its public
 * getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {
	public Transform Parent;
	public float MinTime;
	public float MaxTime;
    


    // Use this for initialization
    void Start () {
		Queue = new Queue<GameObject>();
        GetComponent<MeshRenderer>().enabled = false;
	}
	// Update is called once per frame
	void Update () {
		if( Queue.Count == 0){
			return;
		}

		// The timer starts at 0, so the first queued object spawns at once.
		if( timer > 0){
			timer -= Time.deltaTime;
			return;
		}

		timer = UnityEngine.Random.Range(MinTime, MaxTime);

		GameObject obj = GameObject.Instantiate(Queue.Dequeue());
        
        obj.transform.SetParent(Parent);
		obj.transform.position = transform.position;
        

        
	}
    public Queue<GameObject> Queue { get; private set; }
	float timer;
}
