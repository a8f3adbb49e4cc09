/*
 * Scrolls an NGUI panel vertically toward a growing target while the screen is touched, and clamps
 * the clip offset at snappingLimit.
 */
using UnityEngine;

public class SnapperUI2 : MonoBehaviour
{
    UIPanel panel;
    public bool run;
    public float snalpVal = 200;
    public float snappingLimit = 2009;

    void Start() {
        panel = gameObject.GetComponent<UIPanel>();
    }

    // Update is called once per frame
    void Update() {
        //Limit Tap if(snapping limit is reached!)
        if(panel.clipOffset.y>snappingLimit) {
            panel.clipOffset = new Vector3(0, snappingLimit, 0);
            transform.localPosition = new Vector3(0, panel.clipOffset.y * -1, 0);
        }

        if(Input.touchCount > 0) {
            // Each touched frame adds 500 to snalpVal and eases clip y 5×deltaTime of the way
            // toward it, capped at snappingLimit: 200 becomes 700, 1200, 1700, then 2009.
            panel.clipOffset = Vector3.Lerp(panel.clipOffset, new Vector3(0, Mathf.Min(snalpVal +=500, snappingLimit), 0), 5 * Time.deltaTime);

            transform.localPosition = new Vector3(0, panel.clipOffset.y * -1, 0);

        }

    }
}
