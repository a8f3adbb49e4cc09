/*
 * Picks the download file name for a game bundle. GetGameAssetBundleName uses a non-empty
 * customKeyword directly. Otherwise it looks up the planet in
 * PlanetDisplayAndSelect.planetTouchedID, using a table parsed once from the embedded JSON. Type
 * "F" planets map to one shared file and all other planets to a file per grade.
 * WebGLAssetBundleController appends the result to its base download address.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// One table row; Json.NET fills these public fields by matching the JSON keys planetId, grade and
/// type.
/// </summary>
[Serializable]
public class WebGLPlanetInfo
{
    public int planetId;
    /// <summary>
    /// Kept as a string because the table mixes a letter, K, with the digits 1 to 6; it is
    /// lowercased into the file name.
    /// </summary>
    public string grade;
    /// <summary>
    /// Compared exactly against "F"; any other value, such as the table's "P", selects the
    /// per-grade file.
    /// </summary>
    public string type;
}

/// <summary>
/// Static, so the parsed table is shared by every caller for the rest of the run.
/// </summary>
public static class WebGLPlanetAssetBundle
{
    /// <summary>
    /// Embedded planet table as a JSON array of objects with planetId, grade and type. Row order
    /// does not matter to lookups, since every row is keyed by planetId. A planet without a row can
    /// only be resolved through a customKeyword. A row like planetId 501, grade K, type F resolves
    /// to the shared file, while planetId 196, grade 1, type P resolves to grade_1_games_al.dlc.
    /// </summary>
    const string json = "[{\"planetId\":501,\"grade\":\"K\",\"type\":\"F\"},{\"planetId\":300,\"grade\":\"K\",\"type\":\"F\"},{\"planetId\":105,\"grade\":\"1\",\"type\":\"F\"},{\"planetId\":245,\"grade\":\"1\",\"type\":\"F\"},{\"planetId\":157,\"grade\":\"1\",\"type\":\"F\"},{\"planetId\":111,\"grade\":\"2\",\"type\":\"F\"},{\"planetId\":210,\"grade\":\"2\",\"type\":\"F\"},{\"planetId\":150,\"grade\":\"2\",\"type\":\"F\"},{\"planetId\":304,\"grade\":\"3\",\"type\":\"F\"},{\"planetId\":235,\"grade\":\"3\",\"type\":\"F\"},{\"planetId\":296,\"grade\":\"3\",\"type\":\"F\"},{\"planetId\":259,\"grade\":\"4\",\"type\":\"F\"},{\"planetId\":221,\"grade\":\"4\",\"type\":\"F\"},{\"planetId\":195,\"grade\":\"4\",\"type\":\"F\"},{\"planetId\":222,\"grade\":\"5\",\"type\":\"F\"},{\"planetId\":255,\"grade\":\"5\",\"type\":\"F\"},{\"planetId\":211,\"grade\":\"5\",\"type\":\"F\"},{\"planetId\":231,\"grade\":\"6\",\"type\":\"F\"},{\"planetId\":212,\"grade\":\"6\",\"type\":\"F\"},{\"planetId\":173,\"grade\":\"6\",\"type\":\"F\"},{\"planetId\":275,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":504,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":288,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":299,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":505,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":279,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":286,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":282,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":285,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":284,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":280,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":281,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":291,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":292,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":293,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":294,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":289,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":502,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":503,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":278,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":290,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":287,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":322,\"grade\":\"K\",\"type\":\"P\"},{\"planetId\":196,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":200,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":220,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":114,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":103,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":123,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":242,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":203,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":119,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":121,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":213,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":145,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":146,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":202,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":207,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":215,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":147,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":194,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":315,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":148,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":151,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":218,\"grade\":\"1\",\"type\":\"P\"},{\"planetId\":201,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":204,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":120,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":131,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":214,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":107,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":206,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":510,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":108,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":197,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":109,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":110,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":112,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":116,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":219,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":129,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":125,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":240,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":228,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":295,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":309,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":149,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":227,\"grade\":\"2\",\"type\":\"P\"},{\"planetId\":198,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":117,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":156,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":249,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":130,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":132,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":133,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":208,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":244,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":226,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":234,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":223,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":166,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":167,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":232,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":172,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":311,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":252,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":254,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":267,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":246,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":243,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":269,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":264,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":263,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":138,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":168,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":209,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":139,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":152,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":128,\"grade\":\"3\",\"type\":\"P\"},{\"planetId\":134,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":135,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":265,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":136,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":137,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":237,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":185,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":248,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":257,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":250,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":308,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":205,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":193,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":229,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":247,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":268,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":140,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":310,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":171,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":142,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":143,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":233,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":236,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":258,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":276,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":230,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":225,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":260,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":316,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":317,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":297,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":153,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":154,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":239,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":183,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":216,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":189,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":251,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":118,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":175,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":165,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":329,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":324,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":326,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":337,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":332,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":327,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":331,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":328,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":511,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":325,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":334,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":335,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":333,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":330,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":319,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":320,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":318,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":339,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":340,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":342,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":338,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":341,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":336,\"grade\":\"6\",\"type\":\"P\"},{\"planetId\":306,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":298,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":301,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":273,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":305,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":303,\"grade\":\"4\",\"type\":\"P\"},{\"planetId\":312,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":256,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":313,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":314,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":274,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":321,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":302,\"grade\":\"5\",\"type\":\"P\"},{\"planetId\":271,\"grade\":\"5\",\"type\":\"P\"}]";

    /// <summary>
    /// Backing field for planetsDict; null until the first lookup.
    /// </summary>
    static Dictionary<int, WebGLPlanetInfo> _planetsDict;

    /// <summary>
    /// Parses the JSON on first access and reuses the same dictionary afterwards, so the parse cost
    /// is paid once, and only when a lookup by planet is needed.
    /// </summary>
    static Dictionary<int, WebGLPlanetInfo> planetsDict
    {
        get
        {
            if (_planetsDict == null)
            {
                _planetsDict = new Dictionary<int, WebGLPlanetInfo>();
                var allPlanets = JsonConvert.DeserializeObject<List<WebGLPlanetInfo>>(json);
                foreach (var p in allPlanets)
                {
                    // Add throws ArgumentException on a repeated planetId, so ids in the table
                    // must stay unique.
                    _planetsDict.Add(p.planetId, p);
                }
            }
            return _planetsDict;
        }
    }

    /// <summary>
    /// Returns a bare file name ending in .dlc; the caller prefixes the base address. customKeyword
    /// must not be null, since its Length is read first; WebGLAssetBundleController passes an empty
    /// string by default.
    /// </summary>
    public static string GetGameAssetBundleName(string customKeyword)
    {
        // An empty string, the controller's default, falls through to the table lookup; any other
        // keyword, even a single space, is used as is.
        if (customKeyword.Length > 0)
        {
            // A keyword bypasses the table entirely, so it works even when no planet is selected:
            // "extra" becomes "extra.dlc".
            return customKeyword + ".dlc";
        }
        else
        {
            // Reads the touched planet id at call time; an id absent from the table makes the
            // indexer throw KeyNotFoundException.
            var planet = planetsDict[PlanetDisplayAndSelect.planetTouchedID];
            // Type F ignores grade: planet 501 with grade K and planet 105 with grade 1 both give
            // free_games_al.dlc.
            if (planet.type == "F")
                return "free_games_al.dlc";

            // Other types build the name from the lowercased grade. Planet 275, grade K, gives
            // grade_k_games_al.dlc and planet 134, grade 4, gives grade_4_games_al.dlc, so every
            // planet of one grade shares a file.
            return "grade_" + planet.grade.ToLower() + "_games_al.dlc";
        }
    }
}
