/*
 * Shows and hides a UI window by activating or deactivating its GameObject. Each open restarts
 * this object's UITweener and every non-null entry of arrayTweener from the beginning.
 */
using UnityEngine;

public class IndividualWindow : MonoBehaviour {


    public UITweener[] arrayTweener;

    private UITweener mTweener;

    void Awake(){
        mTweener = GetComponent<UITweener> ();
    }

    /// <summary>
    /// Enabling the object by any path plays the opening tweens. On a closed window, OpenWindow's
    /// own SetActive(true) reaches this handler first, so the tweens are reset and played again
    /// afterwards.
    /// </summary>
    void OnEnable ()
	{
		OpenWindow ();
	}

    public bool IsWindowOpened(){
        return gameObject.activeInHierarchy;
    }

	public void OpenWindow(){

        gameObject.SetActive (true);
        if (mTweener != null)
        {
            mTweener.ResetToBeginning();
            mTweener.PlayForward();
        }

        if (arrayTweener.Length > 0)
        {
            foreach (UITweener tweener in arrayTweener)
            {
                if (tweener != null)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
            }
        }
	}

	public void CloseWindow(){
        gameObject.SetActive (false);
	}

}
