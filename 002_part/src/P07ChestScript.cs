/*
 * Drives a chest's win, lose and reset animations. Win and lose fade the closed chest out and play
 * tween groups on their object lists: group 0 for win, groups 0 and 1 for lose. Reset rewinds
 * group 0 on both lists and fades the closed chest back in.
 */
using UnityEngine;

public class P07ChestScript : MonoBehaviour {
	public GameObject[] tweenWinObjArr;
	public GameObject[] tweenLoseObjArr;
	public GameObject chestClosed;

	public void win() {
		print ("Win");

		TweenAlpha.Begin (chestClosed, 0.2f, 0, 0);

		foreach (GameObject _subObj in tweenWinObjArr) {
			UITweenerHelper.PlayTweenGroup (_subObj, 0, true);
		}

		TweenAlpha.Begin (chestClosed, 0.2f, 0, 0);

	}

	public void lose() {
		print ("Lose");

		TweenAlpha.Begin (chestClosed, 0.2f, 0, 0);

		foreach (GameObject _subObj in tweenLoseObjArr) {
			UITweenerHelper.PlayTweenGroup (_subObj, 0, true);
			UITweenerHelper.PlayTweenGroup (_subObj, 1, true);
		}

	}

	public void reset() {
		foreach (GameObject _subObj in tweenWinObjArr) {
			UITweenerHelper.ResetTweenGroup (_subObj, 0, true);
		}

		foreach (GameObject _subObj in tweenLoseObjArr) {
			UITweenerHelper.ResetTweenGroup (_subObj, 0, true);
		}
		TweenAlpha.Begin (chestClosed, 0.2f, 1, 0);
	}

    public void ScaleSmallExplosion()
    {
    }

}
