/*
 * On click, plays the cancel sound and then runs ReactivateMenuStuff on magGlassBtn's
 * ContentSwitchTemp. That flips the same shared static toggle as the original button and also
 * plays the sub-button clip, so both sounds play.
 */
using UnityEngine;

public class MagGlassContentTemp : MonoBehaviour {

    public GameObject magGlassBtn;
    public ContentSwitchTemp cst;
    public GameObject uIManager;
    public UI2SFX sfx;

	void Start () {
        cst = magGlassBtn.GetComponent<ContentSwitchTemp>();

        uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).gameObject;
        sfx = uIManager.GetComponent<UI2SFX>();
    }

    private void OnClick()
    {
        sfx.PlayCancelButtonClip();
        
        cst.ReactivateMenuStuff();
    }
}
