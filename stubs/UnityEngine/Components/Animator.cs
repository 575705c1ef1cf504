// Stand-in for Unity's Animator, AnimatorStateInfo, AnimatorClipInfo and StateMachineBehaviour: the
// parameters and the current state as the game sets them. The state's clip length (0 until the
// animator data is added) is looked up in StateLength, the one seam for controller data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();
		string state = "";
		float stateStart;

		public float speed { get; set; } = 1f;
		public bool isInitialized { get { return true; } }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			state = stateName ?? "";
			stateStart = Time.time - normalizedTime * StateLength(state);
		}

		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = StateLength(state);
			float elapsed = (Time.time - stateStart) * speed;
			return new AnimatorStateInfo(state, length, length > 0f ? elapsed / length : 1f);
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			return state.Length == 0 ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo() };
		}

		/// <summary>Unity's name hash (CRC-32 of the name).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (char ch in name)
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		float StateLength(string stateName)
		{
			return 0f;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name, float length, float normalizedTime)
		{
			this.name = name;
			this.length = length;
			this.normalizedTime = normalizedTime;
		}

		public float length { get; }
		public float normalizedTime { get; }
		public bool IsName(string stateName) { return name == stateName; }
	}

	public struct AnimatorClipInfo
	{
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
