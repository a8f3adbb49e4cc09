/*
 * Collects the displayed profile fields when this entry is clicked and passes them to a
 * SelectedProfile handler on this object or its ancestors.
 */
using UnityEngine;
using System.Collections.Generic;

public class singleProfileScript :MonoBehaviour{

	public UILabel lblName;
	public UILabel lblNickName;
	public UILabel lblGrade;
	public UILabel lblStar;
	public UISprite imgAvatar;

	public string gameCode;
	public string avatarID;

	List<string> msgArr = new List<string>();

	/// <summary>
	/// Sent in a fixed order (name, nickname, grade, star, avatar sprite name, gameCode, avatarID);
	/// the same list instance is cleared and refilled on each click.
	/// </summary>
	void OnClick(){
		msgArr.Clear();
		msgArr.Add(lblName.text);
		msgArr.Add(lblNickName.text);
		msgArr.Add(lblGrade.text);
		msgArr.Add(lblStar.text);
		msgArr.Add(imgAvatar.spriteName);
		msgArr.Add(gameCode);
		msgArr.Add(avatarID);
		SendMessageUpwards("SelectedProfile",msgArr);
	}
}
