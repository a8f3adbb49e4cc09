/*
 * Moves a tapped label along an arched path, then reports its text to the game manager and plays
 * the alien's eat animation before hiding the label. StartCurveTween starts it, and isTweening
 * ignores further taps until the object is disabled.
 */
using System.Collections;
using UnityEngine;

public class CurveTween_AlienFeeder_AL : MonoBehaviour { // カーブアニメーションの移動位置
    public AudioClip audio_Tapped;
    public GameObject target;
    public GameManager_AlienFeeder_AL gameManager;
    public Animator alienAnimator;
    Vector2 startFrom, startTo;
    float maxHeight;
    float curveSmoothIntMax;
    float pi;
    bool isTweening;
    void OnDisable() {
        // Clearing the flag here lets the label be tapped again after it is reactivated.
        isTweening = false;
    }
    void Start() {
        pi = 3.14159265359f;
        maxHeight = 300;
        curveSmoothIntMax = 20;
    }
    // タップしたボタンに対して各変数を渡す
    public void StartCurveTween() {
        if (isTweening) return;
        isTweening = true;
        // Stops the TweenPosition component so it no longer drives the position while the
        // coroutine moves it.
        GetComponent<TweenPosition>().enabled = false;
        GetComponent<AudioSource>().PlayOneShot(audio_Tapped);
        StartCoroutine(CurveTween());
    }
    IEnumerator CurveTween() {
        startFrom = transform.localPosition;
        startTo = new Vector2(transform.parent.localPosition.x + transform.localPosition.x, target.transform.localPosition.y - transform.parent.localPosition.y);

        // 移動位置までのアニメーション
        float curveSmoothInt = 0;
        // Using <= runs steps 0 through 20, which is 21 frames, so the last frame applies the full
        // offset.
        while (curveSmoothInt <= curveSmoothIntMax) {
            // The sine term arcs the path: at step 10 of 20 it adds the full 300 height, and at
            // steps 0 and 20 it adds about nothing.
            transform.localPosition = new Vector2(startFrom.x - startTo.x * (curveSmoothInt / curveSmoothIntMax),
                                                  startFrom.y + startTo.y * (curveSmoothInt / curveSmoothIntMax) + maxHeight * Mathf.Sin(pi * (curveSmoothInt / curveSmoothIntMax)));
            curveSmoothInt++;
            yield return null;
        }
        gameManager.AnswerListAdd(GetComponent<UILabel>().text);
        alienAnimator.Play("AlienTamer_MonsterEat");
        yield return new WaitForSeconds(2.0f);
        alienAnimator.Play("AlienTamer_MonsterIdle");
        gameObject.SetActive(false);
    }
}
