using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user map as the second system menu reads it: the player's profile, and the topics
/// (subsystems) and planets of each system. It is taken from the user map the game last got from
/// game/user-map (UserMap.currentUserMapResponse) when the object wakes, so other scripts can
/// read it from their Start.
/// </summary>
public class UserMapAPI_SM2 : MonoBehaviour
{
    public string FirstName = string.Empty;
    public string NickName1 = string.Empty;
    public string NickName2 = string.Empty;
    public string Grade = string.Empty;
    public string TotalStars = string.Empty;
    public string AvatarID = string.Empty;
    /// <summary>
    /// The profile's paid value, as the rest of the game reads the user type.
    /// </summary>
    public int UserType;

    void Awake()
    {
        if (UserMap.currentUserMapResponse == null || UserMap.currentUserMapResponse.data == null || UserMap.currentUserMapResponse.data.profile == null)
        {
            Debug.Log("UserMapAPI_SM2: no user map loaded.");
            return;
        }

        UserMap.UserProfile profile = UserMap.currentUserMapResponse.data.profile;
        FirstName = profile.first_name;
        NickName1 = profile.nick_name1;
        NickName2 = profile.nick_name2;
        Grade = profile.grade;
        TotalStars = profile.total_best_stars.ToString();
        AvatarID = (profile.avatar != null) ? profile.avatar.id : string.Empty;
        UserType = profile.paid;
    }

    /// <summary>
    /// The name of a topic of a system; empty if the user map has no such topic.
    /// </summary>
    public string SubSystemName(string systemID, string subSystemID)
    {
        UserMap.SubSystems subSystem = FindSubSystem(systemID, subSystemID);
        return (subSystem != null) ? subSystem.subsystem_name : string.Empty;
    }

    public int NumOfPlanets(string systemID, string subSystemID)
    {
        UserMap.SubSystems subSystem = FindSubSystem(systemID, subSystemID);
        return (subSystem != null && subSystem.planet != null) ? subSystem.planet.Count : 0;
    }

    /// <summary>
    /// Four entries per planet of the topic, in order: name, description, planet ID, stars.
    /// </summary>
    public List<string> PlanetInfo(string systemID, string subSystemID)
    {
        List<string> planetInfo = new List<string>();
        UserMap.SubSystems subSystem = FindSubSystem(systemID, subSystemID);
        if (subSystem != null && subSystem.planet != null)
        {
            foreach (UserMap.SystemPlanets planet in subSystem.planet)
            {
                planetInfo.Add(planet.name);
                planetInfo.Add(planet.description);
                planetInfo.Add(planet.planet_id);
                planetInfo.Add(planet.star);
            }
        }
        return planetInfo;
    }

    private UserMap.SubSystems FindSubSystem(string systemID, string subSystemID)
    {
        if (UserMap.currentUserMapResponse == null || UserMap.currentUserMapResponse.data == null || UserMap.currentUserMapResponse.data.system_planet == null)
        {
            return null;
        }
        foreach (UserMap.SystemsData system in UserMap.currentUserMapResponse.data.system_planet)
        {
            if (system.system_id != systemID || system.subsystem == null)
            {
                continue;
            }
            foreach (UserMap.SubSystems subSystem in system.subsystem)
            {
                if (subSystem.subsystem_id == subSystemID)
                {
                    return subSystem;
                }
            }
        }
        return null;
    }
}
