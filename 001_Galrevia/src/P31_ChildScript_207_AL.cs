/*
 * Shows or hides a character and switches it between idle, happy and sad images. OffChild hides
 * the whole character.
 */
using UnityEngine;

public class P31_ChildScript_207_AL : MonoBehaviour
{
    public GameObject mainParent;
    public GameObject idleState;
    public GameObject happyState;
    public GameObject sadState;

    void Start ()
    {
        
    }
    
    public void OffChild ()
    {
        mainParent.SetActive (false);
    }

    public void ResetChild ()
    {
        mainParent.SetActive(true);

        idleState.SetActive (true);
        happyState.SetActive (false);
        sadState.SetActive (false);
    }

    /// <summary>
    /// The mood methods hide only idle, not the other mood, so ResetChild clears any earlier mood
    /// before a new one is set.
    /// </summary>
    public void OnHappyState ()
    {
        happyState.SetActive (true);
        idleState.SetActive (false);
    }

    public void OnSadState ()
    {
        sadState.SetActive (true);
        idleState.SetActive (false);
    }


}
