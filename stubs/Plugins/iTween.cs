// Stand-in for iTween (the tween plug-in), a small working replacement: MoveTo, MoveAdd and ScaleTo,
// linear over "time" after "delay", from where the object is when the delay ends.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	enum Kind { MoveTo, MoveAdd, ScaleTo }

	Kind kind;
	Hashtable args;
	float elapsed;
	bool begun;
	Vector3 start, end;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) { MoveTo (target, Hash ("x", position.x, "y", position.y, "z", position.z, "time", time)); }
	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, Kind.MoveTo, args); }
	public static void MoveAdd (GameObject target, Hashtable args) { Launch (target, Kind.MoveAdd, args); }
	public static void ScaleTo (GameObject target, Vector3 scale, float time) { Launch (target, Kind.ScaleTo, Hash ("x", scale.x, "y", scale.y, "z", scale.z, "time", time)); }

	static void Launch (GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
	}

	float Arg (string key, float otherwise) { return args.ContainsKey (key) ? System.Convert.ToSingle (args[key]) : otherwise; }

	bool IsLocal { get { return kind == Kind.ScaleTo || (args.ContainsKey ("islocal") && (bool)args["islocal"]); } }

	Vector3 Current {
		get { return kind == Kind.ScaleTo ? transform.localScale : IsLocal ? transform.localPosition : transform.position; }
		set {
			if (kind == Kind.ScaleTo) transform.localScale = value;
			else if (IsLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float delay = Arg ("delay", 0f), time = Arg ("time", 1f);
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			start = Current;
			end = kind == Kind.MoveAdd
				? start + new Vector3 (Arg ("x", 0f), Arg ("y", 0f), Arg ("z", 0f))
				: new Vector3 (Arg ("x", start.x), Arg ("y", start.y), Arg ("z", start.z));
		}
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		// Progress here is always linear, and any easetype argument is ignored. iTween itself
		// eases, using easeOutExpo when no easetype is given.
		Current = Vector3.Lerp (start, end, t);
		if (t >= 1f) Destroy (this);
	}
}
