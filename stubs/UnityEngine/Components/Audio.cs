// Stand-in for Unity's AudioSource and AudioListener: what would play is kept as state; a source is
// playing for its clip's length (scaled by pitch; unscaled time) after Play, or until Stop if looping.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_Mute;
		[SerializeField] bool m_PlayOnAwake = true;
		bool playing;
		float playStart;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

		public bool isPlaying
		{
			get
			{
				if (!playing || m_Clip == null) return false;
				if (m_Loop) return true;
				float rate = Mathf.Abs(m_Pitch);
				return rate > 0f && Time.unscaledTime < playStart + m_Clip.length / rate;
			}
		}

		public void Play()
		{
			playing = true;
			playStart = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
		}

		void OnEnable()
		{
			if (m_PlayOnAwake && m_Clip != null) Play();
		}

		void OnDisable()
		{
			playing = false;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static float listenerVolume = 1f;

		static AudioListener()
		{
			Player.Resetting += () => listenerVolume = 1f;
		}

		public static float volume { get { return listenerVolume; } set { listenerVolume = Mathf.Clamp01(value); } }
	}
}
