/*
 * Selects this tablet for swapping, unless a submit is running. It shows its second child and
 * records itself in the manager's first or second swap slot. When both slots are filled, it starts
 * the manager's swap coroutine.
 */
using UnityEngine;

public class TreasureDoor_TabletSwapAnim_AL : MonoBehaviour
{
	public GameManager_P211_AL gameManager;

	public void SwapSetUp()
	{
		if (!gameManager.bool_Submitting) {
			transform.GetChild (1).gameObject.SetActive (true);
			if (gameManager.tabletToSwap1 == null) {
				gameManager.tabletToSwap1 = gameObject;
			} else if (gameManager.tabletToSwap1 == gameObject) {
				gameManager.tabletToSwap1 = null;
				transform.GetChild (1).gameObject.SetActive (false);
			} else {
				gameManager.tabletToSwap2 = gameObject;
			}
			if (gameManager.tabletToSwap1 != null && gameManager.tabletToSwap2 != null) {
				StartCoroutine (gameManager.Anim_TabletSwap ());
			}
		}
	}
}
