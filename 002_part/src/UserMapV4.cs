/*
 * These are nested data classes shaped like server responses for the user map: user profile, grade
 * planets, subscriptions and all-game percentiles. Each top-level response derives from
 * WWWProcessor.ServerResponse and adds a username plus its payload, with the remaining classes
 * nested beneath them. Member names are snake_case, and renaming one changes the name any
 * name-based serializer would look for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Declares no members of its own and only serves as the enclosing scope for the response types.
/// </summary>
public class UserMapV4 : MonoBehaviour {

    #region UserMap_UserProfile
    public class UserMapResponse_UserProfile : WWWProcessor.ServerResponse {
        public string username {get; set;}
        public UserMapResponse_UserProfile_Profile profile { get; set; }
    }
    public class UserMapResponse_UserProfile_Profile {
        public string first_name { get; set; }
        public string initial { get; set; }
        public string grade { get; set; }
        public string age { get; set; }
        public string user_role { get; set; }
        public int total_best_stars { get; set; }
        public int total_best_score { get; set; }
        public string total_play_time { get; set; }
        public string last_login { get; set; }
        /// <summary>
        /// coin is an int here, while UserMap.UserProfile.coin is a string, so values cannot be
        /// copied across without conversion.
        /// </summary>
        public int coin { get; set; }

        /// <summary>
        /// Unlike the members around them, avatar and daily_missions are public fields rather than
        /// properties. This matters to any serializer or reflection code set to read only one kind.
        /// </summary>
        public UserMapResponse_UserProfile_Profile_Avatar avatar;
        public UserMapResponse_UserProfile_Profile_DailyMissions[] daily_missions;
        public bool has_crown { get; set; }
    }
    public class UserMapResponse_UserProfile_Profile_Avatar {
        /// <summary>
        /// id is an int and the path member is named file, whereas UserMap.UserAvatarInfo uses a
        /// string id and filename.
        /// </summary>
        public int id { get; set; }
        public string name { get; set; }
        public string file { get; set; }
    }
    public class UserMapResponse_UserProfile_Profile_DailyMissions {
        public int planet_id { get; set; }
        public string game_name { get; set; }
        public int coins { get; set; }
        public int energy { get; set; }
        public int number_of_stars_obtained { get; set; }
        public int is_completed { get; set; }
    }
    #endregion

    #region UserMap_GradePlanets
    public class UserMapResponse_GradePlanets : WWWProcessor.ServerResponse {
        public string username {get; set;}
        /// <summary>
        /// The planet list sits one level deeper, at system_planet.system_planet, next to the grade
        /// it belongs to.
        /// </summary>
        public UserMapResponse_GradePlanets_SystemPlanet system_planet { get; set; }
    }
    public class UserMapResponse_GradePlanets_SystemPlanet {
        public string grade { get; set; }
        public List<UserMapResponse_GradePlanets_SystemPlanet_Info> system_planet { get; set; }
    }
    public class UserMapResponse_GradePlanets_SystemPlanet_Info {
        public string system_id { get; set; }
        public string name { get; set; } 
        public List<UserMapResponse_GradePlanets_SystemPlanet_Info_Subsystem> subsystem { get; set; }
    }
    public class UserMapResponse_GradePlanets_SystemPlanet_Info_Subsystem {
        public string subsystem_id { get; set; }
        public string subsystem_name { get; set; }
        public List<UserMapResponse_GradePlanets_SystemPlanet_Info_Subsystem_Planet> planet { get; set; }
    }
    public class UserMapResponse_GradePlanets_SystemPlanet_Info_Subsystem_Planet {
        public string planet_id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        /// <summary>
        /// star holds a count as text, so any numeric comparison or sum must parse it first.
        /// </summary>
        public string star { get; set; }
        public int enable { get; set; }
        public int playable { get; set; }
        public int is_premium_game { get; set; }
        public SystemPlanetResultProgress result_progress { get; set; }
    }
    /// <summary>
    /// This is nested in UserMapV4 and is a separate type from UserMap.SystemPlanetResultProgress,
    /// despite having the same fields; instances of one cannot be assigned to the other.
    /// </summary>
    public class SystemPlanetResultProgress {
        public int best_stars { get; set; }
        public int best_score { get; set; }
    }
    #endregion

    #region UserMap_UserSubscription
    public class UserMapResponse_UserSubscription : WWWProcessor.ServerResponse {
        public string username {get;set;}
        /// <summary>
        /// subscriptions is a public array field, not a property, and has the same three members as
        /// UserMap.UserSubscription.
        /// </summary>
        public UserMapResponse_UserSubscription_Subscription[] subscriptions;
    }
    public class UserMapResponse_UserSubscription_Subscription {
        public string product_id { get; set; }
        public string unlocked_grade { get; set; }
        public int remaining_transfers { get; set; }
    }
    #endregion

    #region UserMap_AllGamePercentile
    public class UserMapResponse_AllGamePercentile : WWWProcessor.ServerResponse{
        public string username {get;set;}
        /// <summary>
        /// Uses the same PercentileCalculator.PercentileInfo element type as
        /// UserMap.MainSystemDataAPI, so these arrays can be shared directly.
        /// </summary>
        public PercentileCalculator.PercentileInfo[] percentile_for_all_games {get;set;}
    }
    #endregion
}
