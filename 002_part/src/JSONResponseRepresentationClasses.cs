/*
 * Plain data classes whose snake_case property names match request and response fields. They cover
 * coin reward amounts, a player profile returned by a game-code check, a restore response holding
 * a list of subscription profiles with nested nicknames, and offline play results. Offline results
 * come in two shapes: a locally kept form whose game_result is a string, and a POST form that
 * nests score, badges and per-question answers. Nearly every value is a string, including counts,
 * ids, coordinates and flags, so callers parse them where numbers are needed. Renaming a property
 * changes the field name it maps to.
 */
using System.Collections.Generic;
using UnityEngine;

//credit coin result
public class ResponseCoinReward
{
    public int game_pass { get; set; }
    public int game_daily_first { get; set; }
    public int watch_tutorial { get; set; }
    public int watch_video { get; set; }

    /// <summary>
    /// Not exposed as a property, so it is set only through ApplyWatchedTutorial, and it is false
    /// until that is called.
    /// </summary>
    private bool hasWatchedTutorial = false;

    public void ApplyWatchedTutorial(bool hasWatchedTutorial)
    {
        this.hasWatchedTutorial = hasWatchedTutorial;
    }

    public bool GetHasWatchedTutorial()
    {
        return hasWatchedTutorial;
    }
}

public class JsonPlayerData
{
	public string game_code 		{get;set;}
	public string student_id 		{get;set;}
	public string first_name 		{get;set;}
	public string last_name 		{get;set;}
	public string grade 			{get;set;}
	public string total_star 		{get;set;}
	public string nick_name1 		{get;set;}
   	public string nick_name2 		{get;set;}
	public string avatar_id 		{get;set;}
}

public class JsonResponseMultipleProfileCheckGameCode
{
	public string               status {get;set;}

	public JsonPlayerData       data {get;set;}		
}

public class JsonSubscriptionResponseRestore
{
	public string               status {get;set;}
	public List<JsonSubscriptionRestoredData>       data {get;set;}		
}

public class JsonSubscriptionRestoredData
{
	
    public string id {get;set;}
    public string profile_type {get;set;}
    public string user_id {get;set;}
    public string class_id {get;set;}
    public string student_id {get;set;}
    public string first_name {get;set;}
    public string age {get;set;}
    public string school {get;set;}
    public string grade {get;set;}
    public string country {get;set;}
    public string latitude {get;set;}
    public string longitude {get;set;}
    public string city {get;set;}
    public string email {get;set;}
    public string nickname1 {get;set;}
    public string nickname2 {get;set;}
    public string avatar_id {get;set;}
    public string coin {get;set;}
    public string expired_at {get;set;}
    public string seed {get;set;}
    public string played {get;set;}
    /// <summary>
    /// These two objects sit beside the plain nickname1 and nickname2 strings above and are
    /// separate fields with separate names.
    /// </summary>
    public JsonSubscriptionNickName nick_name1 {get;set;}
    public JsonSubscriptionNickName nick_name2 {get;set;}
}

public class JsonSubscriptionNickName
{
	public string id {get;set;}
	public string name {get;set;}
}

public class JsonOfflineResultArr
{
	public List<JsonOfflineResult> offlineResultArr {get;set;}
}

public class JsonOfflineResult
{
	/// <summary>
	/// This is the stored form of one offline result: game_result is kept as a single string,
	/// unlike the structured object in JsonPOSTOfflineResultItem.
	/// </summary>
	public string planet_id 	{get;set;}
	public string game_result 	{get;set;}
	public string random 	{get;set;}
	public string hash 	{get;set;}
	public string played_time {get;set;}
}

public class JsonPOSTOfflineResult
{
	/// <summary>
	/// This list is the body sent for offline top scores, with one item per planet result.
	/// </summary>
	public List<JsonPOSTOfflineResultItem> planet_top_score {get;set;}
}

public class JsonPOSTOfflineResultItem
{
	public string planet_id 	{get;set;}
	public JsonPOSTOfflineResultItemGameResult game_result 	{get;set;}
	public string random 	{get;set;}
	public string hash 	{get;set;}
}

public class JsonPOSTOfflineResultItemGameResult
{
	public string score {get;set;}
	public string status {get;set;}
	public JsonPOSTOfflineResultItemGameResultBadges badges {get;set;}
	public List<JsonPOSTOfflineResultItemGameResultAnswer> answers {get;set;}
}

public class JsonPOSTOfflineResultItemGameResultBadges
{
	public string speed {get;set;}
	public string accuracy {get;set;}
}

public class JsonPOSTOfflineResultItemGameResultAnswer
{
	public string 	question_id {get;set;}
	/// <summary>
	/// correct is a string rather than a bool, like the other answer fields.
	/// </summary>
	public string 	correct {get;set;}
	public string 	answer {get;set;}
	public string 	answer_x {get;set;}
	public string 	answer_y {get;set;}
}
