/*
 * Tag names as static strings, used with FindGameObjectWithTag and in tag comparisons such as the
 * planet checks in Tier3SwipeCam.
 */
using UnityEngine;

public class Tagger : MonoBehaviour {

    public static string uImanager = "UIManager";
    public static string SystemNameLabel = "SystemNameLabel";
    public static string TierThreePlanet = "Three";
    
    //Planet Tags.
    public static string Planets = "Planets";

    //Way Markers
    public static string Node = "Node";
}
