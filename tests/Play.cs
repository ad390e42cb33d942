using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Drives the example's scenes as a player would, and reads what they print.</summary>
static class Play
{
	public const float Frame = Program.Frame;

	/// <summary>A fresh process at the title scene.</summary>
	public static void Title ()
	{
		Program.Boot ();
		Program.Wait (0.1f);
	}

	/// <summary>Start clicked on the title; the game scene has run until the players have landed.</summary>
	public static GameController Game ()
	{
		Title ();
		Program.Click ("StartButton");
		Program.Wait (3.2f);
		return Controller ();
	}

	public static GameController Controller ()
	{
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

	public static string Text (string name) { return Find<UILabel> (name).text; }

	public static AudioSource Source (string clip)
	{
		return Array.Find (GameObject.FindGameObjectWithTag ("SoundManager").GetComponents<AudioSource> (), s => s.clip.name == clip);
	}

	public static Health[] Enemies ()
	{
		return Array.FindAll (UnityEngine.Object.FindObjectsOfType<Health> (), h => h.tag == "Enemy");
	}

	public static Health Boss ()
	{
		return Array.Find (UnityEngine.Object.FindObjectsOfType<Health> (), h => h.tag == "Boss");
	}

	public static PlayerController Player (int id)
	{
		return Array.Find (UnityEngine.Object.FindObjectsOfType<PlayerController> (), p => p.playerID == id);
	}

	/// <summary>Screen x of a touch that turns player id's stick to angle degrees.</summary>
	public static float AimX (int id, float angle)
	{
		return 720 * (id == 0 ? 0.1f : 0.6f) + (angle + 77f) / 154f * 720 * 0.3f;
	}

	public static void Aim (float angle0, float angle1)
	{
		Host.SetTouches (new Vector2 (AimX (0, angle0), 100), new Vector2 (AimX (1, angle1), 100));
	}

	/// <summary>Takes all hp of the wave's enemies as they come, until the boss is there.</summary>
	public static Health ReachBoss ()
	{
		for (int i = 0; Boss () == null; i++) {
			Assert.True (i < 3600, "no boss within a minute");
			foreach (Health h in Enemies ()) h.hpAdd (-10000);
			Host.Step (Frame);
		}
		Host.Step (Frame);
		return Boss ();
	}

	/// <summary>The boss of level n, with both players stopped so that nothing ends the game.</summary>
	public static Health ReachBoss (int level)
	{
		Game ();
		Player (0).Stop ();
		Player (1).Stop ();
		for (int i = 1; i < level; i++) ClearLevel ();
		return ReachBoss ();
	}

	/// <summary>Puts the object onto the player for one physics step.</summary>
	public static void Touch (GameObject other, PlayerController player)
	{
		other.transform.position = player.transform.position;
		Host.Step (0.02f);
	}

	/// <summary>The first enemy of the wave runs into player 1, which ends the game.</summary>
	public static void LosePlayer ()
	{
		while (Enemies ().Length == 0) Host.Step (Frame);
		Touch (Enemies ()[0].gameObject, Player (1));
	}

	/// <summary>Clears the current level: its waves, then its boss.</summary>
	public static void ClearLevel ()
	{
		ReachBoss ().hpAdd (-100000);
		Program.Wait (0.1f);
	}

	/// <summary>A still target with an HP bar whose slider shows its hp fraction.</summary>
	public static UISlider Target (Vector3 position, int hp)
	{
		GameObject bar = Scenes.Make ("TargetBar");
		bar.AddComponent<UISlider> ();
		bar.AddComponent<BossHPBar> ();
		GameObject target = Scenes.Make ("Target", null, position);
		target.AddComponent<SphereCollider> ().radius = 1f;
		Health health = target.AddComponent<Health> ();
		health.hp = hp;
		health.isShowHPBar = true;
		health.hpBarPrefab = Host.Prefab (bar);
		Host.Step (Frame);
		return GameObject.Find ("TargetBar(Clone)").GetComponent<UISlider> ();
	}

	public static Laser Beam (string name) { return Find<Laser> (name + "(Clone)"); }
}
