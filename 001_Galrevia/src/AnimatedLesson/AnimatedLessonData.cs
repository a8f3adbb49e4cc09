/*
 * Serializable data classes describing a lesson response: a status and message, plus a payload
 * with a user profile and a list of grades. The profile carries an avatar, subscriptions and daily
 * missions, and each grade lists video entries with a price and a purchase flag.
 * AnimatedLessonJson keeps one such response as an inspector-editable field. When its on-screen
 * button is pressed, it serializes the whole object graph with Newtonsoft.Json and logs the
 * string. Newtonsoft names keys after fields by default, so the snake_case field names here are
 * the exact keys in that output.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnimatedLesson
{
    [System.Serializable]
    public class DailyMission
    {
        public int planet_id;
        public string game_name;
        public int coins;
        public int energy;
        public int is_completed;
    }

    [System.Serializable]
    public class UserAvatarInfo
    {
        public string id;
        public string name;
        public string filename;
    }

    [System.Serializable]
    public class UserSubscription
    {
        public string product_id;
        public string unlocked_grade;
        public int remaining_transfers;
    }

    [System.Serializable]
    public class UserProfile
    {
        public string first_name;
        public string last_name;
        public string initial;
        public string grade;
        public int stars;
        public int total_best_stars;
        public int total_best_score;
        public string total_play_time;
        public string username;
        public string nick_name1;
        public string nick_name2;
        public string coin;
        public int paid;
        public int signed_up;
        public string user_role;
        public string user_id;
        public UserAvatarInfo avatar;
        public List<UserSubscription> subscriptions;
        public List<DailyMission> daily_missions;
    }


    [System.Serializable]
    public class AnimatedLessonResponse
    {
        public string status;
        public string message;
        public AnimatedLessonResponseData data;
    }

    [System.Serializable]
    public class AnimatedLessonResponseData
    {
        public UserProfile profile;
        public GradeInfo[] gradeList;

    }
    [System.Serializable]
    public class GradeInfo
    {
        public string grade;
        public VideoInfo[] videoInfoList;
    }
    [System.Serializable]
    public class VideoInfo
    {
        public string id;
        public string spriteUrl;
        public int price;
        public string videoName;
        public string sceneName;
        public bool isPurchased;
    }

    public class AnimatedLessonJson : MonoBehaviour
    {
        /// <summary>
        /// Public, so Unity serializes it and the whole nested response can be filled in through
        /// the inspector before it is turned into JSON.
        /// </summary>
        public AnimatedLessonResponse AnimatedLessonResponse;

        private void OnGUI()
        {
            // GUI.Button draws a 100 by 100 button at the top-left corner and returns true only
            // for the event in which it is clicked, so one click logs one string.
            if (GUI.Button(new Rect(0, 0, 100, 100), "Create JSON"))
            {
                // Null members, such as an unset avatar or list reference, are written as JSON
                // null rather than left out.
                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(AnimatedLessonResponse);

                Debug.Log(jsonString);
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
