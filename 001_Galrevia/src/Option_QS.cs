using UnityEngine;

/// <summary>
/// Pressing opens optionPanel. Releasing does nothing, and TurnOffPanel closes it.
/// </summary>
public class Option_QS : MonoBehaviour
{
    public GameObject optionPanel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TurnOffPanel()
    {
        optionPanel.SetActive(false);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            optionPanel.SetActive(true);
        }
    }
}
