/*
 * Holds the player's locally saved settings and progress as a persistent singleton component. The
 * data getter creates it on first use by instantiating the DataManagerV4 resource prefab. Awake
 * keeps the first instance alive across scenes and destroys any later copy, and
 * GameSystemDataManagement writes these public fields to and reads them from PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameSystemDataManagement_Data : MonoBehaviour
{
    public static GameSystemDataManagement_Data _data;
    public static GameSystemDataManagement_Data data
    {
        get
        {
            if (_data == null)
            {
                GameObject obj = Instantiate(Resources.Load("DataManagerV4")) as GameObject;
                _data = obj.GetComponent<GameSystemDataManagement_Data>();
            }

            return _data;
        }
    }

    public string playerName = "";
    public string playerEmail = "";
    public string playerStudentID = "";
    public int playerGender = 0;
    public bool seenIntro = false;
    public int playerShipType = 0;
    public List<int> playerShipTypeUnlock = new List<int>();
    /// <summary>
    /// The default ship position is 2500 units below the origin, and Reset restores the same value.
    /// </summary>
    public Vector3 playerShipLastPos = Vector3.down * 2500f;

    [Space]
    public int jigsawPuzzlePiecesPageCurrent = 0;

    [Space]
    public bool congratulationWindow1 = false;
    public bool congratulationWindow2 = false;
    public bool congratulationWindow3 = false;

    public void Reset()
    {
        // Puts every field back to its declared default without saving; a Save call is needed to
        // persist the cleared state.
        playerName = playerEmail = playerStudentID = "";
        playerGender = playerShipType = jigsawPuzzlePiecesPageCurrent = 0;
        seenIntro = congratulationWindow1 = congratulationWindow2 = congratulationWindow3 = false;
        playerShipTypeUnlock = new List<int>();
        playerShipLastPos = Vector3.down * 2500f;
    }

    void Awake()
    {
        if (_data == null)
        {
            _data = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Restores an empty unlock list on the next frame whenever the list has become null.
        if (playerShipTypeUnlock == null)
        {
            playerShipTypeUnlock = new List<int>();
        }
    }
}
