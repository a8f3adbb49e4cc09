using UnityEngine;

/// <summary>
/// Screenshot capturing function.
/// </summary>
public class ScreenshotCapture : MonoBehaviour
{
    private static ScreenshotCapture mScreenshotCapture;

    public KeyCode keyForScreenshot = KeyCode.P;
    public string screenshotPrefix = "screenshot";

    private long screenshotCapturedQuantity; // Applies to image filename before saving the sequence.

    /// <summary>
    /// Framework-oriented initiate function - runs once.
    /// </summary>
    void Start()
    {
        // Only one instance survives, and only in debug builds; any later copy or any release copy
        // destroys itself.
        if (!Debug.isDebugBuild || mScreenshotCapture != null)
        {
            Destroy(gameObject);
            return;
        }

        mScreenshotCapture = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Called on every frames.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(keyForScreenshot))
        {
            // The counter restarts with each run, so earlier files with the same prefix get
            // overwritten.
            string filename = screenshotPrefix + screenshotCapturedQuantity.ToString() + ".png";
            
            Debug.Log("Attempt to save a screenshot to \"" + filename + "\".");

            Application.CaptureScreenshot(filename);

            screenshotCapturedQuantity++;
        }
    }
}
