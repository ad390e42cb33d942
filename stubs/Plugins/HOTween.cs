// Stand-in for HOTween (the tween plug-in), a small working replacement: Transform "position" tweens
// along a path that starts where the target is and runs through the given points.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	[Flags]
	public enum Axis { X = 1, Y = 2, Z = 4 }
	public enum PathType { Curved }
	public enum LoopType { Restart }
	public enum EaseType { Linear }

	public class TweenParms
	{
		internal Plugins.PlugVector3Path path;
		internal bool speedBased;
		internal int loops = 1;

		public TweenParms Prop (string property, Plugins.PlugVector3Path plug)
		{
			path = plug;
			return this;
		}

		/// <summary>The duration becomes a speed in units per second.</summary>
		public TweenParms SpeedBased ()
		{
			speedBased = true;
			return this;
		}

		/// <summary>-1 repeats forever, each loop from the start.</summary>
		public TweenParms Loops (int count, LoopType type)
		{
			loops = count;
			return this;
		}

		/// <summary>Only Linear is served.</summary>
		public TweenParms Ease (EaseType ease) { return this; }
	}

	public static class HOTween
	{
		static Core.TweenRunner runner;

		/// <summary>Sets up the runner, kept across scene loads.</summary>
		public static void Init (bool permanentInstance, bool renameInstance, bool allowOverwrite)
		{
			GameObject go = new GameObject ("HOTween");
			UnityEngine.Object.DontDestroyOnLoad (go);
			runner = go.AddComponent<Core.TweenRunner> ();
		}

		public static void To (Transform target, float duration, TweenParms parms)
		{
			if (runner == null) Init (true, false, false);
			runner.tweens.Add (new Core.Tween { target = target, duration = duration, parms = parms });
		}
	}
}

namespace Holoville.HOTween.Core
{
	internal class Tween
	{
		public Transform target;
		public float duration;
		public TweenParms parms;
		public Vector3[] points;
		public float elapsed;
	}

	/// <summary>Moves every tween's target each frame, in game time; a tween ends with its target.</summary>
	public class TweenRunner : MonoBehaviour
	{
		internal List<Tween> tweens = new List<Tween> ();

		void Update ()
		{
			tweens.RemoveAll (t => t.target == null);
			foreach (Tween t in tweens.ToArray ()) {
				Plugins.PlugVector3Path path = t.parms.path;
				if (t.points == null) {
					t.points = new Vector3[path.points.Length + 1];
					t.points[0] = t.target.position;
					path.points.CopyTo (t.points, 1);
					if (t.parms.speedBased) t.duration = Length (path, t.points) / t.duration;
				}
				t.elapsed += Time.deltaTime;
				int loop = (int)(t.elapsed / t.duration);
				if (t.parms.loops >= 0 && loop >= t.parms.loops) {
					t.target.position = t.points[t.points.Length - 1];
					tweens.Remove (t);
					continue;
				}
				float u = t.elapsed / t.duration - loop;
				Vector3 p = path.At (t.points, u);
				Vector3 ahead = path.At (t.points, Math.Min (u + 0.01f, 1f)) - p;
				t.target.position = p;
				if (path.orient && ahead != Vector3.zero) t.target.rotation = Quaternion.LookRotation (ahead);
			}
		}

		static float Length (Plugins.PlugVector3Path path, Vector3[] points)
		{
			float length = 0f;
			for (int i = 0; i < 100; i++) length += Vector3.Distance (path.At (points, i / 100f), path.At (points, (i + 1) / 100f));
			return length;
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path
	{
		internal Vector3[] points;
		internal bool orient;

		public PlugVector3Path (Vector3[] points, bool isRelative, PathType type)
		{
			this.points = points;
		}

		/// <summary>The target turns to face along the path.</summary>
		public PlugVector3Path OrientToPath (Axis lockAxes)
		{
			orient = true;
			return this;
		}

		/// <summary>The point at u (0..1) along the path; a Catmull-Rom curve through the points.</summary>
		internal Vector3 At (Vector3[] p, float u)
		{
			int segments = p.Length - 1;
			float s = Mathf.Clamp (u, 0f, 1f) * segments;
			int i = Math.Min ((int)s, segments - 1);
			float t = s - i;
			Vector3 p0 = p[Math.Max (i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min (i + 2, segments)];
			return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
		}
	}
}
