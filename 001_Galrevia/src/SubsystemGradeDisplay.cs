using UnityEngine;

/// <summary>
/// Grade banner shown above the first system box of a grade in the planet menu.
/// </summary>
public class SubsystemGradeDisplay : MonoBehaviour
{
}
