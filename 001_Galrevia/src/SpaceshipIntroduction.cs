/*
 * Closing tells the spaceship first, then destroys the panel itself.
 */
using UnityEngine;

public class SpaceshipIntroduction : MonoBehaviour
{
    [SerializeField]
    private Spaceship spaceshipRef;

    public void ClickToClose()
    {
        spaceshipRef.OnIntroductionPanelClosed();

        Destroy(gameObject);
    }
}
