/*
 * Gives a card press feedback and plays its clip: pressing scales it to 1.1 while the manager
 * takes input and either choice is still -1, releasing restores scale 1, and a click plays the
 * clip for the card's label number.
 */
using UnityEngine;

public class FortuneCards : MonoBehaviour
{
    public UILabel cardLabelClass;
    public GameManager_P284 manager;
    public QuestionAudioListScript questionAudioListScript;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnPress(bool isPressed)
    {
        if (manager.input)
        {
            if (manager.choice1 == -1 || manager.choice2 == -1)
            {
                this.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
        }
        if (!isPressed)
        {
            this.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void OnClickCard()
    {
        // Labels count from 1, so label "1" gives clip index 0.
        int cardNumber = int.Parse(cardLabelClass.text) - 1;
        manager.GetComponent<AudioSource>().PlayOneShot(questionAudioListScript.ReturnQuestionAudioClipBasedIndex("1", cardNumber));
    }
}
