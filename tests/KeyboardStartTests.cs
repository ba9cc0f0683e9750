using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class KeyboardStartTests
{
    [Fact]
    public void HStartsAHostWithTheSceneActiveAndALocalPlayer()
    {
        Engine.Reset();
        var manager = new GameObject("NetworkManager").AddComponent<NetworkManager>();
        manager.gameObject.AddComponent<NewNetworkHUD>();
        manager.startPositions.Add(new GameObject("Start").transform);
        manager.playerBuilder = () => new GameObject("Player").AddComponent<PlayerSetup>().gameObject;
        var platform = new GameObject("Platform").AddComponent<PlatformController>().gameObject;
        Assert.False(platform.activeSelf);

        Input.keysDown.Add(KeyCode.H);
        Engine.Frame();

        Assert.True(NetworkServer.active && NetworkClient.active && platform.activeSelf);
        Assert.True(manager.players[0].GetComponent<PlayerSetup>().isLocalPlayer);
    }
}
