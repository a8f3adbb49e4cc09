/*
 * Spawns networked player objects when the scene starts and handles Photon room events. Start
 * picks a prefab by whether this client is a non-master client in the room. It then instantiates
 * that prefab over the network at a fixed point, and spawns a second object when the room holds
 * one player. Leaving the room returns to the first scene in the build list.
 */
using UnityEngine;


namespace Com.PelneLia.MyGame {
	/// <summary>
	/// Spawns the player prefabs and handles room events.
	/// </summary>
	public class networkmanager : Photon.PunBehaviour {
		#region Public Variables


		[Tooltip("The prefab to use for representing the player")]
		public GameObject playerPrefab;


        /// <summary>
        /// Spawned instead of playerPrefab by non-master clients, and also spawned when the room
        /// holds exactly one player.
        /// </summary>
        public GameObject playerprefab2;


		#endregion


		#region MonoBehaviour CallBacks


		void Start () {
			if (playerPrefab == null) {
				Debug.LogError("<Color=Red><a>Missing</a></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'", this);
			} else {
               
                if (PhotonNetwork.isNonMasterClientInRoom)
                {

                    // PhotonNetwork.Instantiate finds the prefab by its name, so the prefab must
                    // sit in a Resources folder; the object appears for each client in the room.
                    PhotonNetwork.Instantiate(this.playerprefab2.name, new Vector3(0f, 5f, 0f), Quaternion.identity, 0);
                }
                else
                {

                    PhotonNetwork.Instantiate(this.playerPrefab.name, new Vector3(0f, 5f, 0f), Quaternion.identity, 0);

                }

				// With one player, who is then the master client and has already spawned
				// playerPrefab, playerprefab2 is added at the same position.
				if (PhotonNetwork.room.PlayerCount == 1) {

	                PhotonNetwork.Instantiate(this.playerprefab2.name, new Vector3(0f, 5f, 0f), Quaternion.identity, 0);
				}
			}


		}


		#endregion

		#region Photon Messages


		public override void OnLeftRoom () {
			UnityEngine.SceneManagement.SceneManager.LoadScene (0);
		}


		#endregion

		#region Private Methods

		void LoadArena()
		{
			if (!PhotonNetwork.isMasterClient) {
				Debug.LogError ("PhotonNetwork : Trying to Load a level but we are not the master Client");
			}
			Debug.Log ("PhotonNetwork : Loading Level : " + PhotonNetwork.room.PlayerCount);
			PhotonNetwork.LoadLevel ("robin test");

		}

		#endregion


		#region Photon Messages

		/// <summary>
		/// Called when a Photon Player got connected.
		/// </summary>
		/// <param name="other">Other.</param>
		public override void OnPhotonPlayerConnected (PhotonPlayer other) {
			Debug.Log ("OnPhotonPlayerConnected() " + other.NickName); // not seen if you're the player connecting

			if (PhotonNetwork.isMasterClient) {
				Debug.Log ("OnPhotonPlayerConnected isMasterClient " + PhotonNetwork.isMasterClient);
			}
		}


		/// <summary>
		/// Called when a Photon Player got disconnected.
		/// </summary>
		/// <param name="other">Other.</param>
		public override void OnPhotonPlayerDisconnected (PhotonPlayer other) {
			Debug.Log ("OnPhotonPlayerDisconnected() " + other.NickName); // seen when other disconnects

			if (PhotonNetwork.isMasterClient) {
				Debug.Log ("OnPhotonPlayerDisonnected isMasterClient " + PhotonNetwork.isMasterClient);
			}
		}

		#endregion


		#region Public Methods


		public void LeaveRoom () {
			PhotonNetwork.LeaveRoom ();
		}


		#endregion


	}
}
