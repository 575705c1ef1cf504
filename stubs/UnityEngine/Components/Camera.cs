// Stand-in for Unity's Camera: an orthographic camera looking along +z whose view is
// 2 * orthographicSize world units high and fills Screen.width x Screen.height pixels; nothing is drawn.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f;

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		static Camera tagged;

		/// <summary>The first active camera tagged MainCamera, else the first active camera; the tagged one is kept
		/// while it stays so, as Unity caches it.</summary>
		public static Camera main
		{
			get
			{
				if (tagged != null && tagged.isActiveAndEnabled && tagged.tag == "MainCamera") return tagged;
				Camera first = null;
				foreach (var c in FindObjectsOfType<Camera>())
				{
					if (!c.isActiveAndEnabled) continue;
					if (c.tag == "MainCamera") return tagged = c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float PixelsPerUnit { get { return Screen.height / (2f * m_OrthographicSize); } }

		/// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
				c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z + position.z);
		}

		/// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - c.x) * PixelsPerUnit,
				Screen.height / 2f + (position.y - c.y) * PixelsPerUnit, position.z - c.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}
}
