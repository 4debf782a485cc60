// Stand-in for Unity's built-in components Camera, Renderer, SpriteRenderer, Collider, BoxCollider, AudioSource, ParticleSystem, ParticleSystemRenderer, Collision2D and UnityEngine.UI's Text and RawImage (Unity engine, not available here): they hold their state; nothing is drawn, heard or simulated here.
using System;

namespace UnityEngine
{
	// An orthographic camera over the whole screen: the points it maps are computed for real.
	public class Camera : Behaviour
	{
		float m_Depth;
		float m_OrthographicSize = 5f;

		public float depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.SceneObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.go.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		float HalfWidth
		{
			get { return m_OrthographicSize * Screen.width / Screen.height; }
		}

		// Screen pixels (z: distance in front of the camera) to world space.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// This stub always maps orthographically with size 5; Unity uses the camera's own
			// projection.
			Vector3 local = new Vector3(
				(position.x / Screen.width * 2f - 1f) * HalfWidth,
				(position.y / Screen.height * 2f - 1f) * m_OrthographicSize,
				position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(
				(local.x / HalfWidth + 1f) * 0.5f * Screen.width,
				(local.y / m_OrthographicSize + 1f) * 0.5f * Screen.height,
				local.z);
		}
	}

	public class Renderer : Component
	{
		int m_SortingOrder;

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		Sprite m_Sprite;
		Color m_Color = Color.white;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	public abstract class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public sealed class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		// The box in world space (axis-aligned).
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(m_Size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(m_Center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	// No physics here: nothing collides, so none is ever made.
	public class Collision2D
	{
		Collision2D()
		{
		}

		public GameObject gameObject { get; private set; }
	}

	// No sound here: plays as state only.
	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		bool m_Loop;
		float m_Time;
		bool m_Playing;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		/// <summary>
		/// Never advances while playing in this stub; in Unity it follows playback.
		/// </summary>
		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}
	}

	// No particle simulation here: there is nothing to start or stop.
	public sealed class ParticleSystem : Component
	{
		/// <summary>
		/// Play and Stop do nothing in this stub; Unity starts and stops emitting particles.
		/// </summary>
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}

	public class RawImage : MonoBehaviour
	{
	}
}
