/*
 * Plays the game manager's hello clip once through this object's AudioSource.
 */
using UnityEngine;using UnityEngine.UI;
public class ChefAnimEvents_P310_AL:MonoBehaviour{public GameManager_P310_AL gameManager;private AudioSource audioSource;
/// <summary>
/// Caches the AudioSource that Audio_Hello needs; it is null until Start runs.
/// </summary>
void Start(){audioSource=GetComponent<AudioSource>();}
public void Audio_Hello(){audioSource.PlayOneShot(gameManager.audio_Hello);}}
