/*
 * Sets up each spawned player by ownership. On remote copies it disables the listed components so
 * that only the owner drives them. The local player instead hides the scene camera and its own
 * model. It also moves a player to a NetworkManager start position after a fall below y -60, and
 * it restores the scene camera when disabled.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerSetup : NetworkBehaviour
{
    [SerializeField]
    Behaviour[] DisableComp;
    [SerializeField]
    GameObject MyModel;
    Camera CameraScene;

    // Use this for initialization
    void Start()
    {
        if (!isLocalPlayer)
        {
            //łączy to czyli jak moje jest dla innego to jest false i działą program wyłącząjac kontrole
            for (int i = 0; i < DisableComp.Length; i++)
            {
                DisableComp[i].enabled = false;
            }
        }
        else
        {
            CameraScene = Camera.main;
            if (CameraScene != null)
            {
                CameraScene.gameObject.SetActive(false);
            }
            MyModel.SetActive(false);
        }
    }
    void Update()
    {
        if (gameObject.transform.position.y < -60)
        {
            Transform respawnPoint = NetworkManager.singleton.GetStartPosition();
            gameObject.transform.position = respawnPoint.position;
        }
    }
    void OnDisable()
    {
        if (CameraScene != null)
        {
            CameraScene.gameObject.SetActive(true);
        }
    }

}
