// Stand-in for the Unity player's own part: what the host program (example/, tests/) calls to
// register scenes, resources and the script execution order, feed input and step frames.
using System;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Scenes are registered in build order.</summary>
		public static void RegisterScene (string name, Action build) { World.scenes.Add (new System.Collections.Generic.KeyValuePair<string, Action> (name, build)); }
		public static void RegisterResource (string path, Object asset) { World.resources[path] = asset; }
		public static void SetExecutionOrder (Type script, int order) { World.executionOrder[script] = order; }

		/// <summary>Makes the object and all under it an asset: it never runs until Instantiate copies it.</summary>
		public static GameObject Prefab (GameObject root)
		{
			root.isAsset = true;
			World.objects.Remove (root);
			foreach (Transform child in root.transform.children) Prefab (child.gameObject);
			return root;
		}

		public static void LoadScene (int index) { World.Load (index); }

		/// <summary>One frame of the given length in seconds.</summary>
		public static void Step (float seconds) { World.Step (seconds); }

		public static void SetTouches (params Vector2[] points) { Input.touches = Array.ConvertAll (points, p => new Touch { position = p }); }

		public static void SetMouse (Vector3 position, bool down)
		{
			Input.mousePosition = position;
			Input.mouseDown = down;
		}

		public static void SetScreen (int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Everything back to a new process: engine, storage and the plug-in stand-ins.</summary>
		public static void Reset ()
		{
			World.Reset ();
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			SetScreen (720, 1280);
			SetTouches ();
			SetMouse (Vector3.zero, false);
			PlayerPrefs.ints.Clear ();
			Random.seed = 0;
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.instance = null;
			Everyplay.Reset ();
		}
	}
}
