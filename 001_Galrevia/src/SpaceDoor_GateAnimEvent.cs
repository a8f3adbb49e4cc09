/*
 * Animation-event callbacks for the gate: one replaces the question label's text with newText, one
 * plays the portal sound, and two show either the treasure or the monster.
 */
using UnityEngine;

public class SpaceDoor_GateAnimEvent : MonoBehaviour
{
    public GameManager_P226_AL gameManager;
    public string newText;
    AudioSource audioSource;

    void Start()
    {
        // AnimEvent_PortalOpening depends on this field, so it needs Start to have run first.
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void AnimEvent_GateFlicker()
    {
        gameManager.q_Label.GetComponent<UILabel>().text = newText;
    }

    public void AnimEvent_PortalOpening()
    {
        audioSource.PlayOneShot(gameManager.audio_PortalOpening);
    }

    public void AnimEvent_PortalCorrect()
    {
        gameManager.treasure.SetActive(true);
        gameManager.monster.SetActive(false);
    }

    public void AnimEvent_PortalWrong()
    {
        gameManager.treasure.SetActive(false);
        gameManager.monster.SetActive(true);
    }

}
