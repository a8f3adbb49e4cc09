// Stand-in for TEXDraw's TEXDrawNGUI widget (not rebuilt): an NGUI widget that keeps its TeX text and font index; it typesets nothing.
using UnityEngine;

public class TEXDrawNGUI : UIWidget
{
	[SerializeField]
	private string m_Text = string.Empty;

	[SerializeField]
	private int m_FontIndex = -1;

	public string text
	{
		get { return m_Text; }
		set { m_Text = value; }
	}

	public int fontIndex
	{
		get { return m_FontIndex; }
		set { m_FontIndex = value; }
	}
}
