/*
 * Saves and restores the horizontal position of an NGUI scroll panel in PlayerPrefs, keyed by game
 * code. Start restores it only when ForceSnapInt is 1, which ScrollButtonUI2 sets when a button is
 * clicked.
 */
using UnityEngine;

public class ScrollViewOffset : MonoBehaviour {

    UIPanel uip;
    int forceSnap;

    // Start is called before the first frame update
    void Start() {
        uip = transform.GetComponent<UIPanel>();

        //Load We need to force the snap pos based on a condition
        forceSnap = PlayerPrefs.GetInt("ForceSnapInt");
        if(forceSnap == 1) {
            print("Loading The sv pos based on saved pos!!!!!!");
            LoadScrollViewPos();
        }

    }

    public void SaveScrollViewPos(float ScrollViewPosX) {
        // Key is "ScrollViewPosX" followed by the game code, so each game code keeps its own
        // position.
        PlayerPrefs.SetFloat("ScrollViewPosX" + PlayerPrefs.GetString("X-game-code"), ScrollViewPosX);
        PlayerPrefs.Save();
    }

    public void LoadScrollViewPos() {
        transform.localPosition = new Vector3(PlayerPrefs.GetFloat("ScrollViewPosX" + PlayerPrefs.GetString("X-game-code")), transform.localPosition.y, transform.localPosition.z);
        // The clip offset takes the opposite of the local x, so a saved x of -300 gives
        // clipOffset.x 300; a missing key reads as 0.
        uip.clipOffset = new Vector2(-transform.localPosition.x, transform.position.y);

    }

    public void SetOffsetByGrade(float xPos) {
        transform.localPosition = new Vector3(xPos, transform.localPosition.y, transform.localPosition.z);
        // uip is set only in Start, so a call before Start lands here with the message logged
        // after the position has already moved.
        try {
            uip.clipOffset = new Vector2(-transform.localPosition.x, transform.position.y);
        }
        catch (System.Exception e) {
            print(e.Message + " in Transfom with Name: " + transform.name);
        }
    }

}
