/*
 * Runs the hub's gacha machine in four stages that share the static Hub_SceneManager.isAnimating
 * lock: CallGachaRoutine brings the machine in and shows the price, PlayGacha charges for and
 * reveals a prize, the collect routine hands over the gift box and then runs GachaOut_IEnum, which
 * puts the machine away. PlayGacha stores the gift box in giftboxToAppear for the collect step to
 * show. In the guided tutorial the item and lists are fixed, coins are deducted locally with no
 * server calls, and the tutorial's step number gates the final stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIExtensions;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioSource))]
public class GachaManager : MonoBehaviour
{
    public float time;
    public float timelimit;

    public GameObject tap_Label;
    public UI2DSprite prize;

    public UILabel price_Label;

    public TweenPosition BotColliderTWPos;
    public TweenScale MessageBox;
    public TweenAlpha coin_Border;
    public TweenRotation Knobtwrotate;

    public GameObject gachabody;
    public GameObject blocker;
    public GameObject gacha_Blocker;
    
    public Animator prizeball;

    public Animator gachabodyAnim;

    public Animator gachacaller;

    public AudioClip audio_Knob;
    public AudioClip audio_BallNoise;

    public List<GachaPhysics> gachaballs = new List<GachaPhysics>();
    /// <summary>
    /// Bounding box in pixels that PlayGacha scales an oversized prize sprite down into, keeping
    /// its aspect ratio.
    /// </summary>
    public int maxPrizeWidth = 80;
    public int maxPrizeHeight = 80;

    /// <summary>
    /// Gift box prepared by PlayGacha and shown, once, by the collect step.
    /// </summary>
    private Hub_GiftBox giftboxToAppear;

    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        tap_Label.SetActive(false);
        blocker.SetActive(false);
        gacha_Blocker.SetActive(false);
        prizeball.gameObject.SetActive(false);
        coin_Border.ResetToBeginning();

        // Sounds play through the hub's shared SFX source, not through the AudioSource this
        // component requires.
        audioSource = Hub_SceneManager.GetAudioSourceSFX;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CallGacha()
    {
        StartCoroutine(CallGachaRoutine());
    }

    public IEnumerator CallGachaRoutine()
    {
        // Each routine returns without doing anything while another holds the lock.
        if (!Hub_SceneManager.isAnimating)
        {
            if (Hub_SceneManager.isGuidedTutorial)
            {
                // In the tutorial the tutorial text advances first, and the routine waits for any
                // animation it starts to finish.
                Hub_GuidedTutorial._ContinueText();
                yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);

            }
            // The item editor is closed and its animation awaited before this routine takes the
            // lock.
            Hub_RewardSystem._ItemEdit_Close();
            yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);

            Hub_SceneManager.isAnimating = true;
            if (Hub_SceneManager.isGuidedTutorial)
            {
                // Tutorial price: 0 when floor 0 already has more than one selected item,
                // otherwise 100, matching the fixed 100-coin deduction in PlayGacha.
                if (Hub_GetAPI.currentSpaceshipResponse.
                    GetFloor(0).selected_items.Length > 1)
                {
                    price_Label.text = " 0";
                }
                else
                {
                    price_Label.text = " 100";
                }
            }
            else
            {
                // Outside the tutorial the label shows the current floor's next_item_coin, the
                // same value PlayGacha checks coins against.
                price_Label.text = " " + Hub_GetAPI.currentSpaceshipResponse.
                    GetFloor(Hub_RewardSystem.buildingListInt).next_item_coin;
            }
            gachacaller.Play("CallerOut", 0, 0);
            yield return new WaitForSeconds(1);
            gacha_Blocker.SetActive(true);
            gachabody.SetActive(true);
            coin_Border.PlayForward();
            yield return new WaitForSeconds(0.9f);
            MessageBox.PlayForward();
            yield return new WaitForSeconds(MessageBox.duration);
            // In the tutorial the lock stays held and control passes to tutorial step 8.
            if (!Hub_SceneManager.isGuidedTutorial)
            {
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                Hub_GuidedTutorial.GoToStep(8);
                StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
            }
        }
    }

    public void ClickPlayGacha()
    {
        StartCoroutine(PlayGacha());
    }

    public IEnumerator PlayGacha()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            // Coins and price are both strings parsed here, and int.Parse throws if either is not
            // a whole number; the tutorial is checked against the same floor price, not the 100 it
            // deducts.
            if (int.Parse(Hub_GetAPI.user_Profile.coins) >= int.Parse(Hub_GetAPI.currentSpaceshipResponse.
                GetFloor(Hub_RewardSystem.buildingListInt).next_item_coin))
            {
                blocker.SetActive(true);
                string itemToUnlock = null;
                
                string[] oldSelectedList = null;
                string[] newSelectedList = null;
                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    itemToUnlock = Hub_RewardSystem.GetRandomItemIdToUnlock();
                    
                    oldSelectedList = Hub_GetAPI.currentSpaceshipResponse.
                    GetFloor(Hub_RewardSystem.buildingListInt).selected_items;
                    newSelectedList = Hub_RewardSystem.GetUpdatedFloorSelectedItems(itemToUnlock);
                }
                else
                {
                    // The tutorial skips the random draw and always adds item "5" to a list
                    // holding only "1".
                    itemToUnlock = "5";
                    
                    oldSelectedList = new string[] { "1" };
                    newSelectedList = new string[] { "1", itemToUnlock };
                }
                if (Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_GuidedTutorial.itemToUnlock = itemToUnlock;
                    Hub_GuidedTutorial.newSelectedList = new string[] { "1", itemToUnlock };
                    // Tutorial coins are deducted only in the local profile and the labels
                    // refreshed; no request is sent.
                    Hub_GetAPI.user_Profile.coins = (int.Parse(Hub_GetAPI.user_Profile.coins) - 100).ToString();
                    Hub_SceneManager.SetUpCoinLabels();
                    
                }
                prize.sprite2D = Hub_RewardSystem.GetItemSpriteById(itemToUnlock);
                // Oversized sprites are scaled to fit: a 160 by 80 sprite has ratio 2 and a width
                // over 80, so it becomes 80 by 40; a 40 by 120 sprite has ratio 1/3 and becomes 26
                // by 80, the int cast truncating 26.67.
                if (prize.sprite2D.rect.width > maxPrizeWidth || prize.sprite2D.rect.height > maxPrizeHeight)
                {
                    float ratio = prize.sprite2D.rect.width / prize.sprite2D.rect.height;
                    if (prize.sprite2D.rect.width > maxPrizeWidth)
                    {
                        prize.width = maxPrizeWidth;
                        prize.height = (int)(maxPrizeWidth / ratio);
                    }
                    else
                    {
                        prize.width = (int)(maxPrizeHeight * ratio);
                        prize.height = maxPrizeHeight;
                    }
                }
                else
                {
                    prize.width = (int)prize.sprite2D.rect.width;
                    prize.height = (int)prize.sprite2D.rect.height;
                }
                giftboxToAppear = Hub_RewardSystem.SetUpGiftBox(itemToUnlock);
                
                
                // Outside the tutorial the unlock is posted and then the floor's selected items
                // updated, each waiting on the shared isApiReady flag, before the reward system
                // reloads; the loading panel covers both calls.
                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_SceneManager.GetPanelLoading.SetActive(true);
                    Hub_GetAPI.PostToUnlockItem(Hub_RewardSystem.buildingIdToGachaFor, itemToUnlock);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                    Hub_GetAPI.PutToUpdateSelectedItems(Hub_RewardSystem.buildingIdToGachaFor, newSelectedList);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                    
                    Hub_RewardSystem.SetUpRewardSystem();
                    Hub_SceneManager.GetPanelLoading.SetActive(false);
                    
                    
                }
                
                MessageBox.PlayReverse();
                yield return new WaitForSeconds(MessageBox.duration);
                gachabodyAnim.Play("MoneyIn", 0, 0);
                yield return new WaitForSeconds(1.5f);
                // The body animator is off after MoneyIn while the knob turns and the balls
                // tumble, and turned back on for the mouth animation.
                gachabodyAnim.enabled = false;
                Knobtwrotate.ResetToBeginning();
                Knobtwrotate.PlayForward();
                // Two knob clicks, one at the start of the rotation and one halfway through.
                audioSource.PlayOneShot(audio_Knob);
                yield return new WaitForSeconds(Knobtwrotate.duration / 2);
                audioSource.PlayOneShot(audio_Knob);
                yield return new WaitForSeconds(Knobtwrotate.duration / 2);
                // The balls' play flag stays on through the ball noises and the bottom collider
                // move, then is cleared.
                foreach (var gachaball in gachaballs)
                {
                    gachaball.play = true;
                }
                // Twelve ball noises, 1/12 s apart, fill about one second of tumbling.
                for (int i = 0; i < 12; i++)
                {
                    audioSource.PlayOneShot(audio_BallNoise);
                    yield return new WaitForSeconds(1.0f / 12.0f);
                }
                BotColliderTWPos.ResetToBeginning();
                BotColliderTWPos.PlayForward();
                yield return new WaitForSeconds(0.75f);
                foreach (var gachaball in gachaballs)
                {
                    gachaball.play = false;
                }
                gachabodyAnim.enabled = true;
                gachabodyAnim.Play("GachaMouthOpen", 0, 0);
                yield return new WaitForSeconds(0.333f);
                prizeball.gameObject.SetActive(true);
                prizeball.Play("PrizeBallAppear", 0, 0);
                // The tap prompt and the lock release wait out the prize-ball animation's 3.87 s.
                yield return new WaitForSeconds(3.87f);
                tap_Label.SetActive(true);
                blocker.SetActive(false);
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                // The lock is freed before the not-enough-coins routine starts.
                Debug.Log("Not enough money to gacha");
                Hub_SceneManager.isAnimating = false;
                StartCoroutine(Hub_SceneManager.NotEnoughCoins_Open_IEnum());
            }
        }

    }

    public void CollectGacha()
    {
        StartCoroutine(CollectGacha_IEnum());
    }
    IEnumerator CollectGacha_IEnum()
    {

        if (!Hub_SceneManager.isAnimating)
        {

            Hub_SceneManager.isAnimating = true;
            if (Hub_SceneManager.isGuidedTutorial)
            {
                // The tutorial moves to step 9 here, the step GachaOut_IEnum requires before it
                // runs.
                Hub_GuidedTutorial.GoToStep(9);
            }
            tap_Label.SetActive(false);
            // The gift box is shown only if still inactive, and the reference is cleared so a
            // second collect cannot show it again.
            if (giftboxToAppear != null && !giftboxToAppear.gameObject.activeSelf)
            {
                giftboxToAppear.gameObject.SetActive(true);
                giftboxToAppear.GiftBox_Appear();
                giftboxToAppear = null;
            }

            prizeball.Play("PrizeAway", 0, 0);
        yield return new WaitForSeconds(0.25f);
            prizeball.gameObject.SetActive(false);
            // The lock must be released before GachaOut_IEnum starts, since that routine returns
            // at once while the lock is held.
            Hub_SceneManager.isAnimating = false;

            StartCoroutine(GachaOut_IEnum());
  
        }

    }

    /// <summary>
    /// Can also be called on its own to put the machine away without collecting.
    /// </summary>
    public void GachaOut()
    {
        StartCoroutine(GachaOut_IEnum());
    }

    IEnumerator GachaOut_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            // In the tutorial the machine is put away only at step 9.
            if (!Hub_SceneManager.isGuidedTutorial || (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 9))
            {
                Hub_SceneManager.isAnimating = true;
                prizeball.GetComponent<AudioSource>().Stop();
                MessageBox.PlayReverse();
                yield return new WaitForSeconds(MessageBox.duration);
                coin_Border.PlayReverse();
                gachabody.GetComponent<Animator>().Play("GachaOut");
                yield return new WaitForSeconds(0.9f);
                gachabody.SetActive(false);
                gacha_Blocker.SetActive(false);
                // Outside the tutorial, when another gacha is possible, the caller returns and the
                // session stays open; otherwise, and always in the tutorial, the reward edit is
                // ended.
                if (!Hub_SceneManager.isGuidedTutorial && Hub_RewardSystem.CanGacha())
                {
                    if (Hub_RewardSystem.CanGacha())
                    {
                        gachacaller.Play("CallerIn", 0, 0);
                        yield return new WaitForSeconds(1f);
                    }
                    Hub_SceneManager.isAnimating = false;
                }
                else
                {
                    Hub_SceneManager.isAnimating = false;
                    Hub_RewardSystem._EndEdit();
                }
            }
        }
    }
}
