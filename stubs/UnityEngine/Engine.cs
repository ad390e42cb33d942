// Stand-in for UnityEngine's services and built-in components: time, screen, input, storage, log,
// application, resources, physics, camera, renderers, particles, audio and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 unless the host sets it, unlike Unity, which reports the device's
		/// real screen.
		/// </summary>
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static bool mouseDown;
		public static Touch[] touches { get; internal set; } = new Touch[0];

		/// <summary>
		/// Only button 0 can ever read as down, whereas Unity also tracks the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseDown; }
	}

	/// <summary>Kept for the process.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		internal int scene;
	}

	public static class Application
	{
		public static int loadedLevel { get { return World.loadedLevel; } }

		public static void LoadLevel (string name) { LoadLevel (World.SceneIndex (name)); }
		public static void LoadLevel (int index) { World.pendingLoad = index; }

		public static AsyncOperation LoadLevelAsync (string name)
		{
			AsyncOperation async = new AsyncOperation { scene = World.SceneIndex (name) };
			World.asyncLoads.Add (async);
			return async;
		}

		/// <summary>
		/// Only prints the address, where Unity opens it in the browser or another app.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL: " + url); }
	}

	public static class WWW
	{
		public static string EscapeURL (string s) { return WebUtility.UrlEncode (s); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Resources
	{
		/// <summary>The host's asset for the path, else a placeholder from a file under Resources/ beside the build, else null.</summary>
		public static Object Load (string path)
		{
			Object asset;
			if (World.resources.TryGetValue (path, out asset)) return asset;
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			string[] files = Directory.Exists (dir) ? Directory.GetFiles (dir, Path.GetFileName (path) + ".wav") : new string[0];
			return files.Length == 0 ? null : new AudioClip (Path.GetFileName (path), File.ReadAllBytes (files[0]));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled sphere collider the ray enters within maxDistance; one holding the origin is passed over.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit ();
			float best = maxDistance;
			foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider> ()) {
				Vector3 oc = c.transform.position - ray.origin;
				float along = Vector3.Dot (oc, ray.direction);
				float off = oc.magnitude * oc.magnitude - along * along;
				if (!c.enabled || oc.magnitude < c.radius || off > c.radius * c.radius) continue;
				float t = along - Mathf.Sqrt (c.radius * c.radius - off);
				if (t >= 0 && t <= best) {
					best = t;
					hit.point = ray.origin + ray.direction * t;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	/// <summary>Orthographic, looking straight down -y.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main {
			get { return Array.Find (Object.FindObjectsOfType<Camera> (), c => c.enabled && c.tag == "MainCamera"); }
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			float scale = Screen.height / (2f * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3 (Screen.width * 0.5f + (p.x - c.x) * scale, Screen.height * 0.5f + (p.z - c.z) * scale, c.y - p.y);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public void SetTextureOffset (string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset (string propertyName) { Vector2 o; offsets.TryGetValue (propertyName, out o); return o; }
	}

	/// <summary>Keeps its state; nothing is drawn. material and sharedMaterial are the same asset here.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material () };

		public Material material { get { return sharedMaterials[0]; } }
		public Material sharedMaterial { get { return sharedMaterials[0]; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		[SerializeField] bool playing = true;

		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// No particles are emitted or simulated, unlike Unity's. Play and Stop only set the flag
		/// that isPlaying returns.
		/// </summary>
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
	}

	/// <summary>A blank placeholder: its length is read from the WAV file's header.</summary>
	public class AudioClip : Object
	{
		public float length;

		internal AudioClip (string name, byte[] wav)
		{
			this.name = name;
			// Unity decodes the samples, but here the length is the bytes after an assumed 44-byte
			// header divided by the byte rate at offset 28, so 176444 bytes at 176400 bytes a
			// second give 1 s.
			length = (wav.Length - 44) / (float)BitConverter.ToInt32 (wav, 28);
		}
	}

	/// <summary>Keeps its state and prints one line naming each clip it starts; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		[SerializeField] float vol = 1f;
		AudioClip playingClip;
		float playStart;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01 (value); } }
		public bool isPlaying { get { return playingClip != null && (loop || Time.time < playStart + playingClip.length); } }

		public void Play () { PlayOneShot (clip); }
		public void Stop () { playingClip = null; }

		public void PlayOneShot (AudioClip c)
		{
			if (c == null) return;
			playingClip = c;
			playStart = Time.time;
			Console.WriteLine ("Sound: " + c.name);
		}
	}

	/// <summary>Forwards to the active platform.</summary>
	public static class Social
	{
		/// <summary>
		/// This is null until set, so every call below then throws, whereas Unity always provides a
		/// default platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI (); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
		void ShowLeaderboardUI ();
		void ShowAchievementsUI ();
	}
}
