/*
 * Shows one saved profile slot and hands it over to the SappLogin manager when it is picked.
 * SetProfile fills the labels, or shows the new-player panel for an empty name, and dresses this
 * slot's avatar from the profile's avatar selection. TellManagerWhichProfileClicked copies the
 * profile and its slot number into the manager and registers it with B2C_SeparatedAppsManager. It
 * then dresses the manager's selected-profile and background avatars with the same clothes.
 * SetProfile has to run first, because it is the only place that builds the clothes array.
 */
using UnityEngine;

public class SappProfile : MonoBehaviour {

	public SappLogin Manager;
	public GameObject PanelContent;
	public GameObject PanelNewPlayer;
	public UILabel LblName;
    public UILabel LblStars;
	public UILabel lblCoins;
	public int profilenum;
	public TweenPosition DeleteProfileButtonTWPos;
	public TweenPosition EditProfileButtonTWPos;
	public ParentProfileResponse_Data_Profile profiledetails;
    public GameObject panelHTTPLoading;
	public ZapZapMulti_MathlingParts mathlingparts;
	public GameObject EmptyAvatar;
    /// <summary>
    /// Holds the skin, hat, eye and clothes ids, in that order. It stays null until SetProfile
    /// finds an avatar selection.
    /// </summary>
    private string[] clothesarr;
	// Use this for initialization
	void Start () {
	}

	public void TellManagerWhichProfileClicked(){
		Manager.selectedprofile.profiledetails = profiledetails;
		Manager.profilenum = profilenum;

		Manager.ProfilesAnim.enabled = false;
		B2C_SeparatedAppsManager.SetCurrentSelectedProfile (profiledetails);

		// When a selection exists, this reuses the clothes array that SetProfile built rather than
		// reading the selection again. Otherwise the placeholder is shown here and on the
		// manager's selected profile, and the background character is hidden.
		if (profiledetails.avatar.selection != null) {
			Debug.Log("something");
			EmptyAvatar.SetActive(false);
			mathlingparts.gameObject.SetActive(true);
				Hub_ChangeClothes.SetCharSprites(Manager.selectedprofile.mathlingparts, clothesarr, profiledetails.avatar.gender);
				Hub_ChangeClothes.SetCharSprites(Manager.BGmathlingparts, clothesarr, profiledetails.avatar.gender);
                Manager.BGCharacter.SetActive(true);
                Manager.selectedprofile.EmptyAvatar.SetActive(false);
		} else {
			Debug.Log("empty");
			EmptyAvatar.SetActive(true);
			mathlingparts.gameObject.SetActive(false);
            Manager.BGCharacter.SetActive(false);
            Manager.selectedprofile.EmptyAvatar.SetActive(true);
		}
	}

	public void SetProfile(string name, string stars , string coins){
		// Only an empty name counts as a new player. The stars and coins text is then left as it
		// was.
		if (name == string.Empty) {
			PanelContent.SetActive (false);
			PanelNewPlayer.SetActive (true);
		} else {
			PanelContent.SetActive (true);
			PanelNewPlayer.SetActive (false);
			LblName.text = name;
            LblStars.text = stars;
			lblCoins.text = coins;
		}

		if (profiledetails.avatar.selection != null) {
			EmptyAvatar.SetActive(false);
			mathlingparts.gameObject.SetActive(true);
				// The array is rebuilt on every call, so it always matches the selection at the
				// time SetProfile last ran.
				clothesarr = new string[4];
				clothesarr[0] = profiledetails.avatar.selection.skin.id;
				clothesarr[1] = profiledetails.avatar.selection.hat.id;
				clothesarr[2] = profiledetails.avatar.selection.eye.id;
				clothesarr[3] = profiledetails.avatar.selection.clothes.id;
				Hub_ChangeClothes.SetCharSprites(mathlingparts, clothesarr, profiledetails.avatar.gender);
		} else {
			EmptyAvatar.SetActive(true);
			mathlingparts.gameObject.SetActive(false);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
