using UnityEngine;

/// <summary>
/// UIRoot is required because Awake reads it with GetComponent.
/// </summary>
[RequireComponent(typeof(UIRoot))]
public class GameMessageBoxUiRoot : MonoBehaviour {
    /// <summary>
    /// Reference to the UI camera.
    /// </summary>
    /// <value>The uiCameraRef.</value>
    [SerializeField]
    private UICamera uiCameraRef;

    /// <summary>
    /// This Ui Root.
    /// </summary>
    /// <value>The this ui root.</value>
    private UIRoot thisUiRoot;

    private static GameMessageBoxUiRoot _instance;
    /// <summary>
    /// Gets the singleton instance of the GameMessageBox_UiRoot.
    /// </summary>
    public static GameMessageBoxUiRoot Instance
    {
        // On first access, the "Prefabs/UiRoot_GameMessageBox" prefab is instantiated from
        // Resources, and its Awake registers the instance.
        get {
            if (_instance == null) {
                GameObject _gameMessageBoxUiRoot = Instantiate(Resources.Load("Prefabs/UiRoot_GameMessageBox")) as GameObject;
                _instance = _gameMessageBoxUiRoot.GetComponent<GameMessageBoxUiRoot>();
            }
            return _instance;
        }
    }
    void Awake()
    {
        // Duplicates destroy themselves. This root is not DontDestroyOnLoad, so the instance is
        // rebuilt after a scene unload clears it.
        if (_instance == null) {
            _instance = this;
        }
        else {
            Destroy(gameObject);
        }
        // This still runs on a duplicate that is about to be destroyed. Destroy only takes effect
        // at the end of the frame.
        thisUiRoot = GetComponent<UIRoot>();
    }

    public UIRoot GetUiRoot()
    {
        return thisUiRoot;
    }

    public UICamera GetUiCameraRef()
    {
        return uiCameraRef;
    }

}
