/*
 * Scene component whose assigned menuData the bundle manager reads after additive loading.
 */
using UnityEngine;

public class AnimatedLessonMenuDataReference : MonoBehaviour
{
    public AnimatedLessonMenuData menuData;
}
