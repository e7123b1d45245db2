// Stand-in for the Unity engine (UnityEngine), which can't be had here: camera and renderers,
// animator and animation, audio, fonts and sprites, as plain state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Component
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		internal float HalfHeight(float depth) { return depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		/// <summary>The camera looks along +z: a screen point at depth z in front of it.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float half = HalfHeight(p.z);
			return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * half * aspect, (p.y / Screen.height * 2 - 1) * half, p.z);
		}
	}

	public class Renderer : Component
	{
		/// <summary>The size of the drawn box around the object's position.</summary>
		public Vector3 size = Vector3.one;

		/// <summary>Whether any of that box is inside the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if(cam == null || !enabled || !gameObject.activeInHierarchy) return false;
				Vector3 d = transform.position - cam.transform.position;
				float half = cam.HalfHeight(d.z);
				return d.z > cam.nearClipPlane && Math.Abs(d.y) <= half + size.y / 2 && Math.Abs(d.x) <= half * cam.aspect + size.x / 2;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
	}

	/// <summary>Parameters and a current state; the controller's transitions are given by the host.</summary>
	public class Animator : Component
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly List<string[]> transitions = new List<string[]>();
		int state;

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach(char c in name) h = unchecked(h * 31 + c);
			return h;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
		public void Play(int stateNameHash, int layer) { state = stateNameHash; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { fullPathHash = state }; }

		/// <summary>From one state to another once the bool is true (on the next frame when it is null), sending the message as it goes.</summary>
		public void AddTransition(string from, string to, string condition, string message)
		{
			transitions.Add(new[] { from, to, condition, message });
		}

		internal void Step()
		{
			if(!enabled) return;
			foreach(string[] t in transitions)
			{
				if(StringToHash(t[0]) == state && (t[2] == null || GetBool(t[2])))
				{
					state = StringToHash(t[1]);
					if(t[3] != null) gameObject.SendMessage(t[3]);
					return;
				}
			}
		}
	}

	public class Animation : Component
	{
		public bool isPlaying;
		public bool Play() { return isPlaying = true; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	/// <summary>Its time runs while it plays; a clip stops at its end unless it loops. A source with no clip plays silence until stopped.</summary>
	public class AudioSource : Component
	{
		AudioClip _clip;
		bool paused;
		public bool loop;
		public float volume = 1;
		public float time;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;
		public float lastOneShotVolume;

		public AudioClip clip
		{
			get { return _clip; }
			set { if(value != _clip) Stop(); _clip = value; }
		}

		// After Pause, Play goes on from where it stood.
		public void Play()
		{
			if(!paused) time = 0;
			paused = false;
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = paused = false;
			time = 0;
		}

		public void Pause()
		{
			paused |= isPlaying;
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
		}

		internal void Advance(float dt)
		{
			if(!isPlaying) return;
			time += dt;
			if(_clip == null || time < _clip.length) return;
			if(loop) time -= _clip.length;
			else Stop();
		}
	}

	public class Canvas : Behaviour
	{
	}

	public enum FontStyle { Normal }

	public class Font : Object
	{
		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class TextMesh : Component
	{
	}
}
