using UnityEngine;

namespace Anima2D
{	
	public class Control : MonoBehaviour
	{
		//
		//NOTE: Control uses Bone2D given a tranform instead of a direct reference
		// this is a workaround due to Unity's serialization system not supporting
		// two ways components references.
		//
		[SerializeField]
		Transform m_BoneTransform = null;
		
		// Cache bone reference to avoid performance hit on GetComponent
		Bone2D m_CachedBone = null;


		/// <summary>
		/// The bone colour is made fully opaque. It reads the cache directly, so it stays white
		/// until bone has been read at least once.
		/// </summary>
		public Color color
		{
			get{
				if(m_CachedBone)
				{
					Color color = m_CachedBone.color;
					color.a = 1.0f;
					return color;
				}

				return Color.white;
			}
		}

		public Bone2D bone
		{
			get
			{
				// Drops the cached bone once the serialized transform no longer matches it, so the
				// next line fetches it again.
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

		// Use this for initialization
		void Start ()
		{

		}

		/// <summary>
		/// Copies the bone's world position and rotation every frame, after Update has run.
		/// </summary>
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
