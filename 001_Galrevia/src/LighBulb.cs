/*
 * Blinks a sprite by flipping its enabled state each time a countdown runs out, while isBlink is
 * set. turnOnLight and turnOffLight start or stop the blinking and leave the sprite visible or
 * hidden.
 */
using UnityEngine;

public class LighBulb : MonoBehaviour
{
    public UI2DSprite lightObject;

    public bool isBlink;
    public float blinkTimer;

    public float timer;

    // Start is called before the first frame update
    void Start()
    {
        timer = blinkTimer;
    }

    public void turnOffLight()
    {
        isBlink = false;
        lightObject.enabled = false;
    }

    public void turnOnLight()
    {
        // The countdown is not reset here, so the first flip comes after whatever time was left
        // from before.
        isBlink = true;
        lightObject.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isBlink)
        {
            timer -= Time.deltaTime;

            // With blinkTimer 0.5, the sprite flips every half second, giving one full on-off
            // cycle per second.
            if (timer < 0)
            {
                lightObject.enabled = !lightObject.enabled;
                timer = blinkTimer;
            }
        }
    }
}
