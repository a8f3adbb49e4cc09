/*
 * Acts as a shared registry of scene references and flags for the menu UI. It holds Transforms
 * assigned in the inspector plus runtime strings and bools, each exposed by a plain get/set
 * property. Other components find it on the object tagged Tagger.uImanager and read or overwrite
 * these values, so whatever one caller sets is what the next caller sees; ThanksForSginingUp reads
 * CurrentScrollView and PlanetDescContainer this way. The system name label is the only reference
 * it looks up itself, lazily and by tag. Start keeps the screen from sleeping.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectRecorder : MonoBehaviour
{
    /// <summary>
    /// Not serialized; filled on first read of GetSystemNameLabel or through its setter.
    /// </summary>
    private GameObject systemNameLabel;
    /// <summary>
    /// Serialized references are assigned in the inspector and nothing in this class fills them, so
    /// a property returns null until one is assigned or set.
    /// </summary>
    [SerializeField]
    private Transform planetsRing; //UI1, Planets Parent
    [SerializeField]
    private Transform planetHeaderLabel; //UI1
    [SerializeField]
    private Transform planetDescLabel; //UI1
    [SerializeField]
    private Transform planetDescContainer; //UI1
    [Header("[t2Btn] Last/Current Tier2 Button, will be auto set!")]
    [Tooltip("Each new run, the value will be the last selected t2 button, During run time, each tier 2 button pressed will set this variable!")]
    [SerializeField]
    private Transform t2Btn;
    [SerializeField]
    private Transform scrollV; //UI1
    /// <summary>
    /// This and the other unserialized fields below start at their defaults (false or null) on each
    /// run and change only through their properties.
    /// </summary>
    private bool needToRotate;
    private string planetID_UI2;
    [SerializeField]
    private Transform backgroundT;
    [SerializeField]
    private Transform playerAvatar;
    [Header("[pressedDiffBtn] Will be initilized only when a difficulty button pressed")]
    [Tooltip("Represents the last selected difficulty button")]
    [SerializeField]
    private Transform pressedDiffBtn;

    private bool allowRotLoad;
    private bool rotateOnLoadBool;
    private string sceneToLoadStr;
    private bool interceptNow;
    private Transform sceneToLoad;

    [SerializeField]
    private Transform gradeIcon;
    [SerializeField]
    private Transform gradeLabel;
    [SerializeField]
    private Transform topicIcon;
    [SerializeField]
    private Transform videoDescBox;
    [SerializeField]
    private Transform signUpPanel;
    [SerializeField]
    private Transform mainUIRoot;
    [SerializeField]
    private Transform playButton;


    // Use this for initialization
    void Start()
    {
        // Screen.sleepTimeout is a global setting, so this has the same effect as the matching
        // line in ActivationManageTier1; running both is harmless.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    #region Getters and Setters

    public GameObject GetSystemNameLabel
    {
        get
        {
            // Caches the lookup so FindGameObjectWithTag runs only while the field is null; under
            // Unity's overloaded equality a destroyed label also compares as null, so it gets
            // looked up again.
            if (systemNameLabel != null)
                return systemNameLabel;
            else
            {
                // If no active object carries the tag, this returns null and the next read
                // searches again.
                systemNameLabel = GameObject.FindGameObjectWithTag(Tagger.SystemNameLabel);
                return systemNameLabel;
            }
        }
        set
        {
            // Setting null here makes the next read fall back to the tag search.
            systemNameLabel = value;
        }
    }
    public bool InterceptNow
    {
        get
        {
            return interceptNow;
        }
        set
        {
            interceptNow = value;
        }
    }

    public Transform PlanetsRing
    {
        get
        {
            return planetsRing;
        }

        set
        {
            planetsRing = value;
        }
    }

    public Transform PlanetDescLabel
    {
        get
        {
            return planetDescLabel;
        }

        set
        {
            planetDescLabel = value;
        }
    }

    public Transform PlanetHeaderLabel
    {
        get
        {
            return planetHeaderLabel;
        }

        set
        {
            planetHeaderLabel = value;
        }
    }

    public Transform PlanetDescContainer
    {
        get
        {
            return planetDescContainer;
        }

        set
        {
            planetDescContainer = value;
        }
    }

    /// <summary>
    /// SceneToLoadStr and SceneToLoad back separate fields; setting one leaves the other unchanged.
    /// </summary>
    public string SceneToLoadStr
    {
        get
        {
            return sceneToLoadStr;
        }

        set
        {
            sceneToLoadStr = value;
        }
    }

    public Transform CurrentT2Btn
    {
        get
        {
            return t2Btn;
        }

        set
        {
            t2Btn = value;
        }
    }

    public Transform CurrentScrollView
    {
        get
        {
            return scrollV;
        }

        set
        {
            scrollV = value;
        }
    }

    /// <summary>
    /// RotateOnLoadBool, AllowLoadRotation and NeedToRotate are independent flags; this class only
    /// stores them.
    /// </summary>
    public bool RotateOnLoadBool
    {
        get
        {
            return rotateOnLoadBool;
        }

        set
        {
            rotateOnLoadBool = value;
        }
    }

    public Transform BackgroundT
    {
        get
        {
            return backgroundT;
        }

        set
        {
            backgroundT = value;
        }
    }

    public bool AllowLoadRotation
    {
        get
        {
            return allowRotLoad;
        }

        set
        {
            allowRotLoad = value;
        }
    }

    public string PlanetID_UI2
    {
        get
        {
            return planetID_UI2;
        }
        set
        {
            planetID_UI2 = value;
        }
    }

    public Transform PlayerAvatarUI2
    {
        get
        {
            return playerAvatar;
        }

        set
        {
            playerAvatar = value;
        }
    }

    public Transform PressedDiffBtn
    {
        get
        {
            return pressedDiffBtn;
        }

        set
        {
            pressedDiffBtn = value;
        }
    }

    public Transform SceneToLoad
    {
        get
        {
            return sceneToLoad;
        }

        set
        {
            sceneToLoad = value;
        }
    }

    public bool NeedToRotate
    {
        get
        {
            return needToRotate;
        }

        set
        {
            needToRotate = value;
        }
    }

    public Transform GradeIcon
    {
        get
        {
            return gradeIcon;
        }

        set
        {
            gradeIcon = value;
        }
    }

    public Transform GradeLabel
    {
        get
        {
            return gradeLabel;
        }

        set
        {
            gradeLabel = value;
        }
    }

    public Transform TopicIcon
    {
        get
        {
            return topicIcon;
        }

        set
        {
            topicIcon = value;
        }
    }

    public Transform VideoDescBox
    {
        get
        {
            return videoDescBox;
        }

        set
        {
            videoDescBox = value;
        }
    }

    public Transform SignUpPanel
    {
        get
        {
            return signUpPanel;
        }

        set
        {
            signUpPanel = value;
        }
    }

    public Transform MainUIRoot
    {
        get
        {
            return mainUIRoot;
        }

        set
        {
            mainUIRoot = value;
        }
    }
    #endregion
}
