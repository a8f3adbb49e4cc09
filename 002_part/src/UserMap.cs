using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class holds response data types plus one static cache of the latest parsed user map
/// response.
/// </summary>
public class UserMap : MonoBehaviour
{
    /// <summary>
    /// This is shared across scenes and stays null until some caller assigns a parsed response.
    /// </summary>
    public static JsonResponsePSM currentUserMapResponse;

    /// <summary>
    /// Data object of JSON request.
    /// </summary>
    public class JsonResponsePSM
    {
        /// <summary>
        /// Backend status response.
        /// Success is 200, otherwise error.
        /// </summary>
        /// <value>Undefined or success or error.</value>
        /// <returns>None or Success or Error.</returns>
        public string status { get; set; }
        /// <summary>
        /// Main System Data from backend.
        /// </summary>
        /// <value>Main System Data.</value>
        /// <returns>Check MainSystemData.</returns>
        public MainSystemDataAPI data { get; set; }
        /// <summary>
        /// Some information, for debugging purposes.
        /// </summary>
        /// <value>Message based on the comment from the system.</value>
        /// <returns>Text comment.</returns>
        public string message { get; set; }
    }
    /// <summary>
    /// Main System Data from backend.
    /// </summary>
    public class MainSystemDataAPI
    {
        /// <summary>
        /// User Profile from data.
        /// </summary>
        /// <value>Check UserProfile.</value>
        /// <returns>User profile.</returns>
        public UserProfile profile { get; set; }
        /// <summary>
        /// The percentile result.
        /// </summary>
        public PercentileCalculator.PercentileInfo[] percentile_for_all_games { get; set; }
        /// <summary>
        /// System Data.
        /// </summary>
        /// <value>Check SystemsData.</value>
        /// <returns>User systems.</returns>
        public List<SystemsData> system_planet { get; set; }
    }
    /// <summary>
    /// User Profile information.
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// User's nick name, as it appears on the list.
        /// </summary>
        /// <value>String of name.</value>
        /// <returns>User's name.</returns>
        public string first_name { get; set; }
        /// <summary>
        /// User's last name, the surname.
        /// </summary>
        /// <value>String of last name.</value>
        /// <returns>User's surname.</returns>
        public string last_name { get; set; }
        /// <summary>
        /// User's initial.
        /// </summary>
        /// <value>String of shortname / initial.</value>
        /// <returns>User's initial.</returns>
        public string initial { get; set; }
        /// <summary>
        /// User's current grade level.
        /// </summary>
        /// <value>Grade.</value>
        /// <returns>Current grade.</returns>
        public string grade { get; set; }
        /// <summary>
        /// User's total stars obtained.
        /// </summary>
        /// <value>0 onwards.</value>
        /// <returns>0 or more.</returns>
        public int stars { get; set; }
        /// <summary>
        /// User's total best stars.
        /// </summary>
        public int total_best_stars { get; set; }
        /// <summary>
        /// User's total best score.
        /// </summary>
        public int total_best_score { get; set; }
        /// <summary>
        /// User's total play time.
        /// </summary>
        /// <value>Stringed format of date.</value>
        /// <returns>Any date format.</returns>
        public string total_play_time { get; set; }
        /// <summary>
        /// User's username.
        /// </summary>
        public string username { get; set; }
        /// <summary>
        /// User's nick name 1.
        /// </summary>
        public string nick_name1 { get; set; }
        /// <summary>
        /// User's nick name 2.
        /// </summary>
        public string nick_name2 { get; set; }
        /// <summary>
        /// User's total obtained coins.
        /// </summary>
        /// <value>0 onwards.</value>
        /// <returns>0 or more.</returns>
        public string coin { get; set; }
        /// <summary>
        /// Whether the user is paid or not.
        /// </summary>
        /// <value>Boolean of paid or not.</value>
        /// <returns>0 or 1.</returns>
        public int paid { get; set; }
        /// <summary>
        /// Whether the user signed up or not.
        /// </summary>
        /// <value>Boolean of signed up or not.</value>
        /// <returns>0 or 1.</returns>
        public int signed_up { get; set; }
        /// <summary>
        /// User's role type in the database.
        /// </summary>
        /// <value>Role name.</value>
        /// <returns>Name of the role.</returns>
        public string user_role { get; set; }
        /// <summary>
        /// User's id.
        /// </summary>
        /// <value>Unique ID string.</value>
        public string user_id { get; set; }

        /// <summary>
        /// Customizeable avatar.
        /// </summary>
        public UserAvatarInfo avatar { get; set; }
        /// <summary>
        /// User's subscriptions.
        /// </summary>
        public List<UserSubscription> subscriptions { get; set; }
        /// <summary>
        /// User's daily missions.
        /// </summary>
        public List<DailyMission> daily_missions { get; set; }
        /// <summary>
        /// User's avatar selection.
        /// </summary>
        public UserAvatarSelection avatar_Selection { get; set; }
    }
    /// <summary>
    /// Avatar information for user.
    /// </summary>
    public class UserAvatarInfo
    {
        /// <summary>
        /// Avatar ID.
        /// </summary>
        /// <value>ID index of which avatar to use.</value>
        /// <returns>Avatar ID.</returns>
        public string id { get; set; }
        /// <summary>
        /// Avatar full name.
        /// </summary>
        /// <value>Name of the avatar.</value>
        /// <returns>Avatar full name.</returns>
        public string name { get; set; }
        /// <summary>
        /// Avatar image path.
        /// </summary>
        /// <value>Path of the avatar image file.</value>
        /// <returns>Avatar image file path.</returns>
        public string filename { get; set; }
    }
    /// <summary>
    /// User's subscriptions.
    /// </summary>
    public class UserSubscription
    {
        /// <summary>
        /// User's subscription product ID.
        /// </summary>
        /// <value>ID of which product it is subscribing for.</value>
        /// <returns>Product ID.</returns>
        public string product_id { get; set; }
        /// <summary>
        /// User's unlocked (subscribed) grade.
        /// </summary>
        /// <value>String format of which grade is unlocked.</value>
        /// <returns>User's unlocked grade level.</returns>
        public string unlocked_grade { get; set; }
        /// <summary>
        /// Remaining transfer system.
        /// </summary>
        public int remaining_transfers { get; set; }
    }
    /// <summary>
    /// Data of subsystems.
    /// This is where the game world starts, example: Planets, Asteroids, Space Station (May be expanded in the future).
    /// </summary>
    public class SystemsData
    {
        /// <summary>
        /// The unique id of the system.
        /// </summary>
        /// <value>String format of integer of ID.</value>
        /// <returns>Unique ID of the system, can be Planet, Asteroid, Space Station, etc.</returns>
        public string system_id { get; set; }
        /// <summary>
        /// The name of the system.
        /// </summary>
        /// <value>Planet, Asteroid, Space Station, etc.</value>
        /// <returns>Name of the system.</returns>
        public string name { get; set; }
        /// <summary>
        /// Subsystem(s) of a system.
        /// </summary>
        /// <value>Array of subsystems that belong to the system.</value>
        /// <returns>Refer to SubSystems.</returns>
        public List<SubSystems> subsystem { get; set; }
    }
    /// <summary>
    /// Subsystem(s) of a system.
    /// </summary>
    public class SubSystems
    {
        /// <summary>
        /// The unique id of the subsystem.
        /// </summary>
        /// <value>String format of integer of ID.</value>
        /// <returns>Unique ID of the subsystem.</returns>
        public string subsystem_id { get; set; }
        /// <summary>
        /// The name of the subsystem.
        /// In this scenario, example is Mathematics Subsystem or Double-Digit Subsystem.
        /// </summary>
        /// <value>Mathematics Subsystem, Double-Digit Subsystem, etc.</value>
        /// <returns>The formal displayed name of the subsystem.</returns>
        public string subsystem_name { get; set; }
        /// <summary>
        /// Array of the planets for each subsystems.
        /// </summary>
        /// <value>A game data.</value>
        /// <returns>Check SystemPlanets class.</returns>
        public List<SystemPlanets> planet { get; set; }
    }
    /// <summary>
    /// Array of the planets for each subsystems.
    /// </summary>
    public class SystemPlanets
    {
        /// <summary>
        /// Planet ID, used for custom studio game.
        /// </summary>
        /// <value>Planet ID of the proper game in custom studio.</value>
        /// <returns>Integer planet ID.</returns>
        public string planet_id { get; set; }
        /// <summary>
        /// Planet name, or rather the app game name.
        /// </summary>
        /// <value>Name of the app game.</value>
        /// <returns>Text name of the app game.</returns>
        public string name { get; set; }
        /// <summary>
        /// The description of the planet.
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// The number of stars in the planet.
        /// Of which refers to how many game scenes the planet contains.
        /// </summary>
        /// <value>Non-negative number, at least 1.</value>
        /// <returns>1 or more.</returns>
        public string star { get; set; }
        /// <summary>
        /// The in-game playable status of the planet.
        /// </summary>
        /// <value>Boolean of 0 or 1.</value>
        /// <returns>0 is disabled, 1 is enabled.</returns>
        public int enable { get; set; }
        /// <summary>
        /// The in-game playable status of the planet, but may be altered for premium (paid) / free (unpaid) user.
        /// </summary>
        /// <value>Boolean of 0 or 1.</value>
        /// <returns>0 is disabled, 1 is enabled.</returns>
        public int playable { get; set; }
        /// <summary>
        /// Whether the game is only for premium (paid) user only.
        /// Paid user can access free games, but NOT vice versa.
        /// </summary>
        /// <value>Boolean of 0 or 1.</value>
        /// <returns>0 is mixed, 1 is premium only.</returns>
        public int is_premium_game { get; set; }
        /// <summary>
        /// Achievements from the user's gameplay of the game.
        /// </summary>
        /// <value>Refers to SystemPlanetResultProgress class.</value>
        /// <returns>Refer to SystemPlanetResultProgress class.</returns>
        public SystemPlanetResultProgress result_progress { get; set; }
    }
    /// <summary>
    /// Achievements from the user's gameplay of the game.
    /// </summary>
    public class SystemPlanetResultProgress
    {
        /// <summary>
        /// Total best stars the user ever achieved in the game.
        /// </summary>
        /// <value>Total of best stars of each game scenes summed up.</value>
        /// <returns>Total best stars of all game scenes.</returns>
        public int best_stars { get; set; }
        /// <summary>
        /// Total best score the user ever achieved in the game.
        /// </summary>
        /// <value>Total of best score of each game scenes summed up.</value>
        /// <returns>Total best score of all game scenes.</returns>
        public int best_score { get; set; }
    }
    /// <summary>
    /// User's daily missions.
    /// </summary>
    public class DailyMission
    {
        /// <summary>
        /// The game ID in which game to complete missions.
        /// </summary>
        public int planet_id { get; set; }
        /// <summary>
        /// The game name like "Body Parts" or "Word Chain".
        /// </summary>
        public string game_name { get; set; }
        /// <summary>
        /// The coins reward for completing the daily mission of the game.
        /// </summary>
        public int coins { get; set; }
        /// <summary>
        /// The energy reward for completing the daily mission of the game.
        /// </summary>
        public int energy { get; set; }
        /// <summary>
        /// Completion status of the mission.
        /// There are various conditions for mission completion, but it may vary depends on the game type.
        /// </summary>
        public int is_completed { get; set; }
    }
    /// <summary>
    /// User's avatar selection.
    /// </summary>
    public class UserAvatarSelection
    {
        /// <summary>
        /// The ID of the user's skin selection.
        /// </summary>
        /// <value>Number index of which slot to take for the skin.</value>
        public UserAvatarSkin skin { get; set; }
        /// <summary>
        /// The ID of the user's hat selection.
        /// </summary>
        /// <value>Number index of which slot to take for the hat.</value>
        public UserAvatarHat hat { get; set; }
        /// <summary>
        /// The ID of the user's eye selection.
        /// </summary>
        /// <value>Number index of which slot to take for the eye.</value>
        public UserAvatarEye eye { get; set; }
        /// <summary>
        /// The ID of the user's clothes selection.
        /// </summary>
        /// <value>Number index of which slot to take for the clothes.</value>
        public UserAvatarClothes clothes { get; set; }
    }
    /// <summary>
    /// The part instance information for avatar selection.
    /// </summary>
    public class UserAvatarPart
    {
        /// <summary>
        /// The resources loading path of the part instance.
        /// </summary>
        public string path { get; set; }
        /// <summary>
        /// The object name instance of the part instance.
        /// This is only used for client information display purpose.
        /// </summary>
        public string name { get; set; }
    }
    /// <summary>
    /// The part selection for avatar skin.
    /// </summary>
    public class UserAvatarSkin
    {
        /// <summary>
        /// The part ID of the skin.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// The body object attached on the avatar.
        /// </summary>
        public UserAvatarPart body { get; set; }
        /// <summary>
        /// The arm object attached on the avatar.
        /// </summary>
        public UserAvatarPart arm { get; set; }
        /// <summary>
        /// The leg object attached on the avatar.
        /// </summary>
        public UserAvatarPart leg { get; set; }
    }
    /// <summary>
    /// The part selection for avatar hat.
    /// </summary>
    public class UserAvatarHat
    {
        /// <summary>
        /// The part ID of the hat.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// The hat physical object attached on the avatar's head.
        /// </summary>
        public UserAvatarPart hat { get; set; }
        /// <summary>
        /// The collection object of Helmet object attached on the avatar's body.
        /// </summary>
        public UserAvatarPart helmet { get; set; }
    }
    /// <summary>
    /// The part selection for avatar eye detail.
    /// </summary>
    public class UserAvatarEye
    {
        /// <summary>
        /// The part ID of the eye.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// The eye picture attached on the avatar's eye.
        /// </summary>
        public UserAvatarPart eye { get; set; }
        /// <summary>
        /// The eyebrow picture attached on the avatar's eye.
        /// </summary>
        public UserAvatarPart eyebrow { get; set; }
    }
    /// <summary>
    /// The part selection for avatar armor.
    /// </summary>
    public class UserAvatarClothes
    {
        /// <summary>
        /// The part ID of the clothes.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// The shirt object attached on the avatar's body.
        /// </summary>
        public UserAvatarPart shirt { get; set; }
        /// <summary>
        /// The pants object attached on the avatar's body.
        /// </summary>
        public UserAvatarPart pants { get; set; }
        /// <summary>
        /// The sleeve object attached on the avatar's body.
        /// </summary>
        public UserAvatarPart sleeve { get; set; }
        /// <summary>
        /// The shoe object attached on the avatar's body.
        /// </summary>
        public UserAvatarPart shoe { get; set; }
        /// <summary>
        /// The front armor object attached on the avatar's body.
        /// This is used for backpack.
        /// </summary>
        public UserAvatarPart front { get; set; }
        /// <summary>
        /// The back armor object attached on the avatar's body.
        /// This is used for jetpack/backpack.
        /// </summary>
        public UserAvatarPart back { get; set; }
    }
}
