using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A single LAN room entry; its join button connects to IpAddress.
/// </summary>
public class LanRoomPrefab : MonoBehaviour {

    public string IpAddress;

    public Button JoinButton;

    public Text RoomName;
    // Use this for initialization
    void Start () {
        JoinButton.onClick.RemoveAllListeners();
        // IpAddress is read when the click happens, so a value assigned after Start is still used.
        JoinButton.onClick.AddListener(() => LANManager.instance.JoinLAN( IpAddress));
    }

    // Update is called once per frame
    void Update () {
		
	}
}
