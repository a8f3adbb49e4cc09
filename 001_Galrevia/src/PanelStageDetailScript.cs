/*
 * Shows details for one stage and launches it. Start caches the starting x positions of the
 * pointer and root point. setData places those two objects at ±200 on opposite sides, depending on
 * which side the stage icon is on, and fills in the localized description, skill percentage,
 * progress fill and passed icon. It also stores the scene and sound that loadScene later uses.
 * loadScene records the current scene name, disables the play button, plays the sound and starts
 * the scene transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelStageDetailScript : MonoBehaviour {
	public UILabel lblDesc;
	public UILabel lblSkillPercentage;
	public UI2DSprite progressSkill;
	public GameObject imgJigsawOn;
	public GameObject imgPointer;
	public GameObject rootPoint;

	public string loadSceneName;

	public AudioClip s_LetsGo;
	private float pointerPosX;
	private float rootPosX;
	// Use this for initialization
	void Start () {
		pointerPosX = imgPointer.transform.localPosition.x;
		rootPosX = rootPoint.transform.localPosition.x;
	}
	
	/// <summary>
	/// skillPercentage is used directly as the fill amount and multiplied by 100 for the label, so
	/// it is expected as a fraction.
	/// </summary>
	public void setData(string stageDesc ,float skillPercentage ,bool isPassed ,string gameSceneName ,bool isIconOnRightSideOfScreen ,AudioClip soundLetsGo){
    
		if(isIconOnRightSideOfScreen){
			imgPointer.transform.localPosition = new Vector3(200, imgPointer.transform.localPosition.y, 0);
			rootPoint.transform.localPosition = new Vector3(-200, rootPoint.transform.localPosition.y, 0);
		}else{
			imgPointer.transform.localPosition = new Vector3(-200, imgPointer.transform.localPosition.y , 0);
			rootPoint.transform.localPosition = new Vector3(200, rootPoint.transform.localPosition.y , 0);
		}

		loadSceneName = gameSceneName;
		string desc = GameSetting.GetLocalizedString(stageDesc);
		lblDesc.text = desc;
		// Example: 0.756 becomes 75.6, and "F0" rounds it to "76%".
		lblSkillPercentage.text = (skillPercentage * 100f).ToString("F0")+"%" ;
		progressSkill.fillAmount = skillPercentage;
		s_LetsGo = soundLetsGo;
		if(isPassed){
			imgJigsawOn.SetActive(true);
		}else{
			imgJigsawOn.SetActive(false);
		}
	}
	private void setLeft(){
		Debug.Log("settingLeft");
		imgPointer.transform.localPosition = new Vector3(-200, imgPointer.transform.localPosition.y , 0);
		rootPoint.transform.localPosition = new Vector3(200, rootPoint.transform.localPosition.y , 0);
	}

	private void setRight(){
		Debug.Log("setRight");
		imgPointer.transform.localPosition = new Vector3(200, imgPointer.transform.localPosition.y, 0);
		rootPoint.transform.localPosition = new Vector3(-200, rootPoint.transform.localPosition.y, 0);
	}

	[SerializeField]
	GameObject btnPlay;
	public void loadScene(){
		DataManager.SetSelectedPlanetSceneName(SceneManager.GetActiveScene().name);
		// Disabling the collider stops a second tap from starting another transition while this
		// one runs.
		btnPlay.GetComponent<BoxCollider2D>().enabled = false;
		// Stopping the source first cuts off any sound it is already playing before the one-shot
		// plays.
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().PlayOneShot(s_LetsGo);
		SceneTransitionV4.SceneLoad(loadSceneName, 1);
	}
}
