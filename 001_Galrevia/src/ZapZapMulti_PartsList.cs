/*
 * A Unity asset, created from the asset menu, that lists part sprites with their ids.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "PartListing", menuName = "Scriptable Object/Jordan/Part List")]
public class ZapZapMulti_PartsList : ScriptableObject
{
    public List<PartData> list_Parts;

    /// <summary>
    /// Returns the first sprite in list order whose name contains str, or null when none does.
    /// </summary>
    public Sprite GetPartSpriteByString(string str)
    {
        foreach (PartData data in list_Parts)
        {
            if (data.sprite.name.Contains(str))
            {
                return data.sprite;
            }
        }

        return null;
    }
}

[System.Serializable]
public class PartData 
{
    public Sprite sprite;
    public string id = string.Empty;
}
