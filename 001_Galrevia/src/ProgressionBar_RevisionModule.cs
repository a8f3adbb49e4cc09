/*
 * Animates a revision progress line whose X scale grows in fixed steps, with a star popping in and
 * a particle burst at each step. A correct answer extends the line by one step and then shows that
 * step's star. A wrong answer plays the line back toward zero while the stars shrink one by one in
 * reverse order. The line tween's authored duration and end scale are cached at Start, and later
 * calls restore them or build on them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressionBar_RevisionModule : MonoBehaviour {
    public TweenScale[] starArr;
    public TweenScale progressLine;
    public float progressionBarScaleMultiplier = 80f;
    private float progressionDuration;
    private Vector3 progressionCurrentTo;
    private bool isSetToZero;
    public ParticleSystem progressParticle;
    public Vector3 particleStartPos = new Vector3 (-256f, 780f, 0f);
    public float particlePosMultiplier = 128f;

    #region Singleton:ProgressionBar_RevisionModule

    private static ProgressionBar_RevisionModule _instance;

    public static ProgressionBar_RevisionModule Instance {
        get { if (_instance == null) { _instance = GameObject.FindObjectOfType<ProgressionBar_RevisionModule>(); } return _instance; }
    }

    #endregion

    /// <summary>
    /// Hides all stars and caches the line tween's authored duration and end scale so later calls
    /// can restore them.
    /// </summary>
    private void Start () {
        for (int i = 0; i < starArr.Length; i++) {
            starArr[i].gameObject.transform.localScale = Vector3.zero;
        }
        progressParticle.transform.localPosition = particleStartPos;
        progressionDuration = progressLine.duration;
        progressionCurrentTo = progressLine.to;
    }

    public void UpdateProgressionBar (int currentIndex, bool isCorrect) {
        if (isCorrect) {
            StartCoroutine (playCorrectAnim (currentIndex));
        } else {
            StartCoroutine (playWrongAnim (currentIndex));
        }
    }

    /// <summary>
    /// Index 0 only sets the line up to grow from 0 to one step (80 by default) and snaps its scale
    /// to 1 without playing it, then pops the first star. A later index grows the line one step,
    /// for example index 3 from 160 to 240, and only then pops that star and shifts the particle
    /// 128 right.
    /// </summary>
    private IEnumerator playCorrectAnim (int currentIndex) {
        if (currentIndex == 0) {
            progressLine.from = new Vector3 (0f, 1f, 1f);
            progressLine.to = new Vector3 (progressionBarScaleMultiplier, 1f, 1f);
            isSetToZero = true;
            progressLine.transform.localScale = new Vector3 (1f, 1f, 1f);
            progressLine.duration = progressionDuration;
            progressionCurrentTo = progressLine.to;

            starArr[currentIndex].PlayForward ();
            progressParticle.transform.localPosition = particleStartPos;
            progressParticle.Play ();
            yield return new WaitForSeconds (starArr[currentIndex].duration);
        } else {
            // The rewind is skipped once, right after the index-0 set-up; the flag is then cleared
            // so later steps rewind first.
            if (!isSetToZero) {
                progressLine.ResetToBeginning ();
            }
            isSetToZero = false;
            progressLine.from = new Vector3 ((currentIndex - 1) * progressionBarScaleMultiplier, 1f, 1f);
            progressLine.to = new Vector3 (currentIndex * progressionBarScaleMultiplier, 1f, 1f);
            progressionCurrentTo = progressLine.to;

            progressLine.PlayForward ();
            yield return new WaitForSeconds (progressLine.duration);
            starArr[currentIndex].PlayForward ();
            progressParticle.transform.localPosition = new Vector3 (progressParticle.transform.localPosition.x + particlePosMultiplier, progressParticle.transform.localPosition.y, progressParticle.transform.localPosition.z);
            progressParticle.Play ();
        }
    }

    /// <summary>
    /// Index 0 or 1 only shrinks the first star. Otherwise the line plays back to zero from its
    /// last end scale over a stretched time, for example a cached 0.5 s at index 3 gives 1.0 - 0.15
    /// = 0.85 s. Stars shrink from currentIndex-1 down to 0, one per cached duration, and the
    /// changed duration stays until a correct answer at index 0 restores it.
    /// </summary>
    private IEnumerator playWrongAnim (int currentIndex) {
        if (currentIndex <= 1) {
            starArr[0].PlayReverse ();
        } else {
            progressLine.duration = (progressionDuration * (currentIndex - 1)) - (currentIndex * 0.05f);
            progressLine.from = new Vector3 (0f, 1f, 1f);
            progressLine.to = progressionCurrentTo;

            progressLine.PlayReverse ();

            for (int i = currentIndex - 1; i >= 0; i--) {
                starArr[i].PlayReverse ();
                yield return new WaitForSeconds (progressionDuration);
            }
        }
    }
}
