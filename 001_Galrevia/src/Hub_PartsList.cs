/*
 * Asset holding every selectable part's sprites, keyed by string id, which shop code matches
 * against the user's unlocked item ids. Clothes come in separate male and female lists.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "PartListing", menuName = "Scriptable Object/Dev/Hub Parts List")]
public class Hub_PartsList : ScriptableObject
{
	public List<Hat> list_Hats;
	public List<Eye> list_Eyes;
	public List<Skin> list_Skins;
	/// <summary>
	/// Hub_Shop.genderToSet "M" picks the male list; any other value picks the female one.
	/// </summary>
	public List<Clothes> list_ClothesM,
		list_ClothesF;
}
[System.Serializable]
public class Hat
{
	public string id = string.Empty;
	public Sprite hat, helmet;
}
[System.Serializable]
public class Eye
{
	public string id = string.Empty;
	public Sprite eye, eyeBrow;
}
[System.Serializable]
public class Skin
{
	public string id = string.Empty;
	public Sprite body, arm, leg;
}
[System.Serializable]
public class Clothes
{
	public string id = string.Empty;
	public Sprite shirt, sleeve, pants, shoe, front, back;
}
