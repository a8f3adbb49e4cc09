/*
 * Hides its GameObject on Start when stored animated-lesson tutorial progress is complete,
 * otherwise keeps it active.
 */
using UnityEngine;
using Miraro.AntiCheat;

public class HubTutorialRobot_AnimatedLesson : MonoBehaviour
{
    void Start()
    {
        if (AnimatedLessonTutorial.IsTutorialComplete())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
