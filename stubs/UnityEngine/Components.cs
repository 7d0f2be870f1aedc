// Stand-in for Unity's engine: built-in components and assets (camera, animation, colliders, particles, text, textures, audio), Android bridge classes, inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	// A plain orthographic mapping: the camera's position is the screen's centre and orthographicSize
	// world units span half the screen's height; z is the distance in front of the camera.
	public sealed class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f, orthographicSize = 1f;

		float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + d.y * PixelsPerUnit, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit, c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z + position.z);
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public sealed class AnimationState
	{
		public readonly string name;
		public readonly AnimationClip clip;
		internal bool enabled;
		internal float startTime, offset;

		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public float length { get { return clip.length; } }
		internal bool running { get { return enabled && Time.time < startTime + clip.length; } }

		public float normalizedTime
		{
			get { return running ? (Time.time - startTime) / clip.length : offset; }
			set
			{
				offset = value;
				startTime = Time.time - value * clip.length;
			}
		}
	}

	// Clips (added by the host with AddClip) play once for their length in scaled time.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(newName, clip); }

		public AnimationState this[string name] { get { states.TryGetValue(name, out AnimationState s); return s; } }

		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.running)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { return this[name]?.running ?? false; }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in states.Values)
				if (s != state)
					s.enabled = false;
			if (!state.running)
			{
				state.startTime = Time.time - state.offset * state.clip.length;
				state.offset = 0;
				state.enabled = true;
			}
			return true;
		}

		/// <summary>
		/// Unity blends into the clip over a fade time (0.3 seconds by default); this stub just
		/// starts it at once through Play, with no blend.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		// Stopping rewinds every clip to its start.
		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.enabled = false;
				s.offset = 0;
			}
		}

		/// <summary>
		/// Empty here, whereas Unity's Sample applies the current animation state to the object at
		/// once; nothing is posed by this stub.
		/// </summary>
		public void Sample() { }
	}

	// Keeps the state it was last told to play.
	public class Animator : Behaviour
	{
		public string stateName;
		public int stateLayer;
		public float normalizedTime;

		/// <summary>
		/// Unity's default normalized time for this overload is negative infinity, not the 0
		/// recorded here.
		/// </summary>
		public void Play(string stateName) { Play(stateName, -1, 0); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			this.stateName = stateName;
			stateLayer = layer;
			this.normalizedTime = normalizedTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public sealed class EllipsoidParticleEmitter : ParticleEmitter { }

	public sealed class TextMesh : Component
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}

	// No Java here: GetStatic gives a new object standing for the field, CallStatic is written to the log.
	public class AndroidJavaObject
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(FieldType)))
				return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(FieldType);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public abstract class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;

		public SpaceAttribute() : this(8) { }
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
