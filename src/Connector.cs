using UnityEngine;

public class Connector : MonoBehaviour {

    public Connector()
    { }

    public void createServer()
    {
        LANManager.instance.IsSinglePlayer = false;
        SoundManager.Instance.PlayClickSound();
    }

    public void createSinglePlayer()
    {
        LANManager.instance.IsSinglePlayer = true;
    }

}
