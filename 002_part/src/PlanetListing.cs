/*
 * Editor-created asset that lists the planets of one grade, each with an ID, a scene name and a
 * sprite file name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlanetData {
    public int planetID;
    public string planetSceneName = string.Empty;
    public string planetSpriteFileName = string.Empty;
}

[CreateAssetMenu(fileName = "PlanetListing", menuName = "Scriptable Object/Alex/Planet Listing")]
public class PlanetListing : ScriptableObject
{
    public GameSetup.GameGrade planetGrade;

    public List<PlanetData> listPlanetData;
}
