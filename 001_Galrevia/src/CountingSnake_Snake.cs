/*
 * Drives the snake's reactions to 2D collisions. Hitting a wall or obstacle plays a short dizzy
 * sequence with a camera shake. Touching a fruit plays an eating animation that carries a copy of
 * the fruit along the label chain, then submits the fruit's label text to the manager. Start
 * caches the tweens that both coroutines share, so it must run before any collision. The static
 * isDizzy flag blocks a new dizzy sequence until the current one ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CountingSnake_Snake : MonoBehaviour
{
    public GameManager_CountingSnake_AL manager;
    public Transform walls_Parent;
    public Transform fruits_Parent;
    public Transform snake_Fruit;
    public UI2DSprite tongue;
    public Animator snake_Animator;
    public Animator camera_Animator;
    TweenScale snake_Fruit_TweenScale;
    TweenAlpha snake_Fruit_TweenAlpha;
    public AudioClip audio_Munch;
    public AudioClip audio_Dizzy;
    public AudioClip audio_Swallow;
    public AudioClip audio_Ding;
    public AudioClip audio_Thump;
    TweenWidth head_TweenScale;
    AudioSource audioSource;
    public List<Transform> list_Labels = new List<Transform>();
    public List<Collider2D> list_SnakeColliders = new List<Collider2D>();
    /// <summary>
    /// Being static, this one value is shared by all snake instances. It is true from the hit until
    /// the dizzy sequence finishes.
    /// </summary>
    public static bool isDizzy;

    void Start()
    {
        camera_Animator.enabled = false;
        audioSource = GetComponent<AudioSource>();
        head_TweenScale = GetComponent<TweenWidth>();
        head_TweenScale.ResetToBeginning();
        snake_Fruit_TweenScale = snake_Fruit.GetComponent<TweenScale>();
        snake_Fruit_TweenScale.ResetToBeginning();
        snake_Fruit_TweenAlpha = snake_Fruit.GetComponent<TweenAlpha>();
        snake_Fruit_TweenAlpha.ResetToBeginning();
        // The fruit tweens start with the head tween's duration. Anim_Eat changes them for the
        // animation and sets them back to this value at its end.
        snake_Fruit_TweenScale.duration = snake_Fruit_TweenAlpha.duration = head_TweenScale.duration;
    }

    void Update()
    {
        // Keeps each label at zero world rotation so its text stays level however the body turns.
        foreach (Transform tr in list_Labels)
        {
            tr.eulerAngles = Vector3.zero;
        }
    }

    void PlayAudio(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    IEnumerator Snake_Dizzy()
    {
        camera_Animator.enabled = isDizzy = true;
        GameManager_CountingSnake_AL.isSnakeMoving = false;
        PlayAudio(audio_Thump);
        PlayAudio(audio_Dizzy);
        snake_Animator.Play("Snake_Dizzy");
        // The camera shakes for 0.25 s and is then put back at its local origin. The snake stays
        // dizzy for 0.4 s more, 0.65 s in total.
        yield return new WaitForSeconds(0.25f);
        camera_Animator.enabled = false;
        camera_Animator.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(0.4f);
        snake_Animator.Play("Snake_Normal");
        isDizzy = false;
    }

    IEnumerator Anim_Eat(GameObject obj)
    {
        obj.SetActive(false);
        // This is the delay per hop along the labels. With a head duration of 0.5 and 3
        // submissions, the loop below makes 4 hops of 0.125 s each.
        float time = head_TweenScale.duration / (GameManager_CountingSnake_AL.list_Submissions.Count + 1);
        tongue.enabled = false;
        snake_Fruit_TweenScale.duration = snake_Fruit_TweenAlpha.duration = 0.25f;
        PlayAudio(audio_Munch);
        snake_Fruit.parent = transform;
        snake_Fruit.localPosition = Vector3.zero;
        head_TweenScale.PlayForward();
        snake_Fruit_TweenAlpha.ResetToBeginning();
        snake_Fruit_TweenScale.ResetToBeginning();
        snake_Fruit_TweenAlpha.PlayForward();
        snake_Fruit_TweenScale.PlayForward();
        yield return new WaitForSeconds(head_TweenScale.duration);
        head_TweenScale.PlayReverse();
        yield return new WaitForSeconds(snake_Fruit_TweenScale.duration - head_TweenScale.duration);
        snake_Fruit_TweenAlpha.ResetToBeginning();
        snake_Fruit.localScale = Vector3.one;

        // Runs Count + 1 times, so list_Labels needs at least Count + 1 entries. Every hop before
        // the last plays a swallow, and the last hop plays a ding.
        for (int i = 0; i <= GameManager_CountingSnake_AL.list_Submissions.Count; i++)
        {
            snake_Fruit.parent = list_Labels[i].parent;
            snake_Fruit.localPosition = Vector3.zero;
            if (i < GameManager_CountingSnake_AL.list_Submissions.Count)
            {
                PlayAudio(audio_Swallow);
            }
            else
            {
                PlayAudio(audio_Ding);
            }
            yield return new WaitForSeconds(time);
        }

        snake_Fruit_TweenAlpha.PlayForward();
        tongue.enabled = true;
        // Submit happens only after the whole animation. The fruit tweens then get back the
        // duration set in Start.
        manager.Submit(obj.GetComponent<CountingSnake_Fruit>().label.text);
        snake_Fruit_TweenScale.duration = snake_Fruit_TweenAlpha.duration = head_TweenScale.duration;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Wall and obstacle hits are ignored while the snake is dizzy. A collider whose parent is
        // fruits_Parent still starts eating when the snake is dizzy.
        if (!isDizzy && (other.transform.parent == walls_Parent || other.transform.parent.name.Contains("Obstacles")))
        {
            StartCoroutine(Snake_Dizzy());
        }
        else if (other.transform.parent == fruits_Parent)
        {
            StartCoroutine(Anim_Eat(other.gameObject));
        }
    }
}
