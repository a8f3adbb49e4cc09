/*
 * On click, shows sv and topicIcon again and hides this button's parent.
 */
using UnityEngine;

public class ThanksForSignUpButton : MonoBehaviour
{
    public GameObject sv;
    public GameObject topicIcon;

    void OnClick() {

        sv.SetActive(true);
        topicIcon.SetActive(true);
        transform.parent.gameObject.SetActive(false);
    }

}
