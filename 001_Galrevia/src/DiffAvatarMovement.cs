using UnityEngine;

/// <summary>
/// The player's avatar in the planet's difficulty view: once a planet is picked (work), it walks
/// to the difficulty button the player pressed.
/// </summary>
public class DiffAvatarMovement : MonoBehaviour
{
    // Set when a planet is picked; the avatar only moves after that.
    public bool work;
    public float speed = 5f;
    // Where the avatar stands relative to the pressed button.
    public Vector3 offset;

    private bool isMoving;

    public void MoveAvatar(bool in_isMoving)
    {
        isMoving = in_isMoving;
    }

    void Update()
    {
        if (!work || !isMoving)
        {
            return;
        }

        Transform pressedButton = FindObjectOfType<ObjectRecorder>().PressedDiffBtn;
        if (pressedButton == null)
        {
            return;
        }

        Vector3 target = pressedButton.position + offset;
        transform.position = Vector3.Lerp(transform.position, target, Mathf.Clamp01(speed * Time.deltaTime));

        if ((transform.position - target).sqrMagnitude < 0.0001f)
        {
            transform.position = target;
            isMoving = false;
        }
    }
}
