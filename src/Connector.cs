/*
 * Button handlers that set the single-player flag on LANManager and then start a host. Both modes
 * go through StartHost.
 */
using UnityEngine;

public class Connector : MonoBehaviour {

    public Connector()
    { }

    public void createServer()
    {
        LANManager.instance.IsSinglePlayer = false;
        SoundManager.Instance.PlayClickSound();
        LANManager.instance.StartHost();
    }

    public void createSinglePlayer()
    {
        LANManager.instance.IsSinglePlayer = true;
        LANManager.instance.StartHost();
    }

}
