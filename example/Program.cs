/*
 * Boots the scene host, then drives the game from standard input one line at a time until input
 * ends. Run splits each line on spaces, skips blank lines and # comments, echoes the rest and
 * dispatches on the first word. Waits advance the host in fixed 1/60 s frames, and clicks pass the
 * same collider gate that NGUI uses.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads scene 0 and plays frames from the commands read on
/// standard input (wait, touch, release, click, show; # comments).
/// </summary>
public static class Program
{
	public const float Frame = 1f / 60f;

	public static void Main ()
	{
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	public static void Boot ()
	{
		Host.Reset ();
		Scenes.Register ();
		Host.LoadScene (0);
	}

	public static void Run (string line)
	{
		// Empty entries are dropped, so runs of spaces do not produce blank words.
		string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith ("#")) return;
		Console.WriteLine ("> " + line.Trim ());
		switch (words[0]) {
		case "wait":
			Wait (Number (words[1]));
			break;
		case "touch":
			// The words after the command are read as x y pairs and an odd leftover is ignored:
			// "touch 1 2 3" has four words, so (4 - 1) / 2 = 1 point, (1, 2).
			Vector2[] points = new Vector2[(words.Length - 1) / 2];
			for (int i = 0; i < points.Length; i++) points[i] = new Vector2 (Number (words[1 + 2 * i]), Number (words[2 + 2 * i]));
			Host.SetTouches (points);
			break;
		case "release":
			Host.SetTouches ();
			break;
		case "click":
			if (!Click (words[1])) Console.WriteLine ("nothing to click: " + words[1]);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float Number (string word) { return float.Parse (word, CultureInfo.InvariantCulture); }

	public static void Wait (float seconds)
	{
		// Seconds become whole frames by rounding: 0.5 s gives 30 steps, 0.01 s gives 1, and zero
		// or a negative time gives none.
		for (int i = (int)Math.Round (seconds * 60f); i > 0; i--) Host.Step (Frame);
	}

	/// <summary>NGUI finds what is under a finger by its collider, so a disabled one takes no click.</summary>
	public static bool Click (string name)
	{
		GameObject go = GameObject.Find (name);
		if (go == null) return false;
		Collider c = go.GetComponent<Collider> ();
		// An object with no collider is still clicked; only a collider that is present but
		// disabled blocks it.
		if (c != null && !c.enabled) return false;
		go.SendMessage ("OnClick");
		return true;
	}

	public static void Show ()
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform> ()) {
			if (t.name.EndsWith ("Window")) Console.WriteLine ("  window " + t.name);
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel> ()) {
			if (label.enabled) Console.WriteLine ("  label " + label.name + ": " + label.text);
		}
		foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType<UISlider> ()) {
			if (slider.enabled) Console.WriteLine ("  slider " + slider.name + ": " + slider.value.ToString ("F2"));
		}
		foreach (PlayerController p in UnityEngine.Object.FindObjectsOfType<PlayerController> ()) {
			Console.WriteLine ("  Player " + p.playerID + " at " + p.transform.position + ", image scale " + p.characterImage.transform.localScale.x.ToString ("F1"));
		}
		foreach (Health h in UnityEngine.Object.FindObjectsOfType<Health> ()) {
			Console.WriteLine ("  " + (h.tag == "Boss" ? "Boss " : "Enemy ") + h.name + " at " + h.transform.position);
		}
	}
}
