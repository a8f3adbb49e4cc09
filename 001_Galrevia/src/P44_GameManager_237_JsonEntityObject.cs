/*
 * Plain property classes that Newtonsoft.Json maps to and from the server's JSON by property name.
 * The question reply is read into JsonResponseP237 and the classes it holds. JsonResultP237, with
 * its answers and badges, is written out when the round ends.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

public partial class P44_GameManager_237 : MonoBehaviour
{
		#region Question start

		//Json Class => p4_4_Response_data
		public class ResponseDataP237
		{				
				public ResponsePlanetP237 planet{ get; set; }
				public ResponseStatusP237 status{ get; set; }

				public ResponseCoinReward coin_rewards { get; set; }

				/// <summary>
				/// Only the score of entry 0 is shown, as the world score.
				/// </summary>
				public List<PlanetTopScoreP237> planet_top_score{ get; set; }
				/// <summary>
				/// Entries 1 to 5 supply the questions, and entry 0 supplies the level used for
				/// every question.
				/// </summary>
				public List<ResponseQuestionsP237> questions{ get; set; }
		}
		//Json Class => top_score
		public class PlanetTopScoreP237
		{
				public string nickname1 { get; set; }
				public string nickname2 { get; set; }
				public string avatar { get; set; }
				public int score { get; set; }   
		}

		//Json Class => p4_4_Response_data->planet->questions
		public class ResponseQuestionsP237
		{
				public int id { get; set; }
				/// <summary>
				/// The question and each of the three options hold two sides joined by '=', such as
				/// 1m=100cm.
				/// </summary>
				public string question { get; set; }
				public string answer_option_1 { get; set; }
				public string answer_option_2 { get; set; }
				public string answer_option_3 { get; set; }
				/// <summary>
				/// Level 1 to 5, compared as text to choose a layout.
				/// </summary>
				public int difficulty { get; set; }
		}

		//Json Class => p4_4_Response_data->planet
		public class ResponsePlanetP237
		{
				public int id { get; set; }
				public string name { get; set; }
				public string description { get; set; }
				public int question_count { get; set; }
				public BadgeGetP237 badges { get; set; }
		}

		//Json Class => p4_4_Response_data->planet->subjects
		public class SubjectP237
		{
				public string subject_code { get; set; }
				public string name { get; set; }
				public string description { get; set; }
		}

		//Json Class => p4_4_Response_data->planet->subject
		public class ResponseSubjectsP237
		{
				public string id { get; set; }
				public string code { get; set; }
		}

		//Json Class => p4_4_Response_data->status
		public class ResponseStatusP237
		{
				public int star { get; set; }
				/// <summary>
				/// Stored for the planet in GameSetting, then used for scoring and the report.
				/// </summary>
				public int difficulty { get; set; }
				public int top_score { get; set; }
		}

		//Json Class => p4_4_Response_data->planet->badge
		public class BadgeGetP237
		{
				public string speed { get; set; }
				public string accuracy { get; set; }
				public string score_mul_base { get; set; }
				public string score_mul_accuracy { get; set; }
				public string score_mul_speed { get; set; }
		}

		//Json Class => p4_4_Response
		public class JsonResponseP237
		{
				public string status { get; set; }
				public ResponseDataP237 data { get; set; }
		}

		#endregion

		#region RESULT


		public class JsonResultP237
		{
				public int score { get; set; }
				public string status { get; set; }
				public string difficulty { get; set; }
				public BadgesP237 badges { get; set; }
				public List<AnswerP237> answers { get; set; }
		}


		public class AnswerP237
		{
				public int question_id { get; set; }
				/// <summary>
				/// Both picks joined with a comma and a space.
				/// </summary>
				public string answer { get; set; }
				/// <summary>
				/// 1 when both blanked cells were right, otherwise 0.
				/// </summary>
				public int correct { get; set; }
		}

		public class BadgesP237
		{
				public string speed { get; set; }
				public string accuracy { get; set; }
		}

		#endregion
}
