/*
 * Rotates this object each frame from the Horizontal and Vertical input axes, scaled by moveSpeed
 * and frame time; invert flips the sign of the pitch.
 */
using UnityEngine;

public class CameraControll : MonoBehaviour
{

public bool invert;
    public float moveSpeed = 20f; 
    float hozTurn, verTurn;
	// Update is called once per frame
	void Update () {
        int invertControll = 1;
        if(invert)
        {
            invertControll = -1;
        }
        hozTurn = Input.GetAxis("Horizontal") * moveSpeed * Time.deltaTime;
        verTurn = Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime * invertControll;
     transform.Rotate(verTurn, hozTurn, 0.0f);
	}
}
