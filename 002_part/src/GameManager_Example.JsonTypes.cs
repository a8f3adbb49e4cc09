/*
 * Typed JSON shapes for this game: the response holds data, data holds the question list, and each
 * question adds a start label, a line length and a ruler sprite type.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameManager_Example {
	
	public class JsonResponse_Example : JsonResponse
	{
		public ResponseData_Example data { get; set; }
	}

	// Derived from 'ResponseData'
	public class ResponseData_Example : ResponseData
	{
		public List<ResponseQuestion_Example> questions { get; set; }
	}

	// Derived from 'ResponseQuestion'
	public class ResponseQuestion_Example : ResponseQuestion {
		public string option_from { get; set; }
		public float option_until_total { get; set; }
		public string ruler_type { get; set; }
	}
		
}
