/// <summary>
/// Plain property containers for a student's game profile, with the avatar and the login reward
/// nested as their own objects. The member names follow snake_case keys, and the empty
/// parameterless constructors let a serializer create each instance and then fill it through the
/// setters. Most values, coin and paid included, are strings, while the login reward's day, coins
/// and energy are integers.
/// </summary>
public class JsonResponse_StudentGameProfile
{
    public JsonResponse_StudentGameProfile()
    {

    }

    public string id { get; set; }
    public string profile_type { get; set; }
    public string user_id { get; set; }
    public string class_id { get; set; }
    public string school { get; set; }
    public string student_id { get; set; }
    public string username { get; set; }
    public string password { get; set; }
    public string first_name { get; set; }
    public string initial { get; set; }
    public string grade { get; set; }
    public string user_role { get; set; }
    public JsonResponse_StudentGameProfile_Avatar avatar { get; set; }
    public string coin { get; set; }
    public string paid { get; set; }
    public JsonResponse_StudentGameProfile_Login_Reward login_reward { get; set; }
}

public class JsonResponse_StudentGameProfile_Avatar
{
    public JsonResponse_StudentGameProfile_Avatar()
    {

    }
    public string id { get; set; }
    public string name { get; set; }
    public string filename { get; set; }
}

public class JsonResponse_StudentGameProfile_Login_Reward
{
    public JsonResponse_StudentGameProfile_Login_Reward()
    {

    }
    public int day { get; set; }
    public int coins { get; set; }
    public int energy { get; set; }

}
