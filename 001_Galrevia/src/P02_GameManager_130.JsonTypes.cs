/*
 * Typed JSON shapes for this game: each type hides its base member with new, so the deserializer
 * fills a list of questions that each carry up to six answer option strings.
 */
using System.Collections.Generic;

public partial class P02_GameManager_130
{
	public class JsonResponse_P130 : GameManager_ZapZapMath.JsonResponse
	{
		public new ResponseData_P130 data { get; set; }
	}

	public class ResponseData_P130 : GameManager_ZapZapMath.ResponseData
	{
		public new List<ResponseQuestion_P130> questions { get; set; }
	}

	public class ResponseQuestion_P130 : GameManager_ZapZapMath.ResponseQuestion
	{
		public string answer_option_1;
		public string answer_option_2;
		public string answer_option_3;
		public string answer_option_4;
		public string answer_option_5;
		public string answer_option_6;
	}
}
