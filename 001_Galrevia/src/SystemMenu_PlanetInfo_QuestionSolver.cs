/*
 * Holds one planet's popup text and the scene name it loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemMenu_PlanetInfo_QuestionSolver : MonoBehaviour {
    public string planetInfoHeader;
    public string planetInfoBody;

    public string planetSceneName;
}
