/*
 * Runs a grade-picker menu for animated lessons. Seven grade buttons sit on a strip that slides
 * between three pages of three buttons, and picking a grade opens a slot under it that holds one
 * topic button. Grade handlers start TurnOnVideoListCoroutine, which closes any open slot and
 * opens the new one. The arrow handlers run MoveGradeButtonsParentCoroutine, which closes the slot
 * and slides the strip. OnClickVideoButton opens a detail panel coloured for the grade, the play
 * handlers pass the grade and topic to AnimatedLessonManager, and currentGradeButtonsParentPosID,
 * currentVideoListBGArrow and currentVideoListGrade are the state all of these share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimatedLessonMenuScript : MonoBehaviour {

	public string menuSceneName;

    [Header ("Panels")]
    public GameObject menuPanelsParent;
    public GameObject gradeMenuPanel;
    public GameObject displayVideoPanel;
    public GameObject animatedPanelsParent;
    public AnimatedLessonManager animatedLessonManagerScript;

    [Header ("Video Menu")]
    public GameObject gradeLeftButtonObject;
    public GameObject gradeRightButtonObject;
    /// <summary>
    /// Page of the grade strip, 1 to 3. Page 1 shows K, 1 and 2, page 2 shows 2, 3 and 4, and page
    /// 3 shows 4, 5 and 6, as set by OnOffGradesButtonAccordingPosID.
    /// </summary>
    public int currentGradeButtonsParentPosID;
    /// <summary>
    /// Distance the strip moves per page. Page n sits at x = -(n - 1) * width, so with the default
    /// of 550 the pages sit at 0, -550 and -1100.
    /// </summary>
    public float jumpWidthGradeButtonParent = 550f;
    public GameObject gradeButtonsParent;
    public GameObject gradeKVideoMenuButtonObject;
    public GameObject grade1VideoMenuButtonObject;
    public GameObject grade2VideoMenuButtonObject;
    public GameObject grade3VideoMenuButtonObject;
    public GameObject grade4VideoMenuButtonObject;
    public GameObject grade5VideoMenuButtonObject;
    public GameObject grade6VideoMenuButtonObject;
    public GameObject gradeKVideoMenuButtonParent;
    public GameObject grade1VideoMenuButtonParent;
    public GameObject grade2VideoMenuButtonParent;
    public GameObject grade3VideoMenuButtonParent;
    public GameObject grade4VideoMenuButtonParent;
    public GameObject grade5VideoMenuButtonParent;
    public GameObject grade6VideoMenuButtonParent;
    /// <summary>
    /// Fetched in Start from the matching button parents; each one toggles the normal and pressed
    /// look of one grade button.
    /// </summary>
    private ButtonUpDownController_YN gradeKVideoMenuButtonScript;
    private ButtonUpDownController_YN grade1VideoMenuButtonScript;
    private ButtonUpDownController_YN grade2VideoMenuButtonScript;
    private ButtonUpDownController_YN grade3VideoMenuButtonScript;
    private ButtonUpDownController_YN grade4VideoMenuButtonScript;
    private ButtonUpDownController_YN grade5VideoMenuButtonScript;
    private ButtonUpDownController_YN grade6VideoMenuButtonScript;

    public GameObject videoListLeftBGArrow;
    public GameObject videoListMiddleBGArrow;
    public GameObject videoListRightBGArrow;
    public UI2DSprite videoListLeftBGSpriteClass;
    public UI2DSprite videoListMiddleBGSpriteClass;
    public UI2DSprite videoListRightBGSpriteClass;
    /// <summary>
    /// Arrow of the slot that is open now, or null when no slot is open; both slot coroutines check
    /// it to decide whether to close a slot first.
    /// </summary>
    public GameObject currentVideoListBGArrow;
    /// <summary>
    /// Grade of the open slot as "K" or "1" to "6", set back to "0" when the slot closes.
    /// </summary>
    public string currentVideoListGrade;
    public GameObject topicButtonsParent;
    public GameObject topicButton1;
    public UILabel topicButtonLabelClass;

    [Header ("Display Video")]
    public Color gradeKColor;
    public Color grade1Color;
    public Color grade2Color;
    public Color grade3Color;
    public Color grade4Color;
    public Color grade5Color;
    public Color grade6Color;
    public UI2DSprite gradeDisplaySpriteClass;
    public UILabel gradeDisplayLabelClass;
    public UILabel topicLabelClass;
    public UILabel videoNameLabelClass;
    public UI2DSprite videoDisplaySpriteClass;
    public GameObject playVideoButtonObject;
    public GameObject displayVideoLeftButtonObject;
    public GameObject displayVideoRightButtonObject;

    private void Start () {
        // Both panels are made active at once, and the display panel is hidden by scaling it to
        // zero, so later scale tweens can grow it again.
        gradeMenuPanel.SetActive (true);
        displayVideoPanel.SetActive (true);

        displayVideoPanel.transform.localScale = Vector3.zero;

        // These must be fetched before OnOffGradesButtonAccordingPosID(1) below, because that call
        // runs ResetButtonState on every one of them.
        gradeKVideoMenuButtonScript = gradeKVideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();
        grade1VideoMenuButtonScript = grade1VideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();
        grade2VideoMenuButtonScript = grade2VideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();
        grade3VideoMenuButtonScript = grade3VideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();
        grade4VideoMenuButtonScript = grade4VideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();
        grade5VideoMenuButtonScript = grade5VideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();
        grade6VideoMenuButtonScript = grade6VideoMenuButtonParent.GetComponent<ButtonUpDownController_YN>();

        // The strip starts on page 1 at x = 0, with only the right arrow shown.
        gradeButtonsParent.transform.localPosition = Vector3.zero;
        currentGradeButtonsParentPosID = 1;
        OnOffGradesButtonAccordingPosID (1);

        OnOffGradeLeftRightButtons(false, true);//initial

        // The three slot arrows are made active and then shrunk to zero by ResetGradeVideoListBG,
        // so they stay hidden until a grade is picked.
        videoListLeftBGArrow.SetActive(true);
        videoListMiddleBGArrow.SetActive(true);
        videoListRightBGArrow.SetActive(true);
        ResetGradeVideoListBG();

        // The topic button and the display panel's own arrows start hidden.
        topicButton1.transform.localScale = Vector3.zero;
        displayVideoLeftButtonObject.SetActive(false);
        displayVideoRightButtonObject.SetActive(false);

    }

    private void Update () {

    }

    public void OnClickBackHubButton () {
        SceneManager.LoadScene (menuSceneName);
    }

    /// <summary>
    /// Closes the detail panel by shrinking it to zero over 0.1 s; it stays active, so
    /// TurnOnDisplayVideoPanel can grow it again.
    /// </summary>
    public void OnClickBackMenuButton () {
        TweenScale.Begin(displayVideoPanel, 0.1f, Vector3.zero);
    }

    public void OnClickLeftButton () {
		// Both page arrows fade out at once, and the coroutine fades the right ones back in when
		// the slide ends; true means moving toward page 1.
		OnOffGradeLeftRightButtons(false, false);
        StartCoroutine(MoveGradeButtonsParentCoroutine(true));
    }

    public void OnClickRightButton () {
		OnOffGradeLeftRightButtons(false, false);
        StartCoroutine(MoveGradeButtonsParentCoroutine(false));
    }

    public void OnClickGradeKButton () {
        // Each grade handler logs, tracks the click, closes the open slot through the coroutine,
        // opens the slot under this button and marks it pressed. K always sits in the left slot of
        // page 1.
        StopCoroutine ("TurnOnVideoListCoroutine");

		Debug.Log ("clicked grade K");
		string tempActionName = "Click grade K";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        StartCoroutine (TurnOnVideoListCoroutine ("Add And Subtract", "left", "K"));

        // ResetButtonState runs first, so this button is the only one left in the pressed look.
        ResetButtonState();
        gradeKVideoMenuButtonScript.ChangeStateObject(true);
    }

    public void OnClickGrade1Button () {
        StopCoroutine ("TurnOnVideoListCoroutine");

		Debug.Log ("clicked grade 1");
		string tempActionName = "Click grade 1";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        // Grade 1 is the middle slot of page 1.
        StartCoroutine (TurnOnVideoListCoroutine ("Meaning Of The Equal Sign", "middle", "1"));

        ResetButtonState();
        grade1VideoMenuButtonScript.ChangeStateObject(true);
    }

    public void OnClickGrade2Button () {
        // Grade 2 is on pages 1 and 2: it is the right slot on page 1 and the left slot on page 2.
        // On page 3 neither branch starts a coroutine, but tracking and the pressed look still
        // run.
        if (currentGradeButtonsParentPosID == 1) {
            StopCoroutine ("TurnOnVideoListCoroutine");

            Debug.Log ("clicked grade 2 in current pos 1");
            StartCoroutine (TurnOnVideoListCoroutine ("Adding Two Digit Numbers", "right", "2"));
        } else if (currentGradeButtonsParentPosID == 2) {
            StopCoroutine ("TurnOnVideoListCoroutine");

            Debug.Log ("clicked grade 2 in current pos 2");
            StartCoroutine (TurnOnVideoListCoroutine ("Adding Two Digit Numbers", "left", "2"));
        }

		string tempActionName = "Click grade 2";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        ResetButtonState();
        grade2VideoMenuButtonScript.ChangeStateObject(true);
    }

    public void OnClickGrade3Button () {
        StopCoroutine ("TurnOnVideoListCoroutine");

		Debug.Log ("clicked grade 3");
		string tempActionName = "Click grade 3";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        // Grade 3 is shown only on page 2, in its middle slot.
        StartCoroutine (TurnOnVideoListCoroutine ("Division", "middle", "3"));

        ResetButtonState();
        grade3VideoMenuButtonScript.ChangeStateObject(true);
    }

    public void OnClickGrade4Button () {
        // Grade 4 is the right slot on page 2 and the left slot on page 3; on page 1 no branch
        // matches.
        if (currentGradeButtonsParentPosID == 2) {
            StopCoroutine ("TurnOnVideoListCoroutine");

            Debug.Log ("clicked grade 4 in current pos 2");
            StartCoroutine (TurnOnVideoListCoroutine ("Multiplication of Two Two Digit Numbers", "right", "4"));
        } else if (currentGradeButtonsParentPosID == 3) {
            StopCoroutine ("TurnOnVideoListCoroutine");

            Debug.Log ("clicked grade 4 in current pos 3");
            StartCoroutine (TurnOnVideoListCoroutine ("Multiplication of Two Two Digit Numbers", "left", "4"));
        }

		string tempActionName = "Click grade 4";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        ResetButtonState();
        grade4VideoMenuButtonScript.ChangeStateObject(true);
    }

    public void OnClickGrade5Button () {
        StopCoroutine ("TurnOnVideoListCoroutine");

		Debug.Log ("clicked grade 5");
		string tempActionName = "Click grade 5";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        // Grades 5 and 6 are shown only on page 3, in its middle and right slots.
        StartCoroutine (TurnOnVideoListCoroutine ("Multiplying Decimals By Decimals", "middle", "5"));

        ResetButtonState();
        grade5VideoMenuButtonScript.ChangeStateObject(true);
    }

    public void OnClickGrade6Button () {
        StopCoroutine ("TurnOnVideoListCoroutine");

		Debug.Log ("clicked grade 6");
		string tempActionName = "Click grade 6";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());
        StartCoroutine (TurnOnVideoListCoroutine ("Greatest Common Factor", "right", "6"));

        ResetButtonState();
        grade6VideoMenuButtonScript.ChangeStateObject(true);
    }

    /// <summary>
    /// Opens the detail panel for the given topic, using the grade of the open slot.
    /// </summary>
    public void OnClickVideoButton (string in_topicName) {
        StartCoroutine (TurnOnDisplayVideoPanel(in_topicName));
    }

    public void OnClickPlayVideoButton () {
		// Passes the open slot's grade to AnimatedLessonManager before calling its play method;
		// when no slot is open the grade is "0".
		Debug.Log ("click play video button: " + currentVideoListGrade);
		string tempActionName = "Click grade " + currentVideoListGrade + ", topic: ";
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());

		AnimatedLessonManager.SetCurrentGrade (currentVideoListGrade);
        animatedLessonManagerScript.OnClickPlayAnimationButton ();
    }

	public void OnClickPlayVideoWithTopicButton (string in_topic) {
		// Like OnClickPlayVideoButton, but it also sets the topic on AnimatedLessonManager before
		// play and adds the topic to the tracked action.
		Debug.Log ("click play video button: " + currentVideoListGrade + ", topic: " + in_topic);
		string tempActionName = "Click grade " + currentVideoListGrade + ", topic: " + in_topic;
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.ANIM_LESSON, tempActionName, DateTimeHelper.GetCurrentStandardDateTimeInString ());

		AnimatedLessonManager.SetCurrentGrade (currentVideoListGrade);
		AnimatedLessonManager.SetTopicName (in_topic);

		animatedLessonManagerScript.OnClickPlayAnimationButton ();
	}

    private void InitializeMenu () {

    }

    private void ResetGradeVideoListBG () {

        // Sets all three slot backgrounds to the closed height of 200 and shrinks every slot arrow
        // to zero; TurnOnVideoListCoroutine later raises one background to 575.
        videoListLeftBGSpriteClass.height = 200;
        videoListMiddleBGSpriteClass.height = 200;
        videoListRightBGSpriteClass.height = 200;

        videoListLeftBGArrow.transform.localScale = Vector3.zero;
        videoListMiddleBGArrow.transform.localScale = Vector3.zero;
        videoListRightBGArrow.transform.localScale = Vector3.zero;
    }

    private void OnOffGradeLeftRightButtons (bool in_isOnLeft, bool in_isOnRight) {

        // Shows or hides each page arrow by setting its sprite alpha to 1 or 0; the objects
        // themselves stay active.
        if (in_isOnLeft) {
            gradeLeftButtonObject.GetComponent<UI2DSprite>().alpha = 1f;
        } else {
            gradeLeftButtonObject.GetComponent<UI2DSprite>().alpha = 0f;
        }

        if (in_isOnRight) {
            gradeRightButtonObject.GetComponent<UI2DSprite>().alpha = 1f;
        } else {
            gradeRightButtonObject.GetComponent<UI2DSprite>().alpha = 0f;
        }
    }

    private void OnOffGradesButtonAccordingPosID (int in_id) {

        // Grows the three buttons of the given page to full size and shrinks the other four to
        // zero over 0.1 s. It first clears every pressed look, so a page change drops the
        // highlight. An id outside 1 to 3 only logs.
        ResetButtonState();

        switch (in_id) {
            case 1:
                TweenScale.Begin (gradeKVideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade1VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade2VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade3VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade4VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade5VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade6VideoMenuButtonParent, 0.1f, Vector3.zero);
                break;
            case 2:
                TweenScale.Begin (gradeKVideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade1VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade2VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade3VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade4VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade5VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade6VideoMenuButtonParent, 0.1f, Vector3.zero);
                break;
            case 3:
                TweenScale.Begin (gradeKVideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade1VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade2VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade3VideoMenuButtonParent, 0.1f, Vector3.zero);
                TweenScale.Begin (grade4VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade5VideoMenuButtonParent, 0.1f, Vector3.one);
                TweenScale.Begin (grade6VideoMenuButtonParent, 0.1f, Vector3.one);
                break;
            default:
                Debug.Log ("error on off grade buttons according pos iD");
                break;
        }
    }

    private void ResetButtonState() {
        // Puts all seven grade buttons back into their normal look.
        gradeKVideoMenuButtonScript.ChangeStateObject(false);
        grade1VideoMenuButtonScript.ChangeStateObject(false);
        grade2VideoMenuButtonScript.ChangeStateObject(false);
        grade3VideoMenuButtonScript.ChangeStateObject(false);
        grade4VideoMenuButtonScript.ChangeStateObject(false);
        grade5VideoMenuButtonScript.ChangeStateObject(false);
        grade6VideoMenuButtonScript.ChangeStateObject(false);
    }

    IEnumerator MoveGradeButtonsParentCoroutine (bool in_isLeft) {

        // Slides the strip one page; in_isLeft true moves toward page 1.
        Debug.Log ("moving grade button parent, with current posID: " + currentGradeButtonsParentPosID +", isLeft: " + in_isLeft);

        // An open slot is closed first: the topic button shrinks, then the arrow, 0.1 s each, and
        // the slot state is cleared.
        if (currentVideoListBGArrow != null) {
            TweenScale.Begin (topicButton1, 0.1f, Vector3.zero);
            yield return new WaitForSeconds (0.1f);

            TweenScale.Begin (currentVideoListBGArrow, 0.1f, Vector3.zero);
            yield return new WaitForSeconds (0.1f);
            currentVideoListGrade = "0";
            currentVideoListBGArrow = null;
        }

        // The target x comes from the page id, not from the current position, so the strip lands
        // on the page grid even if an earlier tween was cut short. For example, with 550 on page 2
        // tempPosition.x is -550, so left goes to 0 and right goes to -1100.
        Vector3 tempPosition = new Vector3(-(currentGradeButtonsParentPosID - 1) * jumpWidthGradeButtonParent, gradeButtonsParent.transform.localPosition.y, 0.0f);

        if (currentGradeButtonsParentPosID == 1) {
            // Page 1 has no left neighbour. The click only closes the list and shows the right
            // arrow again.
            if (in_isLeft) {
                OnOffGradeLeftRightButtons(false, true);
            } else {
                TweenPosition.Begin(gradeButtonsParent, 0.2f, new Vector3(tempPosition.x - jumpWidthGradeButtonParent, tempPosition.y, 0.0f)).method = UITweener.Method.EaseOut;
                currentGradeButtonsParentPosID = 2;
                OnOffGradesButtonAccordingPosID(currentGradeButtonsParentPosID);
                // The arrows come back 0.1 s after the 0.2 s slide ends, matching the new page:
                // page 1 shows only the right one, page 2 shows both and page 3 shows only the
                // left one.
                yield return new WaitForSeconds (0.3f);
                OnOffGradeLeftRightButtons(true, true);
            }
        } else if (currentGradeButtonsParentPosID == 2) {
            if (in_isLeft) {
                TweenPosition.Begin(gradeButtonsParent, 0.2f, new Vector3(tempPosition.x + jumpWidthGradeButtonParent, tempPosition.y, 0.0f)).method = UITweener.Method.EaseOut;
                currentGradeButtonsParentPosID = 1;
                OnOffGradesButtonAccordingPosID(currentGradeButtonsParentPosID);
                yield return new WaitForSeconds (0.3f);
                OnOffGradeLeftRightButtons(false, true);
            } else {
                TweenPosition.Begin(gradeButtonsParent, 0.2f, new Vector3(tempPosition.x - jumpWidthGradeButtonParent, tempPosition.y, 0.0f)).method = UITweener.Method.EaseOut;
                currentGradeButtonsParentPosID = 3;
                OnOffGradesButtonAccordingPosID(currentGradeButtonsParentPosID);
                yield return new WaitForSeconds (0.3f);
                OnOffGradeLeftRightButtons(true, false);
            }
        } else if (currentGradeButtonsParentPosID == 3) {
            if (in_isLeft) {
                TweenPosition.Begin(gradeButtonsParent, 0.2f, new Vector3(tempPosition.x + jumpWidthGradeButtonParent, tempPosition.y, 0.0f)).method = UITweener.Method.EaseOut;
                currentGradeButtonsParentPosID = 2;
                OnOffGradesButtonAccordingPosID(currentGradeButtonsParentPosID);
                yield return new WaitForSeconds (0.3f);
                OnOffGradeLeftRightButtons(true, true);
            } else {
                // Page 3 has no right neighbour, so the click only shows the left arrow again.
                OnOffGradeLeftRightButtons(true, false);
            }
        }
        yield return new WaitForSeconds (0.1f);
    }

    /// <summary>
    /// Opens the slot named by in_arrowID ("left", "middle" or "right") with in_topicName on its
    /// topic button, and records in_grade as the open grade.
    /// </summary>
    IEnumerator TurnOnVideoListCoroutine (string in_topicName, string in_arrowID, string in_grade) {

        // Same closing steps as in MoveGradeButtonsParentCoroutine, so picking a grade while
        // another slot is open closes that slot first.
        if (currentVideoListBGArrow != null) {
            TweenScale.Begin(topicButton1, 0.1f, Vector3.zero);
            yield return new WaitForSeconds (0.1f);

            TweenScale.Begin(currentVideoListBGArrow, 0.1f, Vector3.zero);
            yield return new WaitForSeconds(0.1f);
            currentVideoListGrade = "0";
            currentVideoListBGArrow = null;
        }

        topicButtonLabelClass.text = in_topicName;

        currentVideoListGrade = in_grade;

        // The chosen background is stretched from 200 to 575 to make room for the topic button;
        // any other in_arrowID leaves currentVideoListBGArrow null.
        if (in_arrowID == "left") {
            videoListLeftBGSpriteClass.height = 575;
            currentVideoListBGArrow = videoListLeftBGArrow;
        } else if (in_arrowID == "middle") {
            videoListMiddleBGSpriteClass.height = 575;
            currentVideoListBGArrow = videoListMiddleBGArrow;
        } else if (in_arrowID == "right") {
            videoListRightBGSpriteClass.height = 575;
            currentVideoListBGArrow = videoListRightBGArrow;
        }

        // The arrow grows over 0.2 s after a 0.1 s pause, and the topic button appears only once
        // the arrow has grown.
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(currentVideoListBGArrow, 0.2f, Vector3.one).method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(topicButton1, 0.1f, Vector3.one);

    }

    IEnumerator TurnOnDisplayVideoPanel (string in_topicName) {

        // Colours and labels the detail panel for the open grade, then grows it to full size. A
        // grade outside K and 1 to 6, such as "0" after a slot closes, keeps the previous colour
        // and logs, but the label still shows that value.
        switch (currentVideoListGrade) {
            case "K":
            gradeDisplaySpriteClass.color = gradeKColor;
                break;
            case "1":
            gradeDisplaySpriteClass.color = grade1Color;
                break;
            case "2":
            gradeDisplaySpriteClass.color = grade2Color;
                break;
            case "3":
            gradeDisplaySpriteClass.color = grade3Color;
                break;
            case "4":
            gradeDisplaySpriteClass.color = grade4Color;
                break;
            case "5":
            gradeDisplaySpriteClass.color = grade5Color;
                break;
            case "6":
            gradeDisplaySpriteClass.color = grade6Color;
                break;
            default:
                Debug.Log("error check current grade: " + currentVideoListGrade);
                break;
        }
        gradeDisplayLabelClass.text = currentVideoListGrade;
        topicLabelClass.text = in_topicName;
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin (displayVideoPanel, 0.2f, Vector3.one).method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(0.1f);

    }
}
