/*
 * Shows a one-time thank-you after sign-up. When the stored SignUpNote preference is "1", Start
 * shows its children, hides the scroll view, topic icons and description box it reaches through
 * ObjectRecorder, and stores "2" so the note is not shown again. With any other value the object
 * deactivates itself. Update then hides the description box once more if it reappears, and
 * disables this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThanksForSginingUp : MonoBehaviour
{
    public Transform uIManager;
    public ObjectRecorder objr;
    Transform sv;
    public GameObject topicIcons;
    public GameObject descBox;
    private void Start()
    {
        uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        // ObjectRecorder must sit on the object tagged Tagger.uImanager, and its scroll view and
        // description container must be assigned for the lines below.
        objr = uIManager.GetComponent<ObjectRecorder>();
        sv = objr.CurrentScrollView;
        descBox = objr.PlanetDescContainer.gameObject;

        if (PlayerPrefs.GetString("SignUpNote") == "1")
        {
            foreach (Transform item in transform)
            {
                item.gameObject.SetActive(true);
            }
            sv.gameObject.SetActive(false);
            topicIcons.SetActive(false);
            objr.PlanetDescContainer.gameObject.SetActive(false);
            foreach (Transform item in transform)
            {
                item.gameObject.SetActive(true);
            }
            PlayerPrefs.SetString("SignUpNote", "2");
            print("Thank you for Signing Up!!!");
            descBox.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (descBox.activeSelf)
        {
            descBox.SetActive(false);
            // Disabling after the first catch means any later reopening of the description box is
            // left alone.
            GetComponent<ThanksForSginingUp>().enabled = false;
        }

    }
}
