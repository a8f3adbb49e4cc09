/*
 * Keeps this object's world position and rotation matched to a bone every late update. The bone
 * component is looked up lazily from a serialized transform and cached, and the colour is the
 * bone's colour at full opacity, or white when no bone is found.
 */
using UnityEngine;

namespace Anima2D
{
	public class Control : MonoBehaviour 
	{
		[SerializeField]
		private Transform m_BoneTransform;
        private Bone2D m_CachedBone;
        public Color color
        {
            get
            {
                if (m_CachedBone)
                {
                    Color tempColor = m_CachedBone.color;
                    tempColor.a = 1;
                    return tempColor;
                }
                else
                    return Color.white;
            }
                
        }

		public Bone2D bone
		{
			get
			{
				// Drops the cache when the serialized transform now points elsewhere, so the next
				// lookup fetches the new bone.
				if(m_CachedBone && m_BoneTransform != m_CachedBone.transform)
				{
					m_CachedBone = null;
				}

				if(!m_CachedBone && m_BoneTransform)
				{
					m_CachedBone = m_BoneTransform.GetComponent<Bone2D>();
				}

				return m_CachedBone;
			}
			set
			{	
				m_BoneTransform = value.transform;
			}
		}

		void Start () 
		{
		
		}
		
		void LateUpdate () 
		{
			if(bone)
			{
				transform.position = bone.transform.position;
				transform.rotation = bone.transform.rotation;
			}
		}
	}
}
