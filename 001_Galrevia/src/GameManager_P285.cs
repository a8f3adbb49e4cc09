using UnityEngine;

/// <summary>
/// Rail Fix track: the planks and labels that dropped number bars fill, and the submit and reset
/// buttons that appear once a plank is laid.
/// </summary>
public class GameManager_P285 : MonoBehaviour
{
    // Length of the whole rail in number units: a bar of value v is drawn 1496 * v / size long.
    public int size;

    // Planks 3 to 12 take the dropped values; a plank counts as laid once its widget is enabled.
    // Each plankchild is the drop hint shown over a plank that is still free.
    public UI2DSprite plank3;
    public UI2DSprite plank4;
    public UI2DSprite plank5;
    public UI2DSprite plank6;
    public UI2DSprite plank7;
    public UI2DSprite plank8;
    public UI2DSprite plank9;
    public UI2DSprite plank10;
    public UI2DSprite plank11;
    public UI2DSprite plank12;

    public UI2DSprite plankchild3;
    public UI2DSprite plankchild4;
    public UI2DSprite plankchild5;
    public UI2DSprite plankchild6;
    public UI2DSprite plankchild7;
    public UI2DSprite plankchild8;
    public UI2DSprite plankchild9;
    public UI2DSprite plankchild10;
    public UI2DSprite plankchild11;
    public UI2DSprite plankchild12;

    public UILabel label5;
    public UILabel label6;
    public UILabel label7;
    public UILabel label8;
    public UILabel label9;
    public UILabel label10;
    public UILabel label11;
    public UILabel label12;

    // Slot N holds planks 2N-1 and 2N.
    public bool slot3filled;
    public bool slot4filled;
    public bool slot5filled;
    public bool slot6filled;

    public Animator submitbuttonanim;
    public Animator resetbuttonanim;
    public AudioClip clicksound;

    protected virtual void Update()
    {
        // A slot is filled once both of its planks are laid.
        slot3filled = plank5.enabled && plank6.enabled;
        slot4filled = plank7.enabled && plank8.enabled;
        slot5filled = plank9.enabled && plank10.enabled;
        slot6filled = plank11.enabled && plank12.enabled;
    }

    public SoundManager_ZapZapMath GetSoundManager()
    {
        return SoundManager_ZapZapMath.Instance;
    }
}
