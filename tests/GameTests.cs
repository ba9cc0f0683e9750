/*
 * Runs the whole game in one process against static state (Program's fields, Engine, Input and the
 * network flags), so each test instance rebuilds the scene and tests run one at a time. Console
 * output goes to a StringWriter per test, which lets Heard count the sound lines PlayOneShot
 * prints. A line such as "1 H" is often followed by an empty frame, because objects the key
 * activates start running only on the next frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds example/'s scene and plays typed lines through it, as the program does.
public class GameTests
{
    StringWriter output = new StringWriter();
    GameController game => Program.Controller;
    /// <summary>
    /// The first spawned player, which after H or C is the local one; indexing throws if no player
    /// exists.
    /// </summary>
    GameObject player => Program.Manager.players[0];

    public GameTests()
    {
        Console.SetOut(output);
        Program.Build();
    }

    static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
    static string Material(int platform) => Program.Platforms[platform].GetComponent<Renderer>().material.name;
    /// <summary>
    /// Counts "sound &lt;clip&gt; " in all output so far; the trailing space keeps a name from
    /// matching a longer one that starts with it.
    /// </summary>
    int Heard(string clip) => output.ToString().Split("sound " + clip + " ").Length - 1;
    /// <summary>
    /// Sets the side straight on the player's PlayerColor.
    /// </summary>
    void Side(int side) => player.GetComponent<PlayerColor>().mycolor = side;

    [Fact]
    public void HStartsAHostWithTheSceneActiveAndALocalPlayer()
    {
        Run("1 H");
        Assert.True(NetworkServer.active && NetworkClient.active && game.gameObject.activeSelf);
        Assert.True(player.GetComponent<PlayerSetup>().isLocalPlayer);
    }

    [Fact]
    public void KeysStartOnlyWhileNothingRunsAndXStopsOnlyAHost()
    {
        // Expects H and X to change nothing once S has started a plain server.
        Run("1 S", "1 H", "1 X");
        Assert.True(NetworkServer.active && !NetworkClient.active && Program.Manager.players.Count == 0);
        Program.Build();
        Run("1 C");
        Assert.True(!NetworkServer.active && NetworkClient.active && player.GetComponent<PlayerSetup>().isLocalPlayer);
        Program.Build();
        Run("1 H", "1 X");
        Assert.False(NetworkServer.active || NetworkClient.active || game.gameObject.activeSelf);
        Assert.Empty(Program.Manager.players);
        Program.Build();
        // With the HUD's showGUI off, H is expected to start nothing.
        Program.Manager.GetComponent<NewNetworkHUD>().showGUI = false;
        Run("1 H");
        Assert.False(NetworkServer.active);
    }

    [Fact]
    public void PlayerWalksAlongItsFacingAndJumpsOnlyFromTheGround()
    {
        Run("1 H", "60 Vertical=1");
        // 60 frames at Vertical=1 are expected to carry the player 6 units along z.
        Assert.Equal(6, player.transform.position.z, 2);
        // 18 frames of Mouse X are expected to turn the body a quarter turn, so the same walk then
        // goes along x.
        Run("18 Mouse_X=1", "60 Vertical=1");
        Assert.Equal(6, player.transform.position.x, 2);
        // One Jump frame is expected to lift the player to 1.19; a second press while airborne
        // should leave it near that height, giving no new jump.
        Run("1 Jump");
        Assert.Equal(1.19, player.transform.position.y, 2);
        Run("1 Jump");
        Assert.InRange(player.transform.position.y, 1.18, 1.19);
        Run("300");
        Assert.Equal(0, player.transform.position.y);
    }

    [Fact]
    public void MouseYPitchesTheCameraWithinItsBoundsAndMouseXTurnsTheBody()
    {
        // Pitch is expected to move 2 degrees a frame against Mouse Y: 10 frames give -20, 60 more
        // would pass -80 and stop there, and 90 frames back would reach 100 but stop at 50.
        Run("1 H", "10 Mouse_Y=1");
        var cam = GameObject.Find("Player Camera").transform;
        Assert.Equal(-20, cam.localEulerAngles.x, 3);
        Run("60 Mouse_Y=1");
        Assert.Equal(-80, cam.localEulerAngles.x);
        Run("90 Mouse_Y=-1");
        Assert.Equal(50, cam.localEulerAngles.x);
        Run("1 Mouse_X=1", "1 Mouse_X=100");
        Assert.Equal(45, player.transform.localEulerAngles.y);
    }

    [Fact]
    public void SpectatorCameraTurnsAtItsSpeedAndInvertFlipsTheVerticalAlone()
    {
        Run("60 Horizontal=1 Vertical=1");
        // 60 frames at 1 on both axes are expected to turn the spectator camera 20 degrees each;
        // with invert the next 60 bring x back to 0.
        Assert.Equal("(20.00, 20.00, 0.00)", Program.SceneCamera.transform.localEulerAngles.ToString());
        Program.SceneCamera.GetComponent<CameraControll>().invert = true;
        Run("60 Horizontal=1 Vertical=1");
        Assert.Equal(0, Program.SceneCamera.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void LocalPlayerHidesSceneCameraAndModelAndRemoteCopyIgnoresLocalInput()
    {
        Run("1 H", "1");
        Assert.False(Program.SceneCamera.activeSelf);
        Assert.Null(GameObject.Find("Player Model"));
        // join spawns a remote copy with isLocalPlayer false, which must not move with local
        // input.
        Run("1 join", "60 Vertical=1");
        var remote = Program.Manager.players[1];
        Assert.False(remote.GetComponent<PlayerMove>().enabled);
        Assert.Equal(0, remote.transform.position.z);
        Run("1 X");
        Assert.True(Program.SceneCamera.activeSelf);
    }

    [Fact]
    public void PlayerFallingOffTheFloorRespawnsAtTheStartPosition()
    {
        // 240 frames carry the player to z = 24, past the floor edge at 20, so it falls.
        Run("1 H", "240 Vertical=1");
        Assert.True(player.transform.position.y < 0);
        Run("11000");
        Assert.Equal("(0.00, 0.00, 0.00)", player.transform.position.ToString());
    }

    [Fact]
    public void MyColorNamesThePlayersSide()
    {
        string[] names = { "Jestes po Żadnej Stronie", "Jestes po Pomaranczowej Stronie", "Jestes po Turkusowej Stronie" };
        Run("1 S", "1");
        Assert.Equal(names[0], game.MyColor.text);
        Program.Build();
        Run("1 C", "2");
        Assert.Equal(names[0], game.MyColor.text);
        Program.Build();
        Run("1 H", "2");
        var side = player.GetComponent<PlayerColor>().mycolor;
        Assert.InRange(side, 1, 2);
        Assert.Equal(names[side], game.MyColor.text);
        Side(3 - side);
        Run("2");
        Assert.Equal(names[3 - side], game.MyColor.text);
    }

    [Fact]
    public void WalkingOntoAPlatformClaimsItForTenSeconds()
    {
        Run("1 H", "1");
        Side(1);
        // 45 frames reach z = 4.5, inside platform 1's trigger (4 to 6) as orange; 50 more reach
        // 9.5, inside platform 2's as turquoise.
        Run("45 Vertical=1");
        Side(2);
        Run("50 Vertical=1");
        // A body with no player scripts enters platform 3 (trigger z 14 to 16), which is expected
        // to stay grey.
        new GameObject("Box").AddComponent<CharacterController>().Move(new Vector3(0, 0, 15));
        Run("1");
        Assert.Equal("Mat1 Mat2 Mat0", Material(0) + " " + Material(1) + " " + Material(2));
        Assert.True(Heard("Clip1") == 1 && Heard("Clip2") == 1);
        // 600 frames are ten seconds at 60 a second, after which the claim is expected to lapse.
        Run("600");
        Assert.Equal("Mat0", Material(1));
        Assert.Equal(0, Program.Platforms[1].PlatformColor);
    }

    [Fact]
    public void ClaimTakesAPointASecondOnTheServerOnly()
    {
        Run("1 H", "1");
        Side(1);
        Run("45 Vertical=1", "60");
        // One second on an orange claim is expected to cost turquoise one point on the host.
        Assert.Equal(1999, game.PointsTurks);
        Run("900");
        Assert.Equal(1990, game.PointsTurks);
        Assert.Equal(2000, game.PointsOrng);
        Program.Build();
        Run("1 C", "1");
        // On a client the platform still changes material, but points are expected to stay.
        Program.Platforms[0].PlatformColor = 2;
        Run("120");
        Assert.Equal("Mat2", Material(0));
        Assert.Equal(500, game.PointsOrng);
    }

    [Fact]
    public void SideAtZeroPointsGivesTheOtherASetAndBothStartAgain()
    {
        Run("1 C");
        game.SetsOrng = 3;
        Run("1");
        Assert.Equal("Sets: 3", game.Set1.text);
        Program.Build();
        Run("1 H", "1");
        Assert.Equal("Points: 2000", game.Point1.text);
        // Zero turquoise points are expected to give orange a set and restore turquoise to 2000.
        game.PointsTurks = 0;
        Run("1");
        Assert.Equal("Sets: 1 Points: 2000", game.Set1.text + " " + game.Point2.text);
        game.PointsOrng = 0;
        Run("1");
        Assert.Equal("Sets: 1 Points: 2000", game.Set2.text + " " + game.Point1.text);
    }

    [Fact]
    public void SetEndPlaysWinOrLoseOnceForTheLocalSide()
    {
        Run("1 H", "1");
        Side(1);
        Run("1");
        game.PointsTurks = 0;
        Run("30");
        game.PointsOrng = 0;
        Run("30");
        Assert.True(Heard("SndWin") == 1 && Heard("SndLose") == 1);
    }

    [Fact]
    public void IntroTextsHideTenSecondsAfterTheGameStarts()
    {
        // 1 + 594 frames is just under ten seconds (600 frames); 12 more pass it.
        Run("1 H", "594");
        Assert.True(game.text1.enabled);
        Run("12");
        Assert.False(game.text1.enabled || game.text2.enabled || game.text3.enabled);
    }
}
