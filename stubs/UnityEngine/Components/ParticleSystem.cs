// Stand-in for Unity's ParticleSystem: playing and alive state over time, and the start colour;
// no particles are simulated or drawn. A system plays on enable, for duration seconds, and its
// particles live startLifetime seconds more (not looping, unless set in the view).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 1f;
		[SerializeField] float m_StartLifetime = 1f;
		[SerializeField] bool m_Looping;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] Color m_StartColor = Color.white;
		bool playing;
		float playStart, stopTime = float.NegativeInfinity;

		public MainModule main { get { return new MainModule(this); } }

		public bool isPlaying { get { return playing && (m_Looping || Time.time < playStart + m_Duration); } }

		public bool IsAlive()
		{
			if (isPlaying) return true;
			float end = playing ? playStart + m_Duration : stopTime;
			return Time.time < end + m_StartLifetime;
		}

		public void Play()
		{
			if (isPlaying) return;
			playing = true;
			playStart = Time.time;
		}

		public void Stop()
		{
			if (!playing) return;
			stopTime = isPlaying ? Time.time : playStart + m_Duration;
			playing = false;
		}

		public void Clear()
		{
			if (!playing) stopTime = float.NegativeInfinity;
		}

		void OnEnable()
		{
			if (m_PlayOnAwake) Play();
		}

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public MinMaxGradient startColor
			{
				get { return system.m_StartColor; }
				set { system.m_StartColor = value.color; }
			}
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }

			public Color color { get; set; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
