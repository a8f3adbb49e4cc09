/*
 * Moves this node upward off-screen with a tween when asked, and when it touches a key node on the
 * way, copies its own sprite and label text onto that node. It then disables that node's collider,
 * stops its own tween, snaps to the top and asks the game manager to re-check its arrows.
 */
using UnityEngine;

public class Node_P193_AL : MonoBehaviour
{
    /***
     * 게임 매니저.
     */
    public GameManager_P193_AL gameManager;

    private AudioSource audioSource;

    private BoxCollider2D collider2d;

    private UILabel uiLabel;

    /***
     * TweenPosition.
     */
    private TweenPosition tweenPos;



    // Start is called before the first frame update
    void Start()
    {
        // Start caches these components, and every later method uses them.
        collider2d = transform.GetComponent<BoxCollider2D>();
        audioSource = transform.GetComponent<AudioSource>();
        uiLabel = transform.transform.GetChild(0).GetComponent<UILabel>();
        tweenPos = transform.GetComponent<TweenPosition>();
    }

    public void Node_MoveUp()
    {
        // A swap in OnTriggerEnter2D disables the tween, so later move-up calls after a swap do
        // nothing.
        if (tweenPos.enabled)
        {
            collider2d.size = new Vector2(25.0f, 25.0f);
            audioSource.PlayOneShot(gameManager.audio_MoveUp);

            tweenPos.from = transform.localPosition;
            tweenPos.to = new Vector2(transform.localPosition.x, 2000f);
            tweenPos.duration = 0.5f;
            // Resetting first makes repeated calls restart from the current position.
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
        }
    }

    /***
     * 공통 KeyNode와 접촉하는 경우.
     */
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders whose name contains "Node [" count as key nodes.
        if (other.name.Contains("Node ["))
        {
            // Player Node 정보 갱신.
            audioSource.PlayOneShot(gameManager.audio_Swap);
            UI2DSprite photoUI = other.GetComponent<UI2DSprite>();
            photoUI.color = Color.white;
            photoUI.sprite2D = GetComponent<UI2DSprite>().sprite2D;

            // 대응되는 Key Node 정보 갱신.
            other.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = uiLabel.text;
            // Disabling the key node's collider stops it from triggering further swaps.
            other.GetComponent<BoxCollider2D>().enabled = false;
            tweenPos.enabled = false;
            // Jumps straight to the tween's target height, y = 2000.
            transform.localPosition = new Vector2(transform.localPosition.x, 2000f);
            gameManager.UI_ArrowDisableCheck();
        }
    }
}
