// Stand-in for Unity's art and sound asset types (Sprite, AudioClip, Material, AnimationClip): objects
// holding a name and the few values the game reads; nothing is drawn or played.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}

	public sealed class Material : Object
	{
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Seconds; 1 unless the asset file says otherwise.</summary>
		public float length { get; internal set; } = 1f;
	}

	public sealed class AnimationClip : Object
	{
		/// <summary>Seconds; 1 unless the asset file says otherwise.</summary>
		public float length { get; internal set; } = 1f;
	}
}
