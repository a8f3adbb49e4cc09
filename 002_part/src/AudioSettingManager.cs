using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mutes or unmutes audio by tag and keeps the choice in PlayerPrefs.
/// </summary>
public class AudioSettingManager : MonoBehaviour {
  [SerializeField]
  private bool isDebugMode;
  
  [SerializeField]
  private KeyCode toggleBackgroundMusic = KeyCode.Q;
  [SerializeField]
  private KeyCode toggleSoundEffect = KeyCode.W;

  public const string BACKGROUND_MUSIC_TAG = "BackgroundMusic";
  public const string SOUND_EFFECT_TAG = "SoundEffect";
  private const string IS_BACKGROUND_MUSIC_ON = "AudioSettingManager_IsBackgroundMusicOn";
  private const string IS_SOUND_EFFECT_ON = "AudioSettingManager_IsSoundEffectOn";

  //tag the background music game object and sound effect game object to be retrieved by this class
  private static List<AudioSource> GetAudioSources(string gameObjectTag){
    List<AudioSource> audioSourceList = new List<AudioSource>();
    GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(gameObjectTag);

    if(gameObjects != null){
      int gameObjectsLength = gameObjects.Length;

      if(gameObjectsLength > 0){
        //iterate all game objects with the tag given
        //the game object can be inactive or grayed out in the hierarchy at the top left corner so cannot be retrieved using GetComponent<>()
        //so need to use GameObject.FindGameObjectsWithTag()
        for(int i=0; i<gameObjectsLength; i++){
          GameObject gameObject = gameObjects[i];

          //try to retrieve AudioSource which is attached in any game object
          AudioSource audioSource = gameObject.GetComponent<AudioSource>();
          if(audioSource != null){
            audioSourceList.Add(audioSource);
          }

          //now retrieve AudioSources which are attached under AudioSetting script
          //these AudioSources belong to inactive game object under the game object tagged
          AudioSettingHandler audioSetting = gameObject.GetComponent<AudioSettingHandler>();
          if(audioSetting != null){
            List<AudioSource> inactiveAudioSourceList = audioSetting.GetInactiveAudioSources();
            if(inactiveAudioSourceList != null){
              int inactiveAudioSourceListLength = inactiveAudioSourceList.Count;
              if(inactiveAudioSourceListLength > 0){
                for(int j=0; j<inactiveAudioSourceListLength; j++){
                  audioSourceList.Add(inactiveAudioSourceList[j]);
                }
              }
            }
          }
        }
      }
    }

    return audioSourceList;
  }

  /// <summary>
  /// Only changes the mute flag, so each source keeps its volume and playback position.
  /// </summary>
  private static void ToggleAudioSources(string gameObjectTag, bool isMute){
    List<AudioSource> audioSources = GetAudioSources(gameObjectTag);
    int audioSourcesLength = audioSources.Count;

    //now we have all the audio sources to be muted or unmuted
    for(int i=0; i<audioSourcesLength; i++){
      AudioSource audioSource = audioSources[i];
      audioSource.mute = isMute;
    }
  }

  //background music methods
  private static void ToggleAllBackgroundMusic(bool isMute){
    ToggleAudioSources(BACKGROUND_MUSIC_TAG, isMute);
  }

  public static void EnableAllBackgroundMusic(){
    ToggleAllBackgroundMusic(false);
  }

  public static void DisableAllBackgroundMusic(){
    ToggleAllBackgroundMusic(true);
  }

  //sound effect methods
  private static void ToggleAllSoundEffects(bool isMute){
    ToggleAudioSources(SOUND_EFFECT_TAG, isMute);
  }

  public static void EnableAllSoundEffects(){
    ToggleAllSoundEffects(false);
  }

  public static void DisableAllSoundEffects(){
    ToggleAllSoundEffects(true);
  }

  public static void SetBackgroundMusic_ON(){
    PlayerPrefs.SetInt(IS_BACKGROUND_MUSIC_ON, 1);
    EnableAllBackgroundMusic();
  }

  public static void SetBackgroundMusic_OFF(){
    PlayerPrefs.SetInt(IS_BACKGROUND_MUSIC_ON, 0);
    DisableAllBackgroundMusic();
  }

  /// <summary>
  /// A missing key counts as on, and the default is written the first time it is read.
  /// </summary>
  public static bool IsBackgroundMusicOn(){
    if(!PlayerPrefs.HasKey(IS_BACKGROUND_MUSIC_ON)){
      //switch it on when it is launch the first time
      PlayerPrefs.SetInt(IS_BACKGROUND_MUSIC_ON, 1);
      return true;
    }

    return PlayerPrefs.GetInt(IS_BACKGROUND_MUSIC_ON) == 1 ? true : false;
  }

  public static void SetSoundEffect_ON(){
    PlayerPrefs.SetInt(IS_SOUND_EFFECT_ON, 1);
    EnableAllSoundEffects();
  }

  public static void SetSoundEffect_OFF(){
    PlayerPrefs.SetInt(IS_SOUND_EFFECT_ON, 0);
    DisableAllSoundEffects();
  }

  public static bool IsSoundEffectOn(){
    if(!PlayerPrefs.HasKey(IS_SOUND_EFFECT_ON)){
      //switch it on when it is launch the first time
      PlayerPrefs.SetInt(IS_SOUND_EFFECT_ON, 1);
      return true;
    }

    return PlayerPrefs.GetInt(IS_SOUND_EFFECT_ON) == 1 ? true : false;
  }

  /// <summary>
  /// Only mutes when a setting is off and never unmutes. Call it after the audio objects exist,
  /// since the tag search finds only what is already in the scene.
  /// </summary>
  public static void SetUpAllToFollowAudioSettings(){
    //disable the background music when necessary
    if(!IsBackgroundMusicOn()){
      DisableAllBackgroundMusic();
    }

    //disable the sound effects when necessary
    if(!IsSoundEffectOn()){
      DisableAllSoundEffects();
    }
  }
}
