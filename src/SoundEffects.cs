/*
 * Plays a random clip from sounds on the attached AudioSource at random intervals; with an empty
 * array nothing ever plays.
 */
using System;
using UnityEngine;

public class SoundEffects : MonoBehaviour {

    public AudioClip[] sounds;
    AudioSource currentSound;
    public float randomTime;
    private bool playing;
    float timer;
    bool hasSounds;


    // Use this for initialization
    void Start () {
        currentSound = GetComponent<AudioSource>();
        // The integer Range excludes its maximum, so the first sound comes after 2 to 15 whole
        // seconds.
        timer = UnityEngine.Random.Range(2, 16);
        //check if there are sounds to make
        if (sounds.Length != 0)
        {
            hasSounds = true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (hasSounds)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                playSound();
                // The next wait is 20 to 39 s plus the source's current playback time.
                timer = UnityEngine.Random.Range(20, 40) + currentSound.time;
            }
        }
    }


    private void playSound()
    {
        currentSound.clip = sounds[UnityEngine.Random.Range(0, sounds.Length)];
        currentSound.Play();
    }
    
}
