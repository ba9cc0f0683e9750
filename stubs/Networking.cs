// Stand-in for Unity's old networking layer (UnityEngine.Networking) in one process, with no real
// network: starting a server, host or client sets flags, activates the networked scene objects and
// spawns players.
using System.Collections.Generic;

namespace UnityEngine.Networking;

public class SyncVar : System.Attribute { }

public static class NetworkServer
{
    public static bool active { get; internal set; }
}

public static class NetworkClient
{
    public static bool active { get; internal set; }
}

public class NetworkBehaviour : MonoBehaviour
{
    public bool isServer => NetworkServer.active;
    public bool isClient => NetworkClient.active;
    public bool isLocalPlayer { get; internal set; }
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;
    // No matchmaker here: it stays null.
    public MonoBehaviour matchMaker;
    public List<Transform> startPositions = new List<Transform>();
    // Stands for the player prefab: builds one player.
    public System.Func<GameObject> playerBuilder;
    public List<GameObject> players = new List<GameObject>();
    int nextStart;

    void Awake()
    {
        singleton = this;
    }

    public Transform GetStartPosition() => startPositions[nextStart++ % startPositions.Count];

    public void StartServer() => Begin(true, false);

    public void StartHost()
    {
        Begin(true, true);
        Spawn(true);
    }

    public void StartClient()
    {
        Begin(false, true);
        Spawn(true);
    }

    // Stands for another client joining: its player spawns here as a remote copy.
    public GameObject SpawnRemotePlayer() => Spawn(false);

    public void StopHost()
    {
        NetworkServer.active = NetworkClient.active = false;
        foreach (var player in players)
            Object.Destroy(player);
        players.Clear();
        SetSceneActive(false);
    }

    void Begin(bool server, bool client)
    {
        NetworkServer.active = server;
        NetworkClient.active = client;
        SetSceneActive(true);
    }

    void SetSceneActive(bool value)
    {
        foreach (var obj in GameObject.All)
            if (obj.GetComponent<NetworkBehaviour>() != null)
                obj.SetActive(value);
    }

    GameObject Spawn(bool local)
    {
        var player = playerBuilder();
        player.transform.position = GetStartPosition().position;
        foreach (var component in player.Components)
            if (component is NetworkBehaviour networked)
                networked.isLocalPlayer = local;
        player.SetActive(true);
        players.Add(player);
        return player;
    }
}
