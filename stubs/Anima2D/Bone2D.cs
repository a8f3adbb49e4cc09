// Stand-in for Anima2D's Anima2D.Bone2D component (not rebuilt; the project holds only Anima2D's Control): a bone that keeps the colour set on it; its position and rotation are its transform's.
using UnityEngine;

namespace Anima2D
{
	public class Bone2D : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
