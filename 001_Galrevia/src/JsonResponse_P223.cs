/*
 * Shapes the JSON response: a flat questions list for normal play and all_questions grouped by
 * difficulty for adaptive play.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public partial class GameManager_P223_AL
{

    public class JsonResponse_P223 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P223 data { get; set; }
    }

    public class ResponseData_P223 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P223> questions { get; set; }

        public List<ResponseData_P223_Question> all_questions { get; set; }
    }

    public class ResponseData_P223_Question
    {
        /// <summary>
        /// Holds an integer as text, which GetQuestions and DeserializeObjectFromJson depend on.
        /// </summary>
        public string difficulty { get; set; }

        public List<ResponseQuestion_P223> questions { get; set; }
    }

    public class ResponseQuestion_P223 : GameManager_ZapZapMath.ResponseQuestion
    {
       
    }
}
