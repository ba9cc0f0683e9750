/*
 * Syncs a platform's side over the network and drains points from the opposing side while the
 * platform is held. Each frame the server copies the color and timer from PlatformChanger, keeping
 * the color while the timer runs and resetting it to 0 when the timer ends; clients just apply the
 * synced PlatformColor. A server-only coroutine ticks once a second, lowering the timer and taking
 * one point from GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PlatformController : NetworkBehaviour
{
    private GameObject Controller;
    [SyncVar]
    public int PlatformColor;
    private PlatformChanger Changer;
    public int MyTime;
    private Transform PlayerTranform;
    public int LastColor;


    void Awake()
    {
        Changer = transform.GetComponent<PlatformChanger>();
        Controller = GameObject.Find("Controller");
        ResetColor();
    }

    // Use this for initialization
    void Start()
    {
        if (isServer == true)
        {
            StartCoroutine(OneSecound());
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (isServer)
        {
            LastColor = Changer.MyPlatformColor;
            MyTime = Changer.MyTime;
            // Entry sets the timer to 10 and the coroutine lowers it once a second, so the color
            // holds for about ten seconds after the last touch.
            if (Changer.MyTime > 0)
            {
                if (PlatformColor != LastColor)
                {
                    PlatformColor = LastColor;
                    this.GetComponent<PlatformChanger>().SetColor(PlatformColor);
                }
            }
            else
            {
                PlatformColor = 0;
                this.GetComponent<PlatformChanger>().SetColor(0);
            }
        }
        else
        {
            this.GetComponent<PlatformChanger>().SetColor(PlatformColor);
        }

    }
    public void ResetColor()
    {
        PlatformColor = 0;
    }

    IEnumerator OneSecound()
    {
        yield return new WaitForSeconds(1);
        if (Changer.MyTime > 0)
        {
            Changer.MyTime--;
        }

        if (PlatformColor == 1)
        {
            var GC = Controller.GetComponent<GameController>();
            GC.PointsTurks = GC.PointsTurks - 1;
        }
        else if (PlatformColor == 2)
        {
            var GC = Controller.GetComponent<GameController>();
            GC.PointsOrng = GC.PointsOrng - 1;
        }
        // Starting itself again makes the one-second tick repeat.
        StartCoroutine(OneSecound());
    }
}
