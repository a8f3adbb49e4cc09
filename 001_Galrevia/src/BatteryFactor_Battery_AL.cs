/*
 * A draggable battery that either returns to its start or is consumed by a machine. Pressing
 * raises its panel depth and plays a tap. Releasing disables the collider and drag. Then,
 * depending on the current parent, it either tweens back to the saved start position or tweens and
 * rotates into a fixed slot. In the slot case it hands itself to the game manager and starts
 * Anim_ToPart2. The trigger callbacks set that parent beforehand, so the outcome depends on where
 * the drag ended.
 */
using System.Collections;
using UnityEngine;

public class BatteryFactor_Battery_AL : MonoBehaviour
{
    public Vector2 startPos;
    public GameManager_P301_AL gameManager;
    private UIPanel uiPanel;
    private AudioSource audioSource;
    private TweenPosition tweenPos;
    private TweenRotation tweenRot;

    private void Start()
    {
        uiPanel = GetComponent<UIPanel>();
        audioSource = GetComponent<AudioSource>();
        tweenPos = GetComponent<TweenPosition>();
        tweenRot = GetComponent<TweenRotation>();
        // Both tweens share one duration, so the single wait in the release coroutine covers both
        // position and rotation.
        tweenRot.duration = tweenPos.duration;
    }

    public void SaveStart()
    {
        // This sets only the return target; the machine branch of the release overwrites
        // tweenPos.to with its slot position.
        tweenPos.to = startPos;
    }

    public void OnPressed()
    {
        uiPanel.depth = 2;
        audioSource.Stop();
        audioSource.PlayOneShot(gameManager.audio_Tap);
    }

    public void OnRelease()
    {
        uiPanel.depth = 1;
        StartCoroutine(OnReleaseIEnum());
    }

    private IEnumerator OnReleaseIEnum()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<UIDragObject>().dragMovement = Vector3.zero;
        if (transform.parent.name == "Battery_Parent")
        {
            tweenPos.from = transform.localPosition;
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
            yield return new WaitForSeconds(tweenPos.duration);
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<UIDragObject>().dragMovement = Vector3.one;
        } else if (transform.parent.gameObject == gameManager.machine1)
        {
            tweenPos.from = transform.localPosition;
            tweenPos.to = new Vector2(0, -715f);
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
            tweenRot.from = transform.localEulerAngles;
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
            yield return new WaitForSeconds(tweenPos.duration);
            gameManager.submittedBattery = gameObject;
            gameManager.StartCoroutine(gameManager.Anim_ToPart2());
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == gameManager.machine1)
        {
            transform.parent = other.transform;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // While the release tween runs, the collider is disabled, so exits during it leave the
        // parent unchanged.
        if (GetComponent<BoxCollider2D>().enabled)
        {
            if (other.gameObject == gameManager.machine1)
            {
                transform.parent = gameManager.battery_Parent.transform;
            }
        }
    }
}
