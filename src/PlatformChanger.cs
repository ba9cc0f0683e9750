/*
 * Shows which side holds a platform. A player entering the trigger records that player's color and
 * sets a timer of 10, and SetColor swaps the material and plays a side sound when the color
 * changes. PlatformController reads the recorded color and timer, counts the timer down and calls
 * SetColor.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlatformChanger : MonoBehaviour
{

    AudioSource AudSorce;
    public AudioClip Clip1;
    public AudioClip Clip2;
    public Material Mat0;
    public Material Mat1;
    public Material Mat2;
    public int MyTime;
    public int NewBefore;
    public int MyPlatformColor;
    public int LastColor;

    // Use this for initialization
    void Start()
    {
        AudSorce = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetColor(int mycolor)
    {
        // Comparing with LastColor keeps the sound from replaying when SetColor is called every
        // frame with the same value.
        if(mycolor != LastColor){
        if (mycolor == 0)
        {
            this.gameObject.GetComponent<Renderer>().material = Mat0;
        }
        if (mycolor == 1)
        {
            this.gameObject.GetComponent<Renderer>().material = Mat1;
            AudSorce.PlayOneShot(Clip1, 0.8f);

        }
        if (mycolor == 2)
        {
            this.gameObject.GetComponent<Renderer>().material = Mat2;
            AudSorce.PlayOneShot(Clip2, 0.8f);

        }
            LastColor = mycolor;
        }
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            MyPlatformColor = coll.transform.GetComponent<PlayerColor>().mycolor;
            MyTime = 10;
        }
    }
}
