// Stand-in for the Unity engine's built-in components (renderers, colliders, AudioSource, Camera,
// Animator, ParticleSystem): plain state holders with no drawing and no sound. An Animator's state
// and a ParticleSystem's time advance with the stand-in's frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal virtual Vector2 Size { get { return new Vector2(1f, 1f); } }

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector2 size = Size;
				Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
				return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 Size { get { return size; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		bool paused;

		/// <summary>
		/// Stays true past the end of a clip that does not loop, until Stop or Pause; in Unity it
		/// turns false when the clip ends.
		/// </summary>
		public bool isPlaying { get { return playing && !paused; } }

		public void Play() { playing = true; paused = false; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			// The first Camera found is returned, tagged MainCamera or not, where Unity looks for
			// that tag.
			get { return Object.FindObjectOfType<Camera>(); }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

		// Screen and world coincide in the stand-in.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public void Render() { }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float stateLength;
		internal float stateTime;

		public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name, StringComparison.Ordinal)); }

		public float length { get { return stateLength; } }

		public float normalizedTime { get { return stateLength <= 0f ? 1f : stateTime / stateLength; } }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip;
		public float weight;
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		string state;
		float stateTime;
		bool stopped;

		public static int StringToHash(string name)
		{
			// .NET string hashes differ from Unity's and change from run to run, so Play(int)
			// finds only names hashed here.
			int hash = name.GetHashCode();
			names[hash] = name;
			return hash;
		}

		/// <summary>
		/// Restarts from time 0 even when the state is already playing; Unity's default
		/// normalizedTime leaves a playing state where it is.
		/// </summary>
		public void Play(string stateName) { Play(stateName, -1, 0f); }

		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = normalizedTime * Length(stateName);
			stopped = false;
		}

		public void Play(int stateNameHash)
		{
			string stateName;
			Play(names.TryGetValue(stateNameHash, out stateName) ? stateName : stateNameHash.ToString());
		}

		public void Stop() { stopped = true; }

		public void SetTime(double time) { stateTime = (float)time; }

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }

		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

		static float Length(string stateName)
		{
			float length;
			return stateName != null && UnityHost.AnimationLengths.TryGetValue(stateName, out length) ? length : UnityHost.DefaultAnimationLength;
		}

		// Each state plays the clip of its own name.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (state == null)
			{
				return new AnimatorClipInfo[0];
			}
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state, length = Length(state) }, weight = 1f } };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state, stateLength = Length(state), stateTime = stateTime };
		}

		internal void Advance(float delta)
		{
			if (!stopped && state != null)
			{
				stateTime += delta * speed;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; time = 0f; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { playing = false; }
		public void Clear() { time = 0f; }

		internal void Advance(float delta)
		{
			if (!playing)
			{
				return;
			}
			time += delta;
			if (time >= duration)
			{
				if (loop)
				{
					time -= duration;
				}
				else
				{
					time = duration;
					playing = false;
				}
			}
		}
	}
}
