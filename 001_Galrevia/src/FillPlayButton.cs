/*
 * Declares an empty component with no fields or methods, so attaching it has no effect.
 */
using UnityEngine;

public class FillPlayButton : MonoBehaviour {
}
