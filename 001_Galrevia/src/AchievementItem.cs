/*
 * Editor-creatable asset holding one achievement's value, icon, code, name and description, with
 * placeholder text as defaults.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementItem", menuName = "Scriptable Object/Sam/Achievement Item")]
public class AchievementItem : ScriptableObject
{
	public int achievementValue;
	public Sprite achievementIcon;
	public string achievementCode = "CODE";
	public string achievementName = "Name";
	public string achievementDescription = "Description";
}
