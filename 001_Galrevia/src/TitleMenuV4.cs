using UnityEngine;

/// <summary>
/// Title menu of the V4 menus. It keeps the name the player goes by, which the system menu shows
/// and lets the player change.
/// </summary>
public class TitleMenuV4 : MonoBehaviour
{
    public static string userName = string.Empty;
}
