/*
 * Runs a main menu scene with a row of menu buttons, a field of friend characters, and overlay
 * panels for adding a friend (three steps), a leaderboard and a reward. Start spawns the friends
 * from the saved list, pads them to five with placeholder names, resets every tween, and then runs
 * an intro coroutine that finally enables the buttons. Each panel opens and closes in a coroutine;
 * the shared isAnimating flag makes a press ignored while a guarded transition runs, and button
 * colliders stay off while a panel is up. Adding a friend goes open1, then open2 (which stores the
 * typed name), then close, which hands off to open3 to spawn the new friend.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ZapZapMulti_MainMenu : MonoBehaviour {
    /// <summary>
    /// isAnimating blocks the guarded coroutines while any transition runs; isAccepted is false
    /// only between opening friend panel 2 and the close that follows it.
    /// </summary>
    private bool isAnimating, isAccepted;
    /// <summary>
    /// maxWidth/maxHeight bound the random spawn area; mathlingWidth/mathlingHeight are the minimum
    /// x and y spacing AddFriend enforces between two friends.
    /// </summary>
    private float maxWidth, maxHeight, mathlingWidth, mathlingHeight;

    public GameObject mathling_Parent;
    public Transform button_Parent, slot_Parent;
    public TweenScale circle_TweenScale;
    private TweenScale friends_Panel1_TweenScale,
                       friends_Panel2_TweenScale,
                       friends_Panel3_TweenScale,
                       leaderboard_Panel_TweenScale,
                       friends_Panel1_Button_TweenScale,
                       reward_Panel_TweenScale;
    public TweenAlpha friends_TweenAlpha, leaderboard_TweenAlpha, reward_TweenAlpha;
    /// <summary>
    /// Placeholder names used only to pad the friend field up to five entries; the same name can be
    /// drawn more than once.
    /// </summary>
    private List<string> list_FalseName = new List<string> {
        "Sam", "Pauline", "Alvin", "Jimmy", "Tim"
    };
    public List<Sprite> list_CharPortrait;
    /// <summary>
    /// friendlist holds every friend spawned by AddFriend and is re-sorted after each spawn to
    /// assign drawing depths.
    /// </summary>
    public List<GameObject> list_Mathling, friendlist = new List<GameObject>();
    public UILabel inputfriend;

    /// <summary>
    /// Name captured when panel 2 opens and spawned later by Button_FriendOpen3_IEnum.
    /// </summary>
    private string lastnameinput;
    private Transform lastchildtransform;

    private AudioSource soundManager;
    public AudioClip rewardsound, popoutsound;

    void Start() {
        // Starting with isAnimating true makes every guarded button do nothing until Anim_Start
        // clears it; isAccepted true means a close does not spawn a friend.
        isAnimating = isAccepted = true;
        // Expects an AudioSource on the first child of this object.
        soundManager = transform.GetChild(0).GetComponent<AudioSource>();
        maxWidth = mathling_Parent.GetComponent<UIWidget>().width;
        maxHeight = mathling_Parent.GetComponent<UIWidget>().height;
        // Example: a prefab scale of 0.5 gives 480 * 0.5 * 1.25 = 300 units of required horizontal
        // spacing; only the first prefab's scale is used for all of them.
        mathlingWidth = 480f * list_Mathling[0].transform.localScale.x * 1.25f;
        mathlingHeight = 620f * list_Mathling[0].transform.localScale.y * 1.25f;

        NGUITools.DestroyChildren(mathling_Parent.transform);
        foreach(string s in ZapZapMulti_Profile.arr_FriendList)
            AddFriend(s);
        // Counts the parent's children, so with two saved friends three placeholder names are
        // added.
        while(mathling_Parent.transform.childCount < 5)
            AddFriend(list_FalseName[Random.Range(0, list_FalseName.Count)]);

        // Buttons start unclickable and at their tween start so the intro can slide them in.
        foreach(Transform child in button_Parent) {
            child.GetComponent<BoxCollider2D>().enabled = false;
            child.GetComponent<TweenPosition>().ResetToBeginning();
        }

        foreach(Transform child in slot_Parent) {
            // Clears every play slot portrait so Button_Play fills them from scratch.
            child.GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = null;
            child.GetChild(0).GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        }

        circle_TweenScale.ResetToBeginning();
        friends_TweenAlpha.ResetToBeginning();
        leaderboard_TweenAlpha.ResetToBeginning();
        reward_TweenAlpha.ResetToBeginning();

        // Panels are found by child index (1, 2, 3 under the friends overlay), so reordering that
        // hierarchy breaks these lookups.
        friends_Panel1_TweenScale = friends_TweenAlpha.transform.GetChild(1).GetComponent<TweenScale>();
        friends_Panel1_TweenScale.ResetToBeginning();
        friends_Panel2_TweenScale = friends_TweenAlpha.transform.GetChild(2).GetComponent<TweenScale>();
        friends_Panel2_TweenScale.ResetToBeginning();
        friends_Panel3_TweenScale = friends_TweenAlpha.transform.GetChild(3).GetComponent<TweenScale>();
        friends_Panel3_TweenScale.ResetToBeginning();
        leaderboard_Panel_TweenScale = leaderboard_TweenAlpha.transform.GetChild(1).GetComponent<TweenScale>();
        leaderboard_Panel_TweenScale.ResetToBeginning();
        reward_Panel_TweenScale = reward_TweenAlpha.transform.GetChild(1).GetComponent<TweenScale>();
        reward_Panel_TweenScale.ResetToBeginning();
        friends_Panel1_Button_TweenScale = friends_Panel1_TweenScale.transform.GetChild(1).GetComponent<TweenScale>();
        friends_Panel1_Button_TweenScale.ResetToBeginning();

        StartCoroutine(Anim_Start());
    }

    IEnumerator Anim_Start() {
        Debug.Log("Anim Start");
        yield return new WaitForSeconds(1f);
        // Intro order: after 1 second the circle grows and the buttons slide in 0.1 seconds apart.
        circle_TweenScale.PlayForward();
        foreach(Transform child in button_Parent) {
            child.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }

        // Waits one more button-tween length after the last button starts, using the first
        // button's duration for all of them.
        yield return new WaitForSeconds(button_Parent.GetChild(0).GetComponent<TweenPosition>().duration);
        foreach(Transform child in button_Parent)
            child.GetComponent<BoxCollider2D>().enabled = true;

        isAnimating = false;

        // Friend Animators start one by one with random 0.1–0.8 second gaps so they do not move in
        // sync.
        foreach(Transform child in mathling_Parent.transform) {
            child.GetChild(0).GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(Random.Range(0.1f, 0.8f));
        }

        Debug.Log(PlayerPrefs.GetFloat("AccessedMainMenu"));	
        // The key is written as 1 just below, so the reward panel opens only on the second and
        // later visits to this menu.
        if(PlayerPrefs.GetFloat("AccessedMainMenu") > 0)
            StartCoroutine(Button_RewardOpen_IEnum());

        PlayerPrefs.SetFloat("AccessedMainMenu", 1);
    }
    public void Button_FriendOpen1() {
        StartCoroutine(Button_FriendOpen1_IEnum());
    }
    public void Button_FriendOpen2() {
        StartCoroutine(Button_FriendOpen2_IEnum());
    }
    public void Button_FriendClose() {
        StartCoroutine(Button_FriendClose_IEnum());
    }

    //Button_FriendOpen1 - Opens First screen to add friends
    IEnumerator Button_FriendOpen1_IEnum() {
        // A press during another transition is dropped, not queued.
        if(!isAnimating) {
            isAnimating = true;
            // The confirm button starts shrunk and grows back only once Input_OnChange fires.
            friends_Panel1_Button_TweenScale.ResetToBeginning();
            Debug.Log("Add Friend Opening 1");
            foreach(Transform child in button_Parent)
                child.GetComponent<BoxCollider2D>().enabled = false;
            friends_TweenAlpha.PlayForward();
            yield return new WaitForSeconds(friends_TweenAlpha.duration);
            friends_Panel1_TweenScale.PlayForward();
            yield return new WaitForSeconds(friends_Panel1_TweenScale.duration);
            isAnimating = false;
        }
    }

    //Button_FriendOpen2 - Opens second screen for accepting the friend request
    IEnumerator Button_FriendOpen2_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            Debug.Log("Add Friend Opening 2");
            // Captured before panel 1 shrinks, because Button_FriendOpen3_IEnum reads this field
            // after the input has been reset to "ID".
            lastnameinput = inputfriend.text;

            friends_Panel1_TweenScale.PlayReverse();
            yield return new WaitForSeconds(friends_Panel1_TweenScale.duration);
            friends_Panel2_TweenScale.PlayForward();
            yield return new WaitForSeconds(friends_Panel2_TweenScale.duration);
            // Clearing isAccepted marks a pending request, so the next close runs
            // Button_FriendOpen3_IEnum instead of re-enabling the buttons.
            isAnimating = isAccepted = false;
        }
    }

    //Button_FriendOpen3 - Opens third screen after accepting friend request;
    IEnumerator Button_FriendOpen3_IEnum() {
        // Unguarded: it is reached from the close coroutine with isAnimating still true, so other
        // presses stay blocked through this 3 second wait until it clears the flag at the end.
        yield return new WaitForSeconds(3f);
        Debug.Log("Friend Accepted");
        soundManager.PlayOneShot(popoutsound);
        AddFriend(lastnameinput);
        // The new friend's Animator is turned on here, matching what Anim_Start does for the
        // initial friends.
        lastchildtransform.GetComponentInChildren<Animator>().enabled = true;
        foreach(Transform child in button_Parent)
            child.GetComponent<BoxCollider2D>().enabled = false;

        friends_TweenAlpha.PlayForward();
        yield return new WaitForSeconds(friends_TweenAlpha.duration);
        friends_Panel3_TweenScale.PlayForward();
        yield return new WaitForSeconds(friends_Panel3_TweenScale.duration);
        foreach(Transform child in button_Parent)
            child.GetComponent<BoxCollider2D>().enabled = true;
        isAccepted = true;
        isAnimating = false;
    }

    //Button_FriendClose - Closes the different screens for friend request based on press;
    IEnumerator Button_FriendClose_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            // The panel to close is chosen by tween direction: after open2, panel 1 runs in
            // reverse and panel 2 forward, so panel 2 closes; panel 3 is the fallback.
            if(friends_Panel1_TweenScale.direction == AnimationOrTween.Direction.Forward) {
                Debug.Log("Add Friend Closing 1");
                friends_Panel1_TweenScale.PlayReverse();
                yield return new WaitForSeconds(friends_Panel1_TweenScale.duration);
            } else if(friends_Panel2_TweenScale.direction == AnimationOrTween.Direction.Forward) {
                Debug.Log("Add Friend Closing 2");
                friends_Panel2_TweenScale.PlayReverse();
                yield return new WaitForSeconds(friends_Panel2_TweenScale.duration);
            } else {
                Debug.Log("Add Friend Closing 3");
                friends_Panel3_TweenScale.PlayReverse();
                yield return new WaitForSeconds(friends_Panel3_TweenScale.duration);
            }
            friends_TweenAlpha.PlayReverse();
            yield return new WaitForSeconds(friends_TweenAlpha.duration);
            // Resets the friend ID field text to "ID" for the next time panel 1 opens.
            friends_Panel1_TweenScale.transform.GetChild(0).GetComponent<UIInput>().value = "ID";

            // With a pending request, isAnimating is left true and the buttons stay off;
            // Button_FriendOpen3_IEnum releases both.
            if(!isAccepted) {
                StartCoroutine(Button_FriendOpen3_IEnum());
            } else {
                foreach(Transform child in button_Parent)
                    child.GetComponent<BoxCollider2D>().enabled = true;
                isAnimating = false;
            }
        }
    }
    public void Button_LeaderboardOpen() {
        StartCoroutine(Button_LeaderboardOpen_IEnum());
    }
    public void Button_LeaderboardClose() {
        StartCoroutine(Button_LeaderboardClose_IEnum());
    }
    public void Button_RewardClose() {
        StartCoroutine(Button_RewardClose_IEnum());
    }
    IEnumerator Button_LeaderboardOpen_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            Debug.Log("Leaderboard Opening");
            foreach(Transform child in button_Parent)
                child.GetComponent<BoxCollider2D>().enabled = false;
            leaderboard_TweenAlpha.PlayForward();
            // The wait before the panel scales in uses the reward overlay's alpha duration.
            yield return new WaitForSeconds(reward_TweenAlpha.duration);
            leaderboard_Panel_TweenScale.PlayForward();
            yield return new WaitForSeconds(leaderboard_Panel_TweenScale.duration);
            isAnimating = false;
        }
    }
    IEnumerator Button_LeaderboardClose_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            Debug.Log("Leaderboard Closing");
            leaderboard_Panel_TweenScale.PlayReverse();
            yield return new WaitForSeconds(leaderboard_Panel_TweenScale.duration);
            leaderboard_TweenAlpha.PlayReverse();
            yield return new WaitForSeconds(leaderboard_TweenAlpha.duration);

            foreach(Transform child in button_Parent)
                child.GetComponent<BoxCollider2D>().enabled = true;
            isAnimating = false;
        }
    }
    IEnumerator Button_RewardOpen_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            Debug.Log("Reward Opening");
            foreach(Transform child in button_Parent)
                child.GetComponent<BoxCollider2D>().enabled = false;
            reward_TweenAlpha.PlayForward();
            // The reward sound starts together with the overlay fade.
            soundManager.PlayOneShot(rewardsound);
            yield return new WaitForSeconds(reward_TweenAlpha.duration);
            reward_Panel_TweenScale.PlayForward();
            yield return new WaitForSeconds(reward_Panel_TweenScale.duration);
            isAnimating = false;
        }
    }
    IEnumerator Button_RewardClose_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            Debug.Log("Reward Closing");
            reward_Panel_TweenScale.PlayReverse();
            yield return new WaitForSeconds(reward_Panel_TweenScale.duration);
            reward_TweenAlpha.PlayReverse();
            yield return new WaitForSeconds(reward_TweenAlpha.duration);

            foreach(Transform child in button_Parent)
                child.GetComponent<BoxCollider2D>().enabled = true;
            // The flag is cleared first so the chained leaderboard open below passes its
            // isAnimating check.
            isAnimating = false;
            Button_LeaderboardOpen();
        }
    }
    public void Button_Play() {
        StartCoroutine(Button_Play_IEnum());
    }
    IEnumerator Button_Play_IEnum() {
        if(!isAnimating) {
            isAnimating = true;
            foreach(Transform child in button_Parent)
                child.GetComponent<BoxCollider2D>().enabled = false;
            Debug.Log("Play Button Pressed");

            // Slot 0 gets a random portrait and slot i gets portrait i - 1; with four slots, slots
            // 1–3 show portraits 0–2, so the list needs at least childCount - 1 entries.
            for(int i = 0; i < slot_Parent.childCount; i++) {
                Transform currChild = slot_Parent.GetChild(i).GetChild(0).GetChild(0);
                if(i == 0)
                    currChild.GetComponent<UI2DSprite>().sprite2D = list_CharPortrait[Random.Range(0, list_CharPortrait.Count)];
                else
                    currChild.GetComponent<UI2DSprite>().sprite2D = list_CharPortrait[i - 1];

                currChild.GetComponent<TweenAlpha>().PlayForward();
                // The integer overload Random.Range(1, 3) gives 1 or 2 seconds; from index Count -
                // 1 on, it waits for the fade plus 0.25 seconds instead.
                if(i < list_CharPortrait.Count - 1)
                    yield return new WaitForSeconds((float)Random.Range(1, 3));
                else
                    yield return new WaitForSeconds(currChild.GetComponent<TweenAlpha>().duration + 0.25f);
            }

            circle_TweenScale.PlayReverse();
            yield return new WaitForSeconds(circle_TweenScale.duration);
            Debug.Log("To Game!");

            // The game scene loads after the circle shrinks.
            SceneManager.LoadScene("WhackAMole_Demo");
            isAnimating = false;
        }
    }
    public void Input_OnChange() {
        StartCoroutine(Input_OnChange_IEnum());
    }

    IEnumerator Input_OnChange_IEnum() {
        // No guard here, so each input change starts another play of the confirm button's grow
        // tween.
        friends_Panel1_Button_TweenScale.PlayForward();
        yield return new WaitForSeconds(friends_Panel1_Button_TweenScale.duration);
    }

    void AddFriend(string name) {
        // Instantiates a random character prefab under the friend parent; the label on its
        // grandchild shows the name.
        GameObject g = NGUITools.AddChild(mathling_Parent, list_Mathling[Random.Range(0, list_Mathling.Count)]);
        friendlist.Add(g);
        // Relies on the new object being the last sibling.
        Transform currChild = mathling_Parent.transform.GetChild(mathling_Parent.transform.childCount - 1);
        currChild.GetChild(0).GetChild(0).GetComponent<UILabel>().text = name;
        lastchildtransform = currChild;
        bool isAvailablePosition = false;
        int maxTryout = 1000;
        int currTry = 0;
        // Rejection sampling: up to 1000 random positions are tried; if none fits, the last tried
        // position is kept even though it overlaps.
        while(!isAvailablePosition && currTry < maxTryout) {
            // The +1 widens the range one unit past the right and top edges.
            currChild.localPosition = new Vector2(
            Random.Range(-maxWidth / 2f, maxWidth / 2f + 1),
            Random.Range(-maxHeight / 2f, maxHeight / 2f + 1));
            isAvailablePosition = true;
            // Checks every earlier child and skips the new one, which is last.
            for(int i = 0; i < mathling_Parent.transform.childCount - 1; i++) {
                Transform child = mathling_Parent.transform.GetChild(i);
                // A box test: with mathlingWidth 300 and an existing friend at x = 0, a new x of
                // 250 lies inside (-300, 300) and is rejected if y also overlaps.
                if(currChild.localPosition.x < child.localPosition.x + mathlingWidth &&
                    currChild.localPosition.x > child.localPosition.x - mathlingWidth &&
                    currChild.localPosition.y < child.localPosition.y + mathlingHeight &&
                    currChild.localPosition.y > child.localPosition.y - mathlingHeight) {
                    isAvailablePosition = false;
                    break;
                }
            }
            currTry++;
            if(currTry >= maxTryout)
                break;
        }

        // Sorts with y exactly 0 first and the rest by ascending y; after Reverse, y values 100,
        // -50, 0 end up ordered 100, -50, 0 and get depths 2, 3, 4, so lower friends draw over
        // higher ones.
        friendlist.Sort(delegate(GameObject x, GameObject y) {
            if(x.transform.localPosition.y == 0 && y.transform.localPosition.y == 0) return 0;
            else if(x.transform.localPosition.y == 0) return -1;
            else if(y.transform.localPosition.y == 0) return 1;
            else return x.transform.localPosition.y.CompareTo(y.transform.localPosition.y);
        });
        friendlist.Reverse();

        for(int i = 0; i < friendlist.Count; i++) {
            // Depths start at 2 and rise by one per friend.
            friendlist[i].GetComponentInChildren<UIPanel>().depth = i + 2;
        }
    }

    /// <summary>
    /// Returns to the character customization scene.
    /// </summary>
    public void back() {
        SceneManager.LoadScene("CustomizeMathling");
    }
}
