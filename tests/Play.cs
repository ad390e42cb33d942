using System;
using System.IO;
using UnityEngine;

/// <summary>Drives the example's scenes as a player would, and reads what they print.</summary>
static class Play
{
	/// <summary>A fresh process at the title scene.</summary>
	public static void Title ()
	{
		Program.Boot ();
		Program.Wait (0.1f);
	}

	/// <summary>Start clicked on the title, then the game scene's first frames.</summary>
	public static GameController Game ()
	{
		Title ();
		Program.Click ("StartButton");
		Program.Wait (3.2f);
		return GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
	}

	public static string Output (Action action)
	{
		TextWriter was = Console.Out;
		StringWriter text = new StringWriter ();
		Console.SetOut (text);
		try {
			action ();
		} finally {
			Console.SetOut (was);
		}
		return text.ToString ();
	}

	public static T Find<T> (string name) where T : Component
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static AudioSource Source (string clip)
	{
		return Array.Find (GameObject.FindGameObjectWithTag ("SoundManager").GetComponents<AudioSource> (), s => s.clip.name == clip);
	}
}
