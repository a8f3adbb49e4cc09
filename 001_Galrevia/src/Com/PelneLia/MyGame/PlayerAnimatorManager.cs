using UnityEngine;

namespace Com.PelneLia.MyGame
{
    /// <summary>
    /// Test player that syncs a counter over Photon.
    /// </summary>
    public class PlayerAnimatorManager : Photon.MonoBehaviour, IPunObservable
    {
        public float DirectionDampTime = .25f;
        private Animator animator;

        /// <summary>
        /// The local player instance. Use this to know if the local player is represented in the Scene
        /// </summary>
        [Tooltip("The local player instance. Use this to know if the local player is represented in the Scene")]
        public static GameObject LocalPlayerInstance;



        #region MonoBehaviour CallBacks
        // Use this for initialization
        void Start ()
        {
            animator = GetComponent<Animator>(); 

            if (!animator)
            {
                Debug.LogError("PlayerAnimatorManager is Missing Animator Component", this);
            }
        }


        /// <summary>
        /// Runs before Start, so LocalPlayerInstance is set before other objects' Start methods
        /// read it.
        /// </summary>
        void Awake()
        {
            // Keep track of the local player instance
            if (photonView.isMine)
            {
                PlayerAnimatorManager.LocalPlayerInstance = this.gameObject;
            }
            // #Critical
            // we flag as don't destroy on load so that instance survives level synchronization, thus giving a seamless experience when levels load.
            DontDestroyOnLoad(this.gameObject);
        }

        public int num;
        /// <summary>
        /// Owner writes num and others read it; write and read order must stay the same.
        /// </summary>
        void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isWriting)
            {
                
                stream.SendNext(num);
            }
            else
            {
                num = (int)stream.ReceiveNext();

            }

        }



        void Update()
        {
            //if not yours return

            if (!photonView.isMine && PhotonNetwork.connected == true)
            {

                return;
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                // Each press moves one unit along x and resets y and z.
                transform.localPosition = new Vector3(transform.localPosition.x +1, 0.1f, 1f);
                num ++;

               
            }
        }


        #endregion
    }
}
