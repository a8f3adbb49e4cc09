/*
 * Drives one tappable animal. On release it checks whether this animal's kind matches the
 * manager's selected prefab. On a match it shows a highlight, plays a happy animation and sounds,
 * raises the manager's answer count, reveals or moves the manager's selector, and asks the manager
 * to play number audio half a second later; on a miss it plays a sad reaction instead. Update runs
 * one timer that first lets the reaction play out, then plays one of two random idle animations
 * every two to four seconds. Each animation goes to both the body and shadow animators so they
 * stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TapAnimal : MonoBehaviour
{
    public GameManager_P299_Proto manager;
    public GameObject highlight;
    public Animator selfanim, selfanim2, shadowanim;
    public AudioSource selfaudiosource, audiosource2;
    public AudioClip happyclip, sadclip, dingsound;
    /// <summary>
    /// In OnPress the first set flag among bear, alien, rabbit and lion, in that order, chooses the
    /// animation names and the prefab compared with; idle marks the random idle phase.
    /// </summary>
    public bool bear, alien, rabbit, lion, idle;
    /// <summary>
    /// timer counts seconds in the current phase; randtimer is that phase's length, drawn between 2
    /// and 4 seconds.
    /// </summary>
    float randtimer, timer;
    /// <summary>
    /// True while a happy or sad reaction plays; it holds off idle clips until randtimer has
    /// elapsed.
    /// </summary>
    bool tempidle;
    
    void Start()
    {
        manager = FindObjectOfType<GameManager_P299_Proto>();
        randtimer = Random.Range(2f,4f);
        idle = true;
    }

    /// <summary>
    /// Acts only on release (isPressed false); a press does nothing. Once highlight is active no
    /// branch runs, so a found animal ignores further taps and adds to answer only once.
    /// </summary>
    void OnPress (bool isPressed) 
    {
        if(!isPressed){          
          if(bear && manager.selectedprefab1 == manager.bearprefab && !highlight.activeInHierarchy)
          {
              highlight.SetActive(true);
              selfanim.Play("JamesHappy");
              shadowanim.Play("JamesHappy");
              selfaudiosource.clip = happyclip;
              selfaudiosource.Play();
              audiosource2.clip = dingsound;
              audiosource2.Play();

              // Switching from idle to tempidle with timer at 0 keeps Update from starting an idle
              // clip over the reaction until randtimer has passed.
              idle = false;
              tempidle = true;
              timer = 0;
              manager.answer += 1;

              // A selector at zero scale has not been shown yet, so it is grown in place rather
              // than moved; neither path runs unless manager.proto is set.
              if(manager.selectorscale.transform.localScale == new Vector3(0f,0f,0f) && manager.proto){           
                manager.selectorscale.ResetToBeginning();
                manager.selectorscale.enabled = true;
                manager.selectorscale.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
              else if(manager.proto){
                manager.selector.from = manager.selector.transform.localPosition;
                // Slots are 87 units apart from x 55, indexed by answer minus 2; for example
                // answer 3 gives 55 + 87 * 1 = 142, and answer 2 gives 55.
                manager.selector.to = new Vector3(55 + 87*(manager.answer - 2), 1f, 0f);
                manager.selector.ResetToBeginning();
                manager.selector.enabled = true;
                manager.selector.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
          }
          else if(alien && manager.selectedprefab1 == manager.alienprefab && !highlight.activeInHierarchy)
          {
              highlight.SetActive(true);
              selfanim.Play("KTHappy");
              shadowanim.Play("KTHappy");
              selfaudiosource.clip = happyclip;
              selfaudiosource.Play();
              audiosource2.clip = dingsound;
              audiosource2.Play();

              idle = false;
              tempidle = true;
              timer = 0;
              manager.answer += 1;

              if(manager.selectorscale.transform.localScale == new Vector3(0f,0f,0f) && manager.proto){           
                manager.selectorscale.ResetToBeginning();
                manager.selectorscale.enabled = true;
                manager.selectorscale.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
              else if(manager.proto){
                manager.selector.from = manager.selector.transform.localPosition;
                manager.selector.to = new Vector3(55 + 87*(manager.answer - 2), 1f, 0f);
                manager.selector.ResetToBeginning();
                manager.selector.enabled = true;
                manager.selector.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
          }
          else if(rabbit && manager.selectedprefab1 == manager.rabbitprefab && !highlight.activeInHierarchy)
          {
              highlight.SetActive(true);
              selfanim.Play("DvaHappy");
              shadowanim.Play("DvaHappy");
              selfaudiosource.clip = happyclip;
              selfaudiosource.Play();
              audiosource2.clip = dingsound;
              audiosource2.Play();

              idle = false;
              tempidle = true;
              timer = 0;
              manager.answer += 1;

              if(manager.selectorscale.transform.localScale == new Vector3(0f,0f,0f) && manager.proto){           
                manager.selectorscale.ResetToBeginning();
                manager.selectorscale.enabled = true;
                manager.selectorscale.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
              else if(manager.proto){
                manager.selector.from = manager.selector.transform.localPosition;
                manager.selector.to = new Vector3(55 + 87*(manager.answer - 2), 1f, 0f);
                manager.selector.ResetToBeginning();
                manager.selector.enabled = true;
                manager.selector.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
          }
          else if(lion && manager.selectedprefab1 == manager.lionprefab && !highlight.activeInHierarchy)
          {
              highlight.SetActive(true);
              selfanim.Play("KodomoHappy");
              shadowanim.Play("KodomoHappy");
              selfaudiosource.clip = happyclip;
              selfaudiosource.Play();
              audiosource2.clip = dingsound;
              audiosource2.Play();

              idle = false;
              tempidle = true;
              timer = 0;
              manager.answer += 1;

              if(manager.selectorscale.transform.localScale == new Vector3(0f,0f,0f) && manager.proto){           
                manager.selectorscale.ResetToBeginning();
                manager.selectorscale.enabled = true;
                manager.selectorscale.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
              else if(manager.proto){
                manager.selector.from = manager.selector.transform.localPosition;
                manager.selector.to = new Vector3(55 + 87*(manager.answer - 2), 1f, 0f);
                manager.selector.ResetToBeginning();
                manager.selector.enabled = true;
                manager.selector.PlayForward();
                StartCoroutine(RunNumberAudio());
              }
          }
          else if(!highlight.activeInHierarchy)
          {
              if(bear){
                  selfanim.Play("JamesSad");
                  shadowanim.Play("JamesSad");
                  selfaudiosource.clip = sadclip;
                  selfaudiosource.Play();
                  idle = false;
                  tempidle = true;
                  timer = 0;
              }
              else if(alien){
                  selfanim.Play("KTSad");
                  shadowanim.Play("KTSad");
                  selfaudiosource.clip = sadclip;
                  selfaudiosource.Play();
                  idle = false;
                  tempidle = true;
                  timer = 0;
              }
              else if(rabbit){
                  selfanim.Play("DvaSad");
                  shadowanim.Play("DvaSad");
                  selfaudiosource.clip = sadclip;
                  selfaudiosource.Play();
                  idle = false;
                  tempidle = true;
                  timer = 0;
              }
              else if(lion){
                  selfanim.Play("KodomoSad");
                  shadowanim.Play("KodomoSad");
                  selfaudiosource.clip = sadclip;
                  selfaudiosource.Play();
                  idle = false;
                  tempidle = true;
                  timer = 0;
              }
          }
        }
    }

    /// <summary>
    /// Calls manager.OnClickAnimal 0.5 seconds after a correct tap, after the selector tween and
    /// ding have started.
    /// </summary>
    IEnumerator RunNumberAudio(){
      yield return new WaitForSeconds(0.5f);
      manager.OnClickAnimal();
    }


    void Update()
    {
        // After Start or a tap only one of idle and tempidle is true, so timer advances at normal
        // speed in either phase.
        if(idle) timer += Time.deltaTime;
        if(tempidle) timer += Time.deltaTime;
        // Ending the reaction zeroes timer, so the first idle clip comes a full randtimer later
        // rather than on this frame.
        if(timer >= randtimer && tempidle)
        {
          timer = 0;
          idle = true;
          tempidle = false;
        }

        // Each matching branch zeroes timer and draws a new 2 to 4 second wait; if no animal flag
        // is set nothing matches and timer keeps growing.
        if(timer >= randtimer && idle && gameObject.activeInHierarchy){         
          // The integer overload excludes the upper bound, so rand is 1 or 2, choosing between the
          // two idle clips.
          int rand = Random.Range(1,3);

          if(rand == 1 && bear)
          {
              selfanim.Play("JamesIdle01");
              shadowanim.Play("JamesIdle01");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 2 && bear)
          {
              selfanim.Play("JamesIdle02");
              shadowanim.Play("JamesIdle02");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 1 && alien)
          {
              selfanim.Play("KTIdle01");
              shadowanim.Play("KTIdle01");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 2 && alien)
          {
              selfanim.Play("KTIdle02");
              shadowanim.Play("KTIdle02");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 1 && rabbit)
          {
              selfanim.Play("DvaIdle01");
              shadowanim.Play("DvaIdle01");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 2 && rabbit)
          {
              selfanim.Play("DvaIdle02");
              shadowanim.Play("DvaIdle02");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 1 && lion)
          {
              selfanim.Play("KodomoIdle01");
              shadowanim.Play("KodomoIdle01");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }

          if(rand == 2 && lion)
          {
              selfanim.Play("KodomoIdle02");
              shadowanim.Play("KodomoIdle02");
              timer = 0;
              randtimer = Random.Range(2f,4f);
          }
        }
    }
}
