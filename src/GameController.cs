/*
 * Runs the match score for two sides, Orng and Turks: each has a point pool, and when one pool
 * drops to zero on the server the other side wins a set and both pools refill. Points and sets are
 * SyncVars, so only changes made on the server reach clients, and every instance redraws the UI
 * text from them each frame. Clients play a win or lose sound on each set change, based on the
 * local Color. The HUD class here starts networking from key presses.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GameController : NetworkBehaviour
{
    AudioSource AudSrc;
    public AudioClip SndWin;
    public AudioClip SndLose;
    [SyncVar]
    public int PointsOrng = 500;
    [SyncVar]
    public int PointsTurks = 500;

    /// <summary>
    /// Pool size for each set; the server's Start and every set win reset both pools to it.
    /// </summary>
    int ScoreOfSet = 2000;
    [SyncVar]
    public int SetsOrng;
    [SyncVar]
    public int SetsTurks;
    public Text text1;
    public Text text2;
    public Text text3;
    /// <summary>
    /// Set counts that a sound was last played for; a mismatch with the synced count means a new
    /// set was won.
    /// </summary>
    public int LastSet1;
    public int LastSet2;
    public Text Set1;
    public Text Set2;
    public Text Point1;
    public Text Point2;
    public int Color;
    public Text MyColor;

    // Use this for initialization
    void Start()
    {
        // Hides the three intro texts ten seconds after start.
        StartCoroutine(HideTexts());
        AudSrc = this.gameObject.GetComponent<AudioSource>();
        Set1.text = "Sets: " + SetsOrng.ToString();
        Set2.text = "Sets: " + SetsTurks.ToString();
        Point1.text = "Points: " + PointsOrng.ToString();
        Point2.text = "Points: " + PointsTurks.ToString();
        // Only the server resets sets and points. Clients get the values through the SyncVars.
        if (isServer || NetworkServer.active)
        {
            SetsTurks = 0;
            SetsOrng = 0;
            PointsOrng = ScoreOfSet;
            PointsTurks = ScoreOfSet;
        }
    }
    private IEnumerator HideTexts(){
        yield return new WaitForSeconds(10);
        text1.enabled = false;
        text2.enabled = false;
        text3.enabled = false;

    }
    // Update is called once per frame
    void Update()
    {
        // PlayerColor writes Color each frame; values other than 1 or 2 show the neutral label.
        if (Color == 1)
        {
            
            MyColor.text = "Jestes po Pomaranczowej Stronie";
        }
        if (Color == 2)
        {
            MyColor.text = "Jestes po Turkusowej Stronie";
        }
        if (Color != 1 && Color != 2)
        {
            MyColor.text = "Jestes po Żadnej Stronie";
        }
        SetsTurks = SetsTurks;
        SetsOrng = SetsOrng;

        if (isServer || NetworkServer.active)
        {
            // For example, PointsOrng reaching 0 raises SetsTurks by one and refills both pools to
            // 2000, so the PointsTurks check below cannot also fire in that frame.
            if (PointsOrng <= 0)
            {
                SetsTurks = SetsTurks + 1;
                PointsOrng = ScoreOfSet;
                PointsTurks = ScoreOfSet;
            }
            if (PointsTurks <= 0)
            {
                SetsOrng = SetsOrng + 1;
                PointsTurks = ScoreOfSet;
                PointsOrng = ScoreOfSet;
            }
        }
        // A set gained by Orng is a win for Color 1 and a loss for Color 2; a set gained by Turks
        // is the reverse.
        if (isClient)
        {
            if (SetsOrng != LastSet1)
            {
                if (Color == 1)
                {
                    AudSrc.PlayOneShot(SndWin, 0.8f);
                }
                if (Color == 2)
                {
                    AudSrc.PlayOneShot(SndLose, 0.8f);
                }
                LastSet1 = SetsOrng;
            }

            if (SetsTurks != LastSet2)
            {
                if (Color == 1)
                    AudSrc.PlayOneShot(SndLose, 0.8f);
                if (Color == 2)
                    AudSrc.PlayOneShot(SndWin, 0.8f);
                LastSet2 = SetsTurks;
            }
        }

           

        Set1.text = "Sets: " + SetsOrng.ToString();
        Set2.text = "Sets: " + SetsTurks.ToString();
        Point1.text = "Points: " + PointsOrng.ToString();
        Point2.text = "Points: " + PointsTurks.ToString();
        }
}
namespace UnityEngine.Networking
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AddComponentMenu("Network/NetworkManagerHUD")]
    public class NewNetworkHUD : MonoBehaviour
    {
        /// <summary>
        /// Awake replaces this with the NetworkManager on the same GameObject.
        /// </summary>
        public NetworkManager manager;
        [SerializeField] public bool showGUI = true;
        [SerializeField] public int offsetX;
        [SerializeField] public int offsetY;

        // Runtime variable
        bool showServer = false;

        void Awake()
        {
            manager = GetComponent<NetworkManager>();
        }
        // Update is called once per frame
        void Update()
        {
            if(!showGUI)
            {
                return;
            }

            // Keys only act while nothing is running and no matchmaker is set: S starts a server,
            // H a host and C a client.
            if (!NetworkClient.active && !NetworkServer.active && manager.matchMaker == null)
            {
                if (UnityEngine.Input.GetKeyDown(KeyCode.S))
                {
                    manager.StartServer();
                }
                if (UnityEngine.Input.GetKeyDown(KeyCode.H))
                {
                    manager.StartHost();
                }
                if (UnityEngine.Input.GetKeyDown(KeyCode.C))
                {
                    manager.StartClient();
                }
            }

            // Server and client both active means a host, which X stops.
            if (NetworkServer.active && NetworkClient.active)
            {
                if (UnityEngine.Input.GetKeyDown(KeyCode.X))
                {
                    manager.StopHost();
                }
            }

        }
    }
}
