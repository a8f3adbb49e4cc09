/*
 * Moves this selector to the pointer while a touch or the left mouse button is held. When it
 * enters a grid point whose name contains a comma, it digs that point once and then passes the
 * point to the game manager to draw the fence.
 */
using UnityEngine;

public class FenceBuilder_Selector_AL : MonoBehaviour
{
    Vector3 currentPos;
    Vector3 startPos;
    Vector3 distance;

    public GameManager_P296_AL gameManager;
    bool toFloor;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        FollowFinger();
    }
    void FollowFinger() {
        if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
            // Input.mousePosition is read even for touches; by default Unity reports the first
            // touch there.
            currentPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = currentPos;
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.name.Contains(",")) {
            // Only the first point touched is recorded, and it stays set until other code clears
            // it.
            if (gameManager.grid_FirstPoint==null) {
                gameManager.grid_FirstPoint = other.gameObject;
            }
            // Child 0 active means the point is still undug, so the swap and the sound happen once
            // per point, while Grid_FenceDraw runs on every entry.
            if (other.transform.GetChild(0).gameObject.activeSelf) {
                other.transform.GetChild(0).gameObject.SetActive(false); other.transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Dig);
            }
            gameManager.Grid_FenceDraw(other.gameObject);
        }
    }
}
