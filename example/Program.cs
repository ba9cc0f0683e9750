// The start: it does the engine's part, building the scene in code and running frames on typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Holds what Build makes in static fields, so Print and the tests can reach the scene after any
/// rebuild; Build replaces each field, and Platforms is cleared rather than replaced.
/// </summary>
public static class Program
{
    /// <summary>
    /// Tagged MainCamera in Build, so Camera.main finds it while it is active and enabled.
    /// </summary>
    public static GameObject SceneCamera;
    public static NetworkManager Manager;
    public static GameController Controller;
    /// <summary>
    /// The three platform scripts in the order made, nearest first at z = 5; Print and the tests
    /// index into it.
    /// </summary>
    public static List<PlatformController> Platforms = new List<PlatformController>();

    public static void Main()
    {
        // Build must run before the first frame; reading stops at end of input, when ReadLine
        // gives null.
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Build()
    {
        // Clears every object, coroutine, input and network flag, so Build can run again in one
        // process without the old scene still getting frames.
        Engine.Reset();
        SceneCamera = new GameObject("Main Camera");
        SceneCamera.tag = "MainCamera";
        SceneCamera.AddComponent<Camera>();
        SceneCamera.AddComponent<CameraControll>();

        var network = new GameObject("NetworkManager");
        Manager = network.AddComponent<NetworkManager>();
        network.AddComponent<NewNetworkHUD>();
        // A single start at the origin; GetStartPosition cycles through the list modulo its count,
        // so every player spawns at (0, 0, 0).
        Manager.startPositions.Add(new GameObject("Start Position").transform);
        // Called once per spawned player, by host, client and join alike.
        Manager.playerBuilder = BuildPlayer;

        var floor = new GameObject("Floor").AddComponent<Collider>();
        // With height 1 centred half a unit down, the floor's top is at y = 0 and it spans -20 to
        // 20 in x and z; a body past that edge no longer lands on it.
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(40, 1, 40);

        var controller = new GameObject("Controller");
        controller.AddComponent<AudioSource>();
        Controller = controller.AddComponent<GameController>();
        Controller.SndWin = new AudioClip { name = "SndWin" };
        Controller.SndLose = new AudioClip { name = "SndLose" };
        Controller.text1 = Hud("Zajmij platformy");
        Controller.text2 = Hud("Platforma zabiera punkty");
        Controller.text3 = Hud("Zero punktow to przegrany set");
        Controller.Set1 = Hud(null);
        Controller.Set2 = Hud(null);
        Controller.Point1 = Hud(null);
        Controller.Point2 = Hud(null);
        Controller.MyColor = Hud(null);

        var grey = new Material { name = "Mat0" };
        var orange = new Material { name = "Mat1" };
        var turquoise = new Material { name = "Mat2" };
        var orangeClip = new AudioClip { name = "Clip1" };
        var turquoiseClip = new AudioClip { name = "Clip2" };
        Platforms.Clear();
        // Platforms sit along z at 5, 10 and 15, each with a 2-unit trigger box, so platform 1 is
        // entered between z = 4 and 6 while y stays within 1 of 0.
        for (int i = 1; i <= 3; i++)
        {
            var platform = new GameObject("Platform" + i);
            platform.transform.position = new Vector3(0, 0, 5 * i);
            platform.AddComponent<AudioSource>();
            // All platforms share one grey material object, whose name Print shows.
            platform.AddComponent<Renderer>().material = grey;
            var changer = platform.AddComponent<PlatformChanger>();
            changer.Mat0 = grey;
            changer.Mat1 = orange;
            changer.Mat2 = turquoise;
            changer.Clip1 = orangeClip;
            changer.Clip2 = turquoiseClip;
            Platforms.Add(platform.AddComponent<PlatformController>());
            // The trigger sits on the platform object itself, so entering it calls OnTriggerEnter
            // on every enabled Behaviour there, the PlatformController among them.
            var trigger = platform.AddComponent<Collider>();
            trigger.size = new Vector3(2, 2, 2);
            trigger.isTrigger = true;
        }
    }

    /// <summary>
    /// Each text gets its own object; a null text stays null until something sets it.
    /// </summary>
    static Text Hud(string text)
    {
        var hud = new GameObject("Text").AddComponent<Text>();
        hud.text = text;
        return hud;
    }

    // Stands for the player prefab.
    static GameObject BuildPlayer()
    {
        // The player camera is a separate object with no parent, so it keeps its own rotation;
        // PlayerMove reaches it only through the cam field.
        var player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        var move = player.AddComponent<PlayerMove>();
        var camera = new GameObject("Player Camera").AddComponent<Camera>();
        Serialize(move, "cam", camera.transform);
        var setup = player.AddComponent<PlayerSetup>();
        // Both the move script and the player camera go into DisableComp.
        Serialize(setup, "DisableComp", new Behaviour[] { move, camera });
        Serialize(setup, "MyModel", new GameObject("Player Model"));
        player.AddComponent<PlayerColor>();
        return player;
    }

    // Sets a private [SerializeField] field, as the scene loader does.
    static void Serialize(object script, string field, object value) => Field(script, field).SetValue(script, value);

    /// <summary>
    /// Looks only at instance non-public fields declared on the runtime type; an unknown name gives
    /// null, so Serialize or Print then throws.
    /// </summary>
    static FieldInfo Field(object script, string field) => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so "60  Vertical=1" reads as two words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames;
        // A first word that is not an integer prints usage and runs no frame; 0 applies the input
        // and prints without a frame, and a negative count likewise runs none.
        if (words.Length == 0 || !int.TryParse(words[0], out frames))
        {
            Console.WriteLine("usage: N [Axis=value|S|H|C|X|join|Button]...");
            return;
        }
        // Axes and buttons last only for this line's frames; keys are cleared by Engine.Frame
        // after each frame instead, so a key counts for one frame, and with 0 frames it waits for
        // the next line.
        Input.axes.Clear();
        Input.buttons.Clear();
        foreach (var word in words[1..])
        {
            var pair = word.Split('=');
            float value;
            KeyCode key;
            // Checked in order: Name=value with an invariant float sets an axis, underscores
            // becoming spaces (Mouse_X=1 sets "Mouse X" to 1); a defined KeyCode name in exact
            // case, or a number matching one such as 0, presses a key; join spawns a remote player
            // only while a server runs; anything else, such as Jump, is held as a button.
            if (pair.Length == 2 && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                Input.axes[pair[0].Replace('_', ' ')] = value;
            else if (Enum.TryParse(word, out key) && Enum.IsDefined(key))
                Input.keysDown.Add(key);
            else if (word == "join" && NetworkServer.active)
                Manager.SpawnRemotePlayer();
            else
                Input.buttons.Add(word);
        }
        for (int i = 0; i < frames; i++)
            Engine.Frame();
        // Prints once after all the frames, not after each.
        Print();
    }

    static void Print()
    {
        var c = Controller;
        Console.WriteLine($"time {F(Time.time)}  server {NetworkServer.active}  client {NetworkClient.active}");
        Console.WriteLine($"orange: {c.Point1.text} {c.Set1.text}  turquoise: {c.Point2.text} {c.Set2.text}  {c.MyColor.text}");
        foreach (var intro in new[] { c.text1, c.text2, c.text3 })
            if (intro.enabled)
                Console.WriteLine("  " + intro.text);
        foreach (var platform in Platforms)
            Console.WriteLine($"{platform.gameObject.name}: {platform.GetComponent<Renderer>().material.name}");
        foreach (var player in Manager.players)
        {
            var move = player.GetComponent<PlayerMove>();
            // Read through reflection because cam is a non-public field of PlayerMove.
            var cam = (Transform)Field(move, "cam").GetValue(move);
            // Turn is the body's yaw; pitch is the separate camera's x angle.
            Console.WriteLine($"player at {player.transform.position} turn {F(player.transform.localEulerAngles.y)} pitch {F(cam.localEulerAngles.x)}"
                + $" side {player.GetComponent<PlayerColor>().mycolor} local {player.GetComponent<PlayerSetup>().isLocalPlayer}");
        }
        Console.WriteLine($"scene camera turn {SceneCamera.transform.localEulerAngles} shows {SceneCamera.activeSelf}");
    }

    /// <summary>
    /// Two decimals in invariant culture: 0.016666 gives "0.02".
    /// </summary>
    static string F(float value) => value.ToString("F2", CultureInfo.InvariantCulture);
}
