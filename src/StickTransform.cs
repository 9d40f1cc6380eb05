/*
 * Captures the local position and rotation at start and reapplies them every frame, overriding any
 * other change to them.
 */
using UnityEngine;

public class StickTransform : MonoBehaviour
{
    Vector3 initialPos;
    Quaternion initialRot;

    void Start()
    {
        initialPos = transform.localPosition;
        initialRot = transform.localRotation;
    }


    void Update()
    {
        //Make all weapons stick to the player
        transform.localPosition = initialPos;
        transform.localRotation = initialRot;
    }
}
