/*
 * Moves the game to its next question each time the configured key, Q by default, is pressed down.
 */
using UnityEngine;

/// <summary>
/// For debugging...
/// </summary>
[RequireComponent(typeof(GameManager_ZapZapMath))]
public class DebugMode : MonoBehaviour
{

    private GameManager_ZapZapMath gameManagerComponent;

    public KeyCode keyForNextQuestion = KeyCode.Q;

    // Use this for initialization
    void Start()
    {
        // The game manager component is required on this object, so this lookup finds it once.
        gameManagerComponent = GetComponent<GameManager_ZapZapMath>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(keyForNextQuestion))
        {
            GoToNextQuestion();
        }
    }

    private void GoToNextQuestion()
    {
        gameManagerComponent.NextQuestion();
    }

}
