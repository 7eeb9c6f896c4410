using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Listens in the lobby for games announced on the LAN, and lists each one once as a room.
/// </summary>
public class LanDiscovery : NetworkDiscovery
{
    public Transform RoomList;
    public GameObject RoomPrefab;
    private List<string> Heard = new List<string>();

    void Start()
    {
        Initialize();
        StartAsClient();
    }

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        if (Heard.Contains(fromAddress))
            return;
        Heard.Add(fromAddress);
        LanRoomPrefab Room = Instantiate(RoomPrefab, RoomList).GetComponent<LanRoomPrefab>();
        Room.IpAddress = fromAddress;
        Room.RoomName.text = data;
    }
}
