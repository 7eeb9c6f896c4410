using StockExchange;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The game's network manager, kept across scenes: single player and LAN games are hosted here, and a hosted LAN
/// game is announced through Discovery.
/// </summary>
public class LANManager : NetworkManager
{
    public static LANManager instance
    {
        get { return (LANManager)singleton; }
    }

    public bool IsSinglePlayer;
    public NetworkDiscovery Discovery;

    public void JoinLAN(string ip)
    {
        networkAddress = ip;
        StartClient();
    }

    public override void OnStartHost()
    {
        if (!IsSinglePlayer)
        {
            Discovery.broadcastData = UserData.GamingName;
            Discovery.Initialize();
            Discovery.StartAsServer();
        }
    }

    public override void OnStopHost()
    {
        Discovery.StopBroadcast();
    }

    /// <summary>
    /// The new player takes the first free seat.
    /// </summary>
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        GameObject player = Instantiate(playerPrefab);
        NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        player.GetComponent<Player>().AssignID(GameManager.singleton.Seats.FindIndex(seat => !seat.IsOccupied) + 1);
    }
}
