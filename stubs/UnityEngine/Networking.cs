// Stand-in for UNet (UnityEngine.Networking), written for this project. This process is the host: a command or
// an RPC is a plain call that runs at once, as it does on a host, and a SyncVar is a plain field. No other machine
// answers here, so a client only logs where it would connect, and LAN announcements come from the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;

        public bool isLocalPlayer => NetworkServer.localPlayer == gameObject;

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            fieldValue = value;
        }
    }

    public class SyncListStruct<T> : IEnumerable<T> where T : struct
    {
        readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Add(T item) => items.Add(item);
        public void Clear() => items.Clear();

        /// <summary>The engine's network weaver writes these for a list that does not.</summary>
        public virtual void SerializeItem(NetworkWriter writer, T item) => throw new NotSupportedException();
        public virtual T DeserializeItem(NetworkReader reader) => throw new NotSupportedException();

        public IEnumerator<T> GetEnumerator() => items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NetworkWriter
    {
        readonly BinaryWriter writer = new BinaryWriter(new MemoryStream());

        public void Write(string value) => writer.Write(value);

        /// <summary>Seven bits a byte, the high bit set while more follow.</summary>
        public void WritePackedUInt64(ulong value)
        {
            for (; value >= 0x80; value >>= 7)
                writer.Write((byte)(value | 0x80));
            writer.Write((byte)value);
        }

        public byte[] ToArray() => ((MemoryStream)writer.BaseStream).ToArray();
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;

        public NetworkReader(byte[] buffer) => reader = new BinaryReader(new MemoryStream(buffer));

        public string ReadString() => reader.ReadString();

        public ulong ReadPackedUInt64()
        {
            ulong value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80)
                    return value;
            }
        }
    }

    public class NetworkConnection
    {
    }

    public static class NetworkServer
    {
        public static bool active;
        internal static GameObject localPlayer;

        /// <summary>The only connection here is the host's own, so the player becomes the local player.</summary>
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            localPlayer = player;
            return true;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public GameObject playerPrefab;
        public string onlineScene;
        public string offlineScene;

        void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>Loads the online scene and adds the host's own player.</summary>
        public void StartHost()
        {
            NetworkServer.active = true;
            SceneManager.LoadScene(onlineScene);
            OnStartHost();
            OnServerAddPlayer(new NetworkConnection(), 0);
        }

        public void StartClient()
        {
            Debug.Log("Connecting to " + networkAddress);
        }

        public static void Shutdown()
        {
            NetworkServer.active = false;
            NetworkServer.localPlayer = null;
            singleton.OnStopHost();
            SceneManager.LoadScene(singleton.offlineScene);
        }

        public virtual void OnStartHost()
        {
        }

        public virtual void OnStopHost()
        {
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab), playerControllerId);
        }
    }

    /// <summary>There is no LAN here: the host program hands announcements in through Receive.</summary>
    public class NetworkDiscovery : MonoBehaviour
    {
        public string broadcastData = "HELLO";
        public bool isServer;
        public bool isClient;

        public bool Initialize() => true;

        public bool StartAsServer()
        {
            isServer = true;
            Debug.Log("Announcing on the LAN: " + broadcastData);
            return true;
        }

        public bool StartAsClient() => isClient = true;

        public void StopBroadcast() => isServer = isClient = false;

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }

        /// <summary>For the host program: an announcement reaches every discovery that listens.</summary>
        public static void Receive(string fromAddress, string data)
        {
            foreach (NetworkDiscovery d in Engine.Behaviours.OfType<NetworkDiscovery>().Where(d => d.isClient && !d.destroyed).ToList())
                d.OnReceivedBroadcast(fromAddress, data);
        }
    }
}
