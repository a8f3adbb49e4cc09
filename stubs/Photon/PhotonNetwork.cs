// Stand-in for PUN Classic's PhotonNetwork, Room, RoomOptions, TypedLobby, PhotonPlayer, PhotonTargets and PhotonLogLevel (the game's multiplayer server is not rebuilt): never connected unless a test calls SimulateConnected; then it acts as a server holding only this client: a random join finds no room, a created room holds this one player, who is its master client.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

public class TypedLobby
{
	public string Name;
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsOpen = true;
	public bool IsVisible = true;
}

public class PhotonPlayer
{
	private readonly int actorID;
	public string NickName = string.Empty;

	internal PhotonPlayer(int actorID)
	{
		this.actorID = actorID;
	}

	public int ID
	{
		get { return actorID; }
	}

	public bool IsMasterClient
	{
		get { return PhotonNetwork.masterClient == this; }
	}

	// The next player in the room by ID, wrapping round; with this client alone in its room, that is itself.
	public PhotonPlayer GetNext()
	{
		Room room = PhotonNetwork.room;
		if (room == null)
		{
			return null;
		}
		PhotonPlayer next = null;
		PhotonPlayer lowest = null;
		for (int i = 0; i < room.players.Count; i++)
		{
			PhotonPlayer p = room.players[i];
			if (p.ID > actorID && (next == null || p.ID < next.ID))
			{
				next = p;
			}
			if (lowest == null || p.ID < lowest.ID)
			{
				lowest = p;
			}
		}
		return next ?? lowest;
	}
}

public class Room
{
	private readonly string name;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;

	internal Room(string name, RoomOptions options)
	{
		this.name = name;
		if (options != null)
		{
			MaxPlayers = options.MaxPlayers;
			IsOpen = options.IsOpen;
			IsVisible = options.IsVisible;
		}
	}

	public string Name
	{
		get { return name; }
	}

	public int PlayerCount
	{
		get { return players.Count; }
	}

	public byte MaxPlayers { get; set; }

	public bool IsOpen { get; set; }

	public bool IsVisible { get; set; }
}

public static class PhotonNetwork
{
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;

	private static bool isConnected;
	private static Room currentRoom;
	private static int roomCounter;
	private static readonly PhotonPlayer localPlayer = new PhotonPlayer(1);

	public static bool connected
	{
		get { return isConnected; }
	}

	public static Room room
	{
		get { return currentRoom; }
	}

	public static bool inRoom
	{
		get { return currentRoom != null; }
	}

	public static PhotonPlayer player
	{
		get { return localPlayer; }
	}

	public static PhotonPlayer masterClient
	{
		get { return currentRoom == null ? null : currentRoom.master; }
	}

	public static bool isMasterClient
	{
		get { return currentRoom != null && currentRoom.master == localPlayer; }
	}

	public static bool isNonMasterClientInRoom
	{
		get { return currentRoom != null && currentRoom.master != localPlayer; }
	}

	public static int countOfPlayersInRooms
	{
		get { return currentRoom == null ? 0 : currentRoom.PlayerCount; }
	}

	// Stand-in only: a test calls this to act as if the Photon master server had been reached;
	// the client is connected and OnConnectedToMaster is sent.
	public static void SimulateConnected()
	{
		isConnected = true;
		Send(b => b.OnConnectedToMaster());
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (isConnected)
		{
			return false;
		}
		Debug.LogWarning("PhotonNetwork: the Photon server is not reachable from this player; the client stays disconnected.");
		return false;
	}

	public static void Disconnect()
	{
		if (!isConnected)
		{
			return;
		}
		isConnected = false;
		currentRoom = null;
		Send(b => b.OnDisconnectedFromPhoton());
	}

	public static bool JoinRandomRoom()
	{
		if (!isConnected || currentRoom != null)
		{
			Debug.LogError("JoinRandomRoom failed. Client is not on the master server or is already in a room.");
			return false;
		}
		// The server holds no room of another player, so a random join always fails.
		Send(b => b.OnPhotonRandomJoinFailed(new object[] { (short)32760, "No match found" }));
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!isConnected || currentRoom != null)
		{
			Debug.LogError("CreateRoom failed. Client is not on the master server or is already in a room.");
			return false;
		}
		roomCounter++;
		currentRoom = new Room(string.IsNullOrEmpty(roomName) ? "room" + roomCounter : roomName, roomOptions);
		currentRoom.players.Add(localPlayer);
		currentRoom.master = localPlayer;
		Send(b => b.OnCreatedRoom());
		Send(b => b.OnJoinedRoom());
		return true;
	}

	public static bool LeaveRoom()
	{
		if (currentRoom == null)
		{
			Debug.LogWarning("PhotonNetwork.LeaveRoom() is not possible when not in a room.");
			return false;
		}
		currentRoom = null;
		Send(b => b.OnLeftRoom());
		if (isConnected)
		{
			Send(b => b.OnConnectedToMaster());
		}
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (currentRoom == null || !isMasterClient || masterClientPlayer == null || !currentRoom.players.Contains(masterClientPlayer))
		{
			return false;
		}
		currentRoom.master = masterClientPlayer;
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		if (currentRoom == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
			return null;
		}
		return Object.Instantiate(prefab, position, rotation);
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	private static void Send(System.Action<Photon.PunBehaviour> callback)
	{
		Photon.PunBehaviour[] behaviours = Object.FindObjectsOfType<Photon.PunBehaviour>();
		for (int i = 0; i < behaviours.Length; i++)
		{
			if (behaviours[i] != null)
			{
				callback(behaviours[i]);
			}
		}
	}
}
