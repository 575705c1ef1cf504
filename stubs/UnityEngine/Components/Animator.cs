// Stand-in for Unity's Animator, RuntimeAnimatorController, AnimatorStateInfo, AnimatorClipInfo and
// StateMachineBehaviour: a state machine read from the view's controller data (states with clip length, next
// state, animation events and animated fields; transitions on triggers, bools, ints and floats), advanced once
// a frame. Format: notes/animator-format.md. With no data, a state is only its name (length 0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Controller data: a shared asset ("controller": "res:Animators/X"), else the keys given on the Animator.
		[SerializeField] RuntimeAnimatorController controller;
		[SerializeField] string defaultState;
		[SerializeField] List<AnimatorStateData> states = new List<AnimatorStateData>();
		[SerializeField] List<AnimatorTransitionData> transitions = new List<AnimatorTransitionData>();

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<string, StateMachineBehaviour[]> behaviours = new Dictionary<string, StateMachineBehaviour[]>();
		readonly Dictionary<AnimatorStateData, List<KeyValuePair<float, object>>> timelines = new Dictionary<AnimatorStateData, List<KeyValuePair<float, object>>>();
		[NonSerialized] string state = "";
		[NonSerialized] AnimatorStateData current;
		[NonSerialized] float time;          // seconds into the current round of the state
		[NonSerialized] int rounds;          // completed rounds of a looping state
		[NonSerialized] int cursor;          // next timeline key of the current round
		[NonSerialized] int epoch;           // changes whenever the state is left or the animator reset
		[NonSerialized] string pendingState;
		[NonSerialized] float pendingTime;

		const float Epsilon = 1e-4f;         // frame times summed in floats reach a key time exactly

		static Animator()
		{
			Player.EarlyUpdate += UpdateAll;
		}

		[field: NonSerialized]
		public float speed { get; set; } = 1f;

		public bool isInitialized { get { return owner != null && enabledState; } }

		string DefaultState { get { return controller != null ? controller.defaultState : defaultState; } }
		List<AnimatorStateData> States { get { return controller != null ? controller.states : states; } }
		List<AnimatorTransitionData> Transitions { get { return controller != null ? controller.transitions : transitions; } }

		/// <summary>Jumps to the state at the next update (as Unity's), at a normalized time of it.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			pendingState = stateName ?? "";
			pendingTime = normalizedTime;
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
			return Info();
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (state.Length == 0) return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state, length = Info().length } } };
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

		AnimatorStateInfo Info()
		{
			float length = current != null ? current.length : 0f;
			return new AnimatorStateInfo(state, length, length > 0f ? rounds + time / length : 1f);
		}

		// Activation (or enabling) starts at the default state; deactivation forgets state and parameters.
		void OnEnable()
		{
			epoch++;
			pendingState = null;
			Enter(DefaultState ?? "", 0f);
		}

		void OnDisable()
		{
			epoch++;
			bools.Clear();
			ints.Clear();
			floats.Clear();
			triggers.Clear();
			pendingState = null;
			state = "";
			current = null;
		}

		static void UpdateAll()
		{
			foreach (Animator a in Engine.FindObjects<Animator>())
				if (a.enabledState) a.Tick(Time.deltaTime * a.speed);
		}

		// One update: a Play, else the first transition whose conditions hold, then the time advances.
		void Tick(float delta)
		{
			if (pendingState != null)
			{
				string name = pendingState;
				pendingState = null;
				AnimatorStateData data = Find(name);
				if (!Enter(name, data != null ? pendingTime * data.length : 0f)) return;
			}
			else if (!TakeTransition()) return;
			Advance(delta);
		}

		// False when a state behaviour deactivated the animator on the way.
		bool TakeTransition()
		{
			foreach (AnimatorTransitionData t in Transitions)
			{
				bool any = string.IsNullOrEmpty(t.from) || t.from == "Any";
				if (!any && t.from != state) continue;
				bool byTrigger = !string.IsNullOrEmpty(t.trigger);
				if (any && t.to == state && !byTrigger) continue;
				if (byTrigger && !triggers.Contains(t.trigger)) continue;
				if (!string.IsNullOrEmpty(t.@bool) && GetBool(t.@bool) != t.value) continue;
				if (!string.IsNullOrEmpty(t.@int) && !t.Holds(GetInteger(t.@int))) continue;
				if (!string.IsNullOrEmpty(t.@float) && !t.Holds(GetFloat(t.@float))) continue;
				if (byTrigger) triggers.Remove(t.trigger);
				return Enter(t.to ?? "", 0f);
			}
			return true;
		}

		void Advance(float delta)
		{
			int e = epoch;
			time += delta;
			if (!Fire(e)) return;
			for (int guard = 0; current != null && guard < 32; guard++)
			{
				float length = current.length;
				if (current.loop && length > Epsilon)
				{
					while (time >= length - Epsilon)
					{
						time = Math.Max(0f, time - length);
						rounds++;
						cursor = 0;
						if (!Fire(e)) return;
					}
					return;
				}
				if (time < length - Epsilon || string.IsNullOrEmpty(current.next)) return;
				if (!Enter(current.next, Math.Max(0f, time - length))) return;
				e = epoch;
				if (!Fire(e)) return;
			}
		}

		AnimatorStateData Find(string name)
		{
			return States.Find(s => s.name == name);
		}

		// Leaves the current state (OnStateExit) and enters another (OnStateEnter); stops if a behaviour
		// deactivated the animator (then false).
		bool Enter(string name, float at)
		{
			int e = ++epoch;
			if (state.Length > 0)
			{
				AnimatorStateInfo old = Info();
				foreach (StateMachineBehaviour b in Behaviours(current))
				{
					b.OnStateExit(this, old, 0);
					if (e != epoch) return false;
				}
			}
			state = name;
			current = Find(name);
			time = at;
			rounds = 0;
			cursor = 0;
			foreach (StateMachineBehaviour b in Behaviours(current))
			{
				b.OnStateEnter(this, Info(), 0);
				if (e != epoch) return false;
			}
			return true;
		}

		StateMachineBehaviour[] Behaviours(AnimatorStateData data)
		{
			if (data == null || data.behaviours.Count == 0) return new StateMachineBehaviour[0];
			StateMachineBehaviour[] list;
			if (!behaviours.TryGetValue(data.name, out list))
			{
				var made = new List<StateMachineBehaviour>();
				foreach (string typeName in data.behaviours)
				{
					Type type = AssetLoader.FindType(typeName);
					if (type != null && typeof(StateMachineBehaviour).IsAssignableFrom(type)) made.Add((StateMachineBehaviour)ScriptableObject.CreateInstance(type));
					else Debug.LogWarning("Animator '" + name + "': no StateMachineBehaviour \"" + typeName + "\"");
				}
				behaviours[data.name] = list = made.ToArray();
			}
			return list;
		}

		// Fires the events and field keys of the current round up to the current time; false once the state
		// was left or the animator reset by what a key did.
		bool Fire(int e)
		{
			if (current == null) return true;
			List<KeyValuePair<float, object>> keys;
			if (!timelines.TryGetValue(current, out keys))
			{
				keys = current.events.Select(x => new KeyValuePair<float, object>(x.time, x))
					.Concat(current.fields.Select(x => new KeyValuePair<float, object>(x.time, x)))
					.OrderBy(k => k.Key).ToList();
				timelines[current] = keys;
			}
			while (cursor < keys.Count && keys[cursor].Key <= time + Epsilon)
			{
				object key = keys[cursor++].Value;
				if (key is AnimationEventData ev) SendEvent(ev);
				else SetField((AnimatedFieldData)key);
				if (e != epoch || !enabledState) return false;
			}
			return true;
		}

		// An animation event: the function on every script of this object, with the argument its parameter takes.
		void SendEvent(AnimationEventData ev)
		{
			bool received = false;
			foreach (Component c in owner.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), ev.function);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				Engine.Send(c, ev.function, ps.Length == 0 ? null : ev.Argument(ps[0].ParameterType));
			}
			if (!received)
				Debug.LogWarning("'" + name + "' AnimationEvent '" + ev.function + "' on animation '" + state + "' has no receiver! Are you missing a component?");
		}

		// An animated value: a field (any access level) or settable property of a component here or on a child.
		void SetField(AnimatedFieldData key)
		{
			Transform target = string.IsNullOrEmpty(key.path) ? transform : transform.Find(key.path);
			if (key.component == "GameObject" && target != null)
			{
				target.gameObject.SetActive(bool.Parse(key.value)); // Unity's animated "Is Active" (m_IsActive)
				return;
			}
			Type type = AssetLoader.FindType(key.component);
			Component c = target != null && type != null ? target.gameObject.GetComponent(type) : null;
			if (c == null)
			{
				Debug.LogWarning("Animator '" + name + "': no " + key.component + " at \"" + key.path + "\" for the animated field " + key.field);
				return;
			}
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(key.field, all | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(c, Convert(key.value, f.FieldType));
					return;
				}
			}
			PropertyInfo p = c.GetType().GetProperty(key.field, all);
			if (p != null && p.GetSetMethod(true) != null) p.SetValue(c, Convert(key.value, p.PropertyType));
			else Debug.LogWarning("Animator '" + name + "': " + key.component + " has no field " + key.field);
		}

		static object Convert(string value, Type type)
		{
			if (type == typeof(string)) return value;
			if (type == typeof(bool)) return bool.Parse(value);
			if (type.IsEnum) return Enum.Parse(type, value, true);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>A controller shared by several views: Resources/Animators/X.json with "$type": "RuntimeAnimatorController".</summary>
	public class RuntimeAnimatorController : Object
	{
		[SerializeField] internal string defaultState;
		[SerializeField] internal List<AnimatorStateData> states;
		[SerializeField] internal List<AnimatorTransitionData> transitions;
	}

	[Serializable]
	public class AnimatorStateData
	{
		public string name;
		public float length;
		public bool loop;
		public string next;
		public List<AnimationEventData> events = new List<AnimationEventData>();
		public List<AnimatedFieldData> fields = new List<AnimatedFieldData>();
		public List<string> behaviours = new List<string>();
	}

	[Serializable]
	public class AnimationEventData
	{
		public float time;
		public string function;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
		public Object objectParameter;

		internal object Argument(Type type)
		{
			if (type == typeof(int)) return intParameter;
			if (type.IsEnum) return Enum.ToObject(type, intParameter);
			if (type == typeof(float)) return floatParameter;
			if (type == typeof(double)) return (double)floatParameter;
			if (type == typeof(string)) return stringParameter;
			return type.IsInstanceOfType(objectParameter) ? objectParameter : null;
		}
	}

	[Serializable]
	public class AnimatedFieldData
	{
		public float time;
		public string path;
		public string component;
		public string field;
		public string value;
	}

	[Serializable]
	public class AnimatorTransitionData
	{
		public string from = "Any";
		public string to;
		public string trigger;
		public string @bool;
		public bool value = true;
		public string @int;
		public string @float;
		public float equals = float.NaN;
		public float greater = float.NaN;
		public float less = float.NaN;

		internal bool Holds(float v)
		{
			return (float.IsNaN(equals) || v == equals) && (float.IsNaN(greater) || v > greater) && (float.IsNaN(less) || v < less);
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
		public int shortNameHash { get { return Animator.StringToHash(name ?? ""); } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + name); } }
		public bool IsName(string stateName) { return name == stateName || "Base Layer." + name == stateName; }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
