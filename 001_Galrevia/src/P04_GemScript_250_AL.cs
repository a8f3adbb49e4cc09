/*
 * Drives one gem on screen through a cut puzzle: each SetUp…Gem method hides everything, rotates
 * the gem for the chosen angle, fills angleArrangementList with the cut-piece parents for the four
 * cuts, shows the whole gem sprite and copies its look onto a separate answer sprite. That list is
 * the state RunGemSeparateAnimation reads later: it turns a letter answer into a slot index, and
 * the coroutine fades the gem out, fades the chosen two-piece parent in, then tweens its pieces
 * apart. SetUpInitialPositionForPieces records each piece's rest position, which OffAllObjects
 * later restores, so it must run before any pieces move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P04_GemScript_250_AL : MonoBehaviour
{
    /// <summary>
    /// When true the gem has one cut whatever answer is given: the coroutine uses slot 0 of
    /// angleArrangementList and ignores the cut index.
    /// </summary>
    public bool isOnly1Answer = false;
    /// <summary>
    /// When true, the coroutine also activates angle1Parent or angle2Parent to match angleID before
    /// showing the cut; only the cross and sun setups set it to true, and they rotate
    /// mainSpriteObject instead of mainParent.
    /// </summary>
    public bool is2AngleParent = false;
    public GameObject mainParent;
    public GameObject angle1Parent;
    public GameObject angle2Parent;
    public GameObject mainSpriteObject;
    /// <summary>
    /// Cut-piece parents, each expected to carry a P04_SeperatedGemScript_250_AL with two pieces;
    /// unassigned fields are tolerated by the null-checking helpers. Only the cross and sun setups
    /// place the angle2 set into angleArrangementList.
    /// </summary>
    public GameObject angle1AECutParent;
    public GameObject angle1BFCutParent;
    public GameObject angle1CGCutParent;
    public GameObject angle1DHCutParent;
    public GameObject angle2AECutParent;
    public GameObject angle2BFCutParent;
    public GameObject angle2CGCutParent;
    public GameObject angle2DHCutParent;
    public GameObject nullDefaultObject;

    /// <summary>
    /// Last angle passed to a SetUp method; the coroutine reads it to pick the angle parent for
    /// two-angle gems.
    /// </summary>
    public int angleID;
    /// <summary>
    /// Cached in Awake, so mainSpriteObject must already have a TweenPosition when the object
    /// wakes.
    /// </summary>
    TweenPosition mainSpriteTPositionClass;
    /// <summary>
    /// Four slots in cut order A–E, B–F, C–G, D–H, matching the index RunGemSeparateAnimation
    /// computes; a null slot means that cut is not offered at this angle.
    /// </summary>
    public List<GameObject> angleArrangementList = new List<GameObject>();
    public P04_GameManager_250_AL gameManager_250AL;

    void Awake()
    {
        mainSpriteTPositionClass = mainSpriteObject.GetComponent<TweenPosition>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Square: angle 1 keeps the cut order as is; angle 2 rotates 45 degrees and shifts every cut
    /// one slot, so answer A–E (slot 0) shows the B–F pieces. An angle ID other than 1 or 2 leaves
    /// the previous rotation and list in place.
    /// </summary>
    public void SetUpBlueSquareGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        // Hiding first puts every piece back at its rest position with zero alpha before the new
        // layout is shown.
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);       
            SetUpAngleArrangmentList(angle1AECutParent, angle1BFCutParent, angle1CGCutParent, angle1DHCutParent);
        }
        else if(in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 45);
            SetUpAngleArrangmentList(angle1BFCutParent, angle1CGCutParent, angle1DHCutParent, angle1AECutParent);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        // The answer sprite copies the rotation just set, so this call has to come after the
        // rotation step or it would copy the previous angle.
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Only B–F and D–H are offered, in slots 1 and 3; going from angle 1 to angle 2 the rotation
    /// drops from 90 to 0 and the two cuts swap parents, so answer B–F then shows the D–H pieces.
    /// </summary>
    public void SetUpBlueRectangleGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
            // Null slots are stored as they are; the coroutine indexes the list directly, so an
            // answer must map to a filled slot.
            SetUpAngleArrangmentList(null, angle1BFCutParent, null, angle1DHCutParent);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(null, angle1DHCutParent, null, angle1BFCutParent);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Single-answer gem: whatever letters are picked, slot 0 with the B–F pieces separates; angle
    /// 2 only turns the gem by -90 degrees.
    /// </summary>
    public void SetUpBlueTriangleGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        SetUpAngleArrangmentList(angle1BFCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Rotates mainSpriteObject rather than mainParent and switches to the angle2 parents at angle
    /// 2, so the pieces come from a separately laid-out set instead of a rotated copy.
    /// </summary>
    public void SetUpGreenCrossGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        is2AngleParent = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainSpriteObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(angle1AECutParent, angle1BFCutParent, angle1CGCutParent, angle1DHCutParent);
        }
        else if (in_angleID == 2)
        {
            mainSpriteObject.transform.localRotation = Quaternion.Euler(0, 0, 45);
            SetUpAngleArrangmentList(angle2AECutParent, angle2BFCutParent, angle2CGCutParent, angle2DHCutParent);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        // Passes the sprite's rotation, since this setup does not turn mainParent.
        SetUpAnswerGemSprite(in_answerSpriteClass, mainSpriteObject.transform.localRotation);
    }

    /// <summary>
    /// Same two-cut layout as the rectangle with the mapping reversed: at angle 1 (90 degrees)
    /// answer B–F shows the D–H pieces, at angle 2 it shows the B–F pieces.
    /// </summary>
    public void SetUpGreenDiamondGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
            SetUpAngleArrangmentList(null, angle1DHCutParent, null, angle1BFCutParent);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(null, angle1BFCutParent, null, angle1DHCutParent);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Same lists as the rectangle, with rotations 0 and 90 swapped between the two angle IDs.
    /// </summary>
    public void SetUpGreenRoundedRectangleGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(null, angle1BFCutParent, null, angle1DHCutParent);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
            SetUpAngleArrangmentList(null, angle1DHCutParent, null, angle1BFCutParent);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Single-answer gem using the C–G pieces; angle 2 is a 180-degree turn about the Y axis, which
    /// mirrors the flat sprite left to right instead of spinning it.
    /// </summary>
    public void SetUpPurplePieGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        SetUpAngleArrangmentList(angle1CGCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// At 45 degrees the offered cuts move from slots 1 and 3 to slots 0 and 2, so answer A–E shows
    /// the B–F pieces and C–G shows the D–H pieces.
    /// </summary>
    public void SetUpPurpleHexagonGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(null, angle1BFCutParent, null, angle1DHCutParent);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 45);
            SetUpAngleArrangmentList(angle1BFCutParent, null, angle1DHCutParent, null);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Offers A–E and C–G; the Y-axis mirror at angle 2 swaps them, so answer A–E then shows the
    /// C–G pieces.
    /// </summary>
    public void SetUpPurpleRhombusGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(angle1AECutParent, null, angle1CGCutParent, null);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 180, 0);
            SetUpAngleArrangmentList(angle1CGCutParent, null, angle1AECutParent, null);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Four-angle single-answer gem: IDs 1 to 4 each pick a rotation, slot 0 is filled regardless
    /// of ID, and an unknown ID only keeps the previous rotation.
    /// </summary>
    public void SetUpYellowHouseGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 3)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        else if (in_angleID == 4)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        SetUpAngleArrangmentList(angle1BFCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Rotations are diagonal (45, -135, -45, 135), paired 180 degrees apart; the A–E pieces
    /// separate at every angle.
    /// </summary>
    public void SetUpYellowStripeGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 45);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -135);
        }
        else if (in_angleID == 3)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -45);
        }
        else if (in_angleID == 4)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 135);
        }
        SetUpAngleArrangmentList(angle1AECutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// The C–G pieces separate at every angle.
    /// </summary>
    public void SetUpYellowLShapeGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (in_angleID == 3)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        else if (in_angleID == 4)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        SetUpAngleArrangmentList(angle1CGCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// The B–F pieces separate at every angle; IDs 3 and 4 map to 90 and -90, the reverse of the
    /// house and moon setups.
    /// </summary>
    public void SetUpRedHeartGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (in_angleID == 3)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (in_angleID == 4)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        SetUpAngleArrangmentList(angle1BFCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// The D–H pieces separate at every angle.
    /// </summary>
    public void SetUpRedMoonGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (in_angleID == 3)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        else if (in_angleID == 4)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        SetUpAngleArrangmentList(angle1DHCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// The C–G pieces separate at every angle, with the same rotation table as the heart.
    /// </summary>
    public void SetUpRedTearDropGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (in_angleID == 2)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (in_angleID == 3)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (in_angleID == 4)
        {
            mainParent.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        SetUpAngleArrangmentList(angle1CGCutParent, null, null, null);
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainParent.transform.localRotation);
    }

    /// <summary>
    /// Same scheme as the cross, with the sprite turned 23 degrees at angle 2 and the angle2
    /// parents supplying the pieces.
    /// </summary>
    public void SetUpRedSunGem(int in_angleID, UI2DSprite in_answerSpriteClass)
    {
        angleID = in_angleID;
        isOnly1Answer = false;
        is2AngleParent = true;
        OffAllObjects();
        if (in_angleID == 1)
        {
            mainSpriteObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            SetUpAngleArrangmentList(angle1AECutParent, angle1BFCutParent, angle1CGCutParent, angle1DHCutParent);
        }
        else if (in_angleID == 2)
        {
            mainSpriteObject.transform.localRotation = Quaternion.Euler(0, 0, 23);
            SetUpAngleArrangmentList(angle2AECutParent, angle2BFCutParent, angle2CGCutParent, angle2DHCutParent);
        }
        mainParent.SetActive(true);
        OnOffMainSpriteObject(true);
        SetUpAnswerGemSprite(in_answerSpriteClass, mainSpriteObject.transform.localRotation);
    }


    /// <summary>
    /// Hides mainParent and resets its widget alpha to 1, then hides both angle parents and each
    /// cut parent, restoring their pieces. mainSpriteObject is not touched here; the SetUp methods
    /// turn it back on through OnOffMainSpriteObject.
    /// </summary>
    public void OffAllObjects()
    {
        mainParent.SetActive(false);
        mainParent.GetComponent<UIWidget>().alpha = 1f;
        OffObjectIfNotNull(angle1Parent);
        OffObjectIfNotNull(angle2Parent);
        OffObjectIfNotNull(angle1AECutParent);
        OffObjectIfNotNull(angle1BFCutParent);
        OffObjectIfNotNull(angle1CGCutParent);
        OffObjectIfNotNull(angle1DHCutParent);
        OffObjectIfNotNull(angle2AECutParent);
        OffObjectIfNotNull(angle2BFCutParent);
        OffObjectIfNotNull(angle2CGCutParent);
        OffObjectIfNotNull(angle2DHCutParent);
    }

    /// <summary>
    /// Unassigned fields are skipped, and an object without the piece script is only deactivated.
    /// </summary>
    void OffObjectIfNotNull(GameObject in_gameObject)
    {
        if (in_gameObject != null)
        {
            in_gameObject.SetActive(false);
            if (in_gameObject.GetComponent<P04_SeperatedGemScript_250_AL>() != null)
            {
                in_gameObject.GetComponent<P04_SeperatedGemScript_250_AL>().ResetPiecesPosition();
            }
        }
    }

    /// <summary>
    /// Records each cut parent's current piece positions as their rest positions; call it while
    /// pieces sit in their laid-out places, before any separation tween, because
    /// ResetPiecesPosition later moves pieces back to these values.
    /// </summary>
    public void SetUpInitialPositionForPieces()
    {
        CheckAndSetUpPiecesInitialPosition(angle1AECutParent);
        CheckAndSetUpPiecesInitialPosition(angle1BFCutParent);
        CheckAndSetUpPiecesInitialPosition(angle1CGCutParent);
        CheckAndSetUpPiecesInitialPosition(angle1DHCutParent);
        CheckAndSetUpPiecesInitialPosition(angle2AECutParent);
        CheckAndSetUpPiecesInitialPosition(angle2BFCutParent);
        CheckAndSetUpPiecesInitialPosition(angle2CGCutParent);
        CheckAndSetUpPiecesInitialPosition(angle2DHCutParent);
    }

    void CheckAndSetUpPiecesInitialPosition(GameObject in_gameObject)
    {
        if (in_gameObject != null && in_gameObject.GetComponent<P04_SeperatedGemScript_250_AL>() != null)
        {
            in_gameObject.GetComponent<P04_SeperatedGemScript_250_AL>().SetUpInitialPiecesPosition();
        }
    }

    /// <summary>
    /// Turning on also restores alpha 1, undoing the coroutine's fade to 0; turning off leaves
    /// alpha as it is.
    /// </summary>
    public void OnOffMainSpriteObject(bool in_isOn)
    {
        mainSpriteObject.SetActive(in_isOn);
        if (in_isOn)
        {
            mainSpriteObject.GetComponent<UI2DSprite>().alpha = 1f;
        }
    }

    /// <summary>
    /// Clearing then adding keeps exactly four entries indexed 0 to 3 as A–E, B–F, C–G, D–H; nulls
    /// are added too so those indexes stay fixed.
    /// </summary>
    void SetUpAngleArrangmentList(GameObject in_AEParent, GameObject in_BFParent, GameObject in_CGParent, GameObject in_DHParent)
    {
        angleArrangementList.Clear();
        angleArrangementList.Add(in_AEParent);
        angleArrangementList.Add(in_BFParent);
        angleArrangementList.Add(in_CGParent);
        angleArrangementList.Add(in_DHParent);
    }

    public void OnOffMainSpriteVibrationAnimation(bool in_isOn)
    {
        mainSpriteTPositionClass.enabled = in_isOn;
    }

    /// <summary>
    /// Angle IDs other than 1 or 2 are ignored.
    /// </summary>
    public void OnOffAngleParent(int in_angleID, bool in_isOn)
    {
        if (in_angleID == 1)
        {
            angle1Parent.SetActive(in_isOn);
        }
        else if (in_angleID == 2)
        {
            angle2Parent.SetActive(in_isOn);
        }
    }

    /// <summary>
    /// Maps a letter answer to a cut slot by looking for both letters of a pair, checked in the
    /// order A–E, B–F, C–G, D–H; the first pair found wins. For example "FB" gives slot 1 and
    /// "AEBF" gives slot 0. Matching is case-sensitive, and an answer with no full pair only logs
    /// and starts nothing.
    /// </summary>
    public void RunGemSeparateAnimation(string in_userAnswer)
    {
        Debug.Log("run gem separate animation : " + in_userAnswer);
        if (in_userAnswer.Contains("A") && in_userAnswer.Contains("E"))
        {
            StartCoroutine(StartGemSeparateAnimation(0));
        }
        else if (in_userAnswer.Contains("B") && in_userAnswer.Contains("F"))
        {
            StartCoroutine(StartGemSeparateAnimation(1));
        }
        else if (in_userAnswer.Contains("C") && in_userAnswer.Contains("G"))
        {
            StartCoroutine(StartGemSeparateAnimation(2));
        }
        else if (in_userAnswer.Contains("D") && in_userAnswer.Contains("H"))
        {
            StartCoroutine(StartGemSeparateAnimation(3));
        }
        else
        {
            Debug.Log("error in on gem separate animation");
        }
    }

    /// <summary>
    /// Fades the whole gem to alpha 0 over 0.3 seconds while the chosen pieces fade in over 0.5
    /// seconds, so gem and pieces briefly overlap.
    /// </summary>
    IEnumerator StartGemSeparateAnimation(int in_cutID)
    {
        Debug.Log("start gem separate animation with cutID: " + in_cutID + ", isOnlyAnswer: " + isOnly1Answer.ToString());
        TweenAlpha.Begin(mainSpriteObject, 0.3f, 0f, 0f);
        // Single-answer gems ignore in_cutID and use slot 0.
        if (isOnly1Answer)
        {
            angleArrangementList[0].SetActive(true);
            angleArrangementList[0].GetComponent<P04_SeperatedGemScript_250_AL>().RunTweenAlpha();
        }
        else
        {
            if (is2AngleParent)
            {
                OnOffAngleParent(angleID, true);
            }
            // Throws if the slot is null or lacks the piece script, so in_cutID must point at a
            // filled slot.
            angleArrangementList[in_cutID].SetActive(true);
            angleArrangementList[in_cutID].GetComponent<P04_SeperatedGemScript_250_AL>().RunTweenAlpha();
        }
        // Half a second covers both fades before the whole sprite is hidden and the pieces move
        // apart.
        yield return new WaitForSeconds(0.5f);
        OnOffMainSpriteObject(false);
        if (isOnly1Answer)
        {
            angleArrangementList[0].SetActive(true);
            angleArrangementList[0].GetComponent<P04_SeperatedGemScript_250_AL>().RunTweenPosition();
        }
        else
        {
            angleArrangementList[in_cutID].SetActive(true);
            angleArrangementList[in_cutID].GetComponent<P04_SeperatedGemScript_250_AL>().RunTweenPosition();
        }
    }

    /// <summary>
    /// Gives the separate answer display the same image, size and rotation as the gem just set up.
    /// </summary>
    void SetUpAnswerGemSprite(UI2DSprite in_answerSpriteClass, Quaternion in_rotation)
    {
        UI2DSprite main_sprite = mainSpriteObject.GetComponent<UI2DSprite>();
        in_answerSpriteClass.sprite2D = main_sprite.sprite2D;
        in_answerSpriteClass.width = main_sprite.width;
        in_answerSpriteClass.height = main_sprite.height;
        in_answerSpriteClass.transform.localRotation = in_rotation;
    }

    /// <summary>
    /// Declared inside this class; the piece script uses its own nested enum of the same name, so
    /// the two are separate types and their values do not convert implicitly.
    /// </summary>
    public enum SeparatedType
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        LEFT_TOP,
        RIGHT_TOP,
        LEFT_BOTTOM,
        RIGHT_BOTTOM
    }
}
