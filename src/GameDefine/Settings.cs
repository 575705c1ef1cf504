/*
 * Static audio settings: shared volume and the effect pool size AudioManager creates.
 */
using UnityEngine;

namespace GameDefine
{
	public static class Settings
	{
		public static float AudioVolume = 1;
		public static int MaxEffectAudioSource = 20;
	}
}
