/*
 * Handles the draggable time-machine handle that picks a rounding direction. On press it plays a
 * click and briefly enlarges. On release past x = 183 or -183 it records round up or round down on
 * the manager and submits. Any release nearer the centre springs it back with a randomly pitched
 * release sound and restarts its idle pulse. Update clamps it to x = -185..185 so it cannot leave
 * the track.
 */
using UnityEngine;

public class TimeMachineDrag_AL : MonoBehaviour
{
    public GameManager_P198_AL manager;
    public BoxCollider2D selfcollider;
    public TweenPosition selftwpos;
    public TweenScale twscale;
    public AudioClip onclicksound;
    public AudioClip releasesound;
    public AudioSource audiosource;
    public AnimationCurve tw;
    void Start()
    {
        // Saves the inspector curve, because pressing the handle swaps in the manager's switch
        // curve and this copy is needed to restore the idle pulse.
        tw = twscale.animationCurve;
    }
    void OnPress(bool isPressed)
    {
        manager.handtimer = 0;
        manager.hand.SetActive(false);
        if(isPressed)
        {
            manager.GetSoundManager().PlaySoundEffect(onclicksound, 1f);
            // Stops the return tween so it does not pull the handle back while it is dragged. It
            // then plays a one-shot 0.05 s grow to 1.2 using the switch curve.
            selftwpos.enabled=false;
            twscale.to=new Vector3(1.2f,1.2f,1);
            twscale.from=new Vector3(1,1,1);
            twscale.enabled=false;
            twscale.duration=0.05f;
            twscale.animationCurve = manager.tweenswitch.animationCurve;
            twscale.style = UITweener.Style.Once;
            twscale.ResetToBeginning();
            twscale.PlayForward();
            transform.localScale = new Vector3(1,1,1);
        }
        if(!isPressed)
        {
            // The 183 threshold sits just inside the 185 clamp, so a handle pushed to either end
            // always counts as a choice. The flags are set before SubmitAnswer so the judging code
            // can read them.
            if(transform.localPosition.x >=183)
            {
                manager.roundup=true;
                manager.rounddown=false;
                manager.SubmitAnswer();
                twscale.from=new Vector3(1.2f,1.2f,1);
                twscale.to=new Vector3(1,1,1);
                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
            else if(transform.localPosition.x <=-183)
            {
                manager.roundup=false;
                manager.rounddown=true;
                manager.SubmitAnswer();
                twscale.from=new Vector3(1.2f,1.2f,1);
                twscale.to=new Vector3(1,1,1);
                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
            else
            {
                // A centre release replays the return tween from the current position and rebuilds
                // the same 3-second ping-pong pulse that the manager sets for each new question.
                audiosource.pitch = Random.Range(0.85f,1.2f);
        
                audiosource.PlayOneShot(releasesound);
                selftwpos.from = transform.localPosition;
                selftwpos.enabled=true;
                twscale.enabled=false;
                twscale.to=new Vector3(1.2f,1.2f,1);
                twscale.from=new Vector3(1,1,1);
                twscale.duration=3f;
                twscale.animationCurve = tw;
                twscale.style = UITweener.Style.PingPong;
                twscale.ResetToBeginning();
                twscale.PlayForward();
                twscale.enabled=true;

                selftwpos.ResetToBeginning();
                selftwpos.PlayForward();
                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
        }
    }
    void Update()
    {
        if((transform.localPosition.x)>=185)
        {
            transform.localPosition =new Vector3(185,transform.localPosition.y,0);
        }
        else if(transform.localPosition.x <=-185)
        {
            transform.localPosition =new Vector3(-185,transform.localPosition.y,0);
        }
    }
}
