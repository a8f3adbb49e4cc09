/*
 * Property-based classes for reading the lesson info response. The response extends
 * WWWProcessor.ServerResponse with a data payload holding a UserMap.UserProfile and a list of
 * grades, each named by a string. Each grade lists videos with an id, sprite URL, price, names and
 * purchase flag. The nested types are reached through AnimatedLessonSetting.
 */
using UnityEngine;

public class AnimatedLessonSetting
{
    public class AnimatedLessonResponse : WWWProcessor.ServerResponse  
    {
        public AnimatedLessonResponseData data { get; set; }
    }

    public class AnimatedLessonResponseData
    {
        public UserMap.UserProfile profile { get; set; }
        public GradeInfo[] gradeList { get; set; }
    }
    
    public class GradeInfo
    {
        public string grade { get; set; }
        public VideoInfo[] videoInfoList { get; set; }
    }

    public class VideoInfo
    {
        public string id { get; set; }
        public string spriteUrl { get; set; }
        public int price { get; set; }
        public string videoName { get; set; }
        public string sceneName { get; set; }
        public bool isPurchased { get; set; }
    }

    /// <summary>
    /// Request path kept as a constant so every caller shares one value.
    /// </summary>
    public const string GET_ANIMATED_LESSON_INFO = "animated_lesson/info";
}
