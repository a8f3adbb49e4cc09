// Stand-in for PUN Classic's Photon.MonoBehaviour and Photon.PunBehaviour (multiplayer not rebuilt): a MonoBehaviour with its PhotonView, and the callbacks that the stand-in PhotonNetwork sends.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return PhotonView.Get(this); }
		}
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnConnectedToMaster()
		{
		}

		public virtual void OnDisconnectedFromPhoton()
		{
		}

		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
		{
		}

		public virtual void OnCreatedRoom()
		{
		}

		public virtual void OnJoinedRoom()
		{
		}

		public virtual void OnLeftRoom()
		{
		}

		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
		}

		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
		}
	}
}
