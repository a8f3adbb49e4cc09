/// <summary>
/// Question sets bundled with the app, for when the server cannot be reached.
/// </summary>
public static class LocalData
{
    /// <summary>
    /// The multiplayer race's offline set (JsonResponsePMulti01): one player entry at level 1 with
    /// no experience, five questions at each difficulty 1 to 3 (adding and taking away within 10,
    /// two-digit adding and taking away, times tables and sharing), no opponents.
    /// </summary>
    public const string PM01 = @"{""status"":""success"",""data"":{""planet"":{""id"":""PM01"",""name"":""Multiplayer Race"",""description"":""Offline questions"",""parameters"":"""",""question_count"":""15"",""badges"":{""speed"":""0"",""accuracy"":""0"",""score_mul_base"":""0"",""score_mul_accuracy"":""0"",""score_mul_speed"":""0""}},
    ""status"":{""star"":""0"",""difficulty"":""1"",""top_score"":""0""},
    ""planet_top_score"":[],
    ""questions"":{""player"":[{""level"":""1"",""exp"":""0"",""top_score"":""0"",""question"":[
        {""id"":""9001"",""question"":""3 + 4"",""question_option1"":""9"",""question_option2"":""6"",""question_option3"":""7"",""question_option4"":""8"",""answer"":""7"",""difficulty"":""1"",""subject"":[]},
        {""id"":""9002"",""question"":""8 - 5"",""question_option1"":""2"",""question_option2"":""4"",""question_option3"":""5"",""question_option4"":""3"",""answer"":""3"",""difficulty"":""1"",""subject"":[]},
        {""id"":""9003"",""question"":""6 + 2"",""question_option1"":""7"",""question_option2"":""8"",""question_option3"":""10"",""question_option4"":""9"",""answer"":""8"",""difficulty"":""1"",""subject"":[]},
        {""id"":""9004"",""question"":""9 - 3"",""question_option1"":""8"",""question_option2"":""7"",""question_option3"":""6"",""question_option4"":""5"",""answer"":""6"",""difficulty"":""1"",""subject"":[]},
        {""id"":""9005"",""question"":""5 + 5"",""question_option1"":""11"",""question_option2"":""10"",""question_option3"":""9"",""question_option4"":""12"",""answer"":""10"",""difficulty"":""1"",""subject"":[]},
        {""id"":""9006"",""question"":""14 + 23"",""question_option1"":""38"",""question_option2"":""39"",""question_option3"":""37"",""question_option4"":""36"",""answer"":""37"",""difficulty"":""2"",""subject"":[]},
        {""id"":""9007"",""question"":""45 - 18"",""question_option1"":""26"",""question_option2"":""29"",""question_option3"":""28"",""question_option4"":""27"",""answer"":""27"",""difficulty"":""2"",""subject"":[]},
        {""id"":""9008"",""question"":""36 + 27"",""question_option1"":""65"",""question_option2"":""63"",""question_option3"":""64"",""question_option4"":""62"",""answer"":""63"",""difficulty"":""2"",""subject"":[]},
        {""id"":""9009"",""question"":""72 - 39"",""question_option1"":""32"",""question_option2"":""34"",""question_option3"":""33"",""question_option4"":""35"",""answer"":""33"",""difficulty"":""2"",""subject"":[]},
        {""id"":""9010"",""question"":""58 + 16"",""question_option1"":""73"",""question_option2"":""76"",""question_option3"":""75"",""question_option4"":""74"",""answer"":""74"",""difficulty"":""2"",""subject"":[]},
        {""id"":""9011"",""question"":""6 × 7"",""question_option1"":""44"",""question_option2"":""42"",""question_option3"":""41"",""question_option4"":""43"",""answer"":""42"",""difficulty"":""3"",""subject"":[]},
        {""id"":""9012"",""question"":""8 × 9"",""question_option1"":""74"",""question_option2"":""71"",""question_option3"":""73"",""question_option4"":""72"",""answer"":""72"",""difficulty"":""3"",""subject"":[]},
        {""id"":""9013"",""question"":""56 ÷ 7"",""question_option1"":""10"",""question_option2"":""9"",""question_option3"":""8"",""question_option4"":""7"",""answer"":""8"",""difficulty"":""3"",""subject"":[]},
        {""id"":""9014"",""question"":""12 × 4"",""question_option1"":""47"",""question_option2"":""50"",""question_option3"":""48"",""question_option4"":""49"",""answer"":""48"",""difficulty"":""3"",""subject"":[]},
        {""id"":""9015"",""question"":""81 ÷ 9"",""question_option1"":""8"",""question_option2"":""11"",""question_option3"":""10"",""question_option4"":""9"",""answer"":""9"",""difficulty"":""3"",""subject"":[]}
    ]}],""opponent"":[]}}}";
}
