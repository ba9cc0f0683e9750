using UnityEngine;
using UnityEngine.Networking;

public class PlayerColor : NetworkBehaviour
{
    private GameObject Controller;
    [SerializeField] int color;
    [SyncVar] public int mycolor;
    void Update()
    {
        var GC = Controller.GetComponent<GameController>();
        GC.Color = mycolor;
    }
    public void Start(){
        Controller = GameObject.Find("Controller");
        // The server rolls the side, 1 or 2 (the int overload of Random.Range excludes the upper
        // bound); clients get it through the SyncVar.
        if (isServer)
            mycolor = Random.Range(1,3);
    }
}
