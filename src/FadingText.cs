/*
 * Fades a UI Text in, holds it, then fades it out, each phase lasting about 1/Speed seconds.
 * ShowText sets the string and restarts the cycle from the fade-in.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FadingText : MonoBehaviour {
    private Text text;
    float timer;
    public float Speed = 1f;
    public enum State { In, Stay, Out }
    State state;


    void Awake() {
        text = GetComponent<Text>();
    }

   void Update() {
        // Once timer passes 1, the phase moves from In to Stay to Out. In Out, Update returns
        // early, so alpha stays where the fade left it.
        if (timer > 1) {
            switch (state) {
                case State.In:
                    state = State.Stay;
                    break;
                case State.Stay:
                    state = State.Out;
                    break;
                case State.Out:
                    return;
            }
            timer = 0;
        }

        timer += Time.deltaTime * Speed;

        Color c = text.color;
        if (state == State.In) {
            // Squaring timer eases the fade: at Speed 1, half a second in gives alpha 0.25.
            c.a = Mathf.Lerp(0, 1, timer * timer);
        }

        if (state == State.Out) {
            c.a = Mathf.Lerp(1, 0, timer * timer);
        }

        text.color = c;
    }
    public void ShowText(string str) {
        text.text = str;
        timer = 0;
        state = State.In;
    }
}
