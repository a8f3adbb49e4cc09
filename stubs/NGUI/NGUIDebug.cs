// Stand-in for NGUI's NGUIDebug (global namespace, plug-in not shipped): on-screen debug lines; here kept in a list and written to the log.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
	static List<string> mLines = new List<string>();

	public static List<string> lines { get { return mLines; } }

	public static void Log(params object[] objs)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < objs.Length; ++i)
		{
			if (i != 0) sb.Append(", ");
			sb.Append(objs[i] != null ? objs[i].ToString() : "null");
		}
		string text = sb.ToString();
		mLines.Add(text);
		Debug.Log(text);
	}

	public static void Clear() { mLines.Clear(); }
}
