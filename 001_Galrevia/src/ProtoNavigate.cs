/*
 * Each public method loads one fixed scene by name, and the methods share no state, so they can be
 * called in any order. Every call uses SceneManager.LoadScene's default single mode, so the
 * current scene is unloaded and replaced by the new one. Each string must exactly match the name
 * of a scene included in the build, or loading fails.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProtoNavigate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

	public void Navigationscene(){
		SceneManager.LoadScene ("protoNavigation");
	}

	public void ShapeFinder(){
		SceneManager.LoadScene ("ShapeFinder_287_Proto");
	}

	public void SushiShape(){
		SceneManager.LoadScene ("P01_SushiShape_K_502_Proto1");
	}

	/// <summary>
	/// Spacetaxi and SpeedTaxi load two separate scenes whose names differ only by their number, so
	/// keep the two strings distinct when editing either one.
	/// </summary>
	public void Spacetaxi(){
		SceneManager.LoadScene ("P02_SpaceTaxi_K_504_AL");
	}

	public void SpeedTaxi(){
		SceneManager.LoadScene ("P02_SpaceTaxi_K_505_AL");
	}

	public void SpaceHighway(){
		SceneManager.LoadScene ("P07_SpaceHighway_288_AL");
	}

	public void TapOnes(){
		SceneManager.LoadScene ("P10_TapOnes_501_AL");
	}

	public void CellSplicer(){
		SceneManager.LoadScene ("P22_CellSplicer_280_Proto");
	}

	public void CountingStars(){
		SceneManager.LoadScene ("P22_CountingStars_275_AL");
	}

	public void HighFiveHeight(){
		SceneManager.LoadScene ("P24_HighFive_281_Proto");
	}

	public void HighFiveSize(){
		SceneManager.LoadScene ("P24_HighFive_291_Proto");
	}

	public void HighFiveLength(){
		SceneManager.LoadScene ("P24_HighFive_292_Proto");
	}

	public void HighFiveWeight(){
		SceneManager.LoadScene ("P24_HighFive_293_Proto");
	}

	public void HighFiveVolume(){
		SceneManager.LoadScene ("P24_HighFive_294_Proto");
	}

	public void DatalienThemepark(){
		SceneManager.LoadScene ("P28_DatalienThemePark_278_Proto");
	}

	public void CountingSnake(){
		SceneManager.LoadScene ("P30_CountingSnake_300_AL");
	}

	public void CountingWilderness(){
		SceneManager.LoadScene ("P33_CountingWild_P300_AL");
	}

	public void MatterManipulator(){
		SceneManager.LoadScene ("P33_MatterManipulator_P290_Proto");
	}

	public void ZapplePie(){
		SceneManager.LoadScene ("P33_ZapplePie_286_Proto");
	}

	public void ShapePicker(){
		SceneManager.LoadScene ("P44_ShapePicker_289_Proto");
	}

	public void EngineSlotter(){
		SceneManager.LoadScene ("P47_EngineSlotter_282_Proto");
	}

	public void ShapeMechanic(){
		SceneManager.LoadScene ("P59_ShapeMechanic_322");
	}

	public void FishingNumbers(){
		SceneManager.LoadScene ("Pxx_FishingNumbers_P279_AL");
	}

	public void Fortune10(){
		SceneManager.LoadScene ("P284_Fortune10_Proto");
	}

	public void RailFixer(){
		SceneManager.LoadScene ("P285_RailFixer_Proto");
	}

	/// <summary>
	/// The method name is spelled SuhsiStar. Unity stores inspector event bindings by method name,
	/// so renaming this method breaks any event already wired to it.
	/// </summary>
	public void SuhsiStar(){
		SceneManager.LoadScene ("P01_SushiStar_K_503_Proto");
	}


	
	// Update is called once per frame
	void Update () {
		
	}
}
