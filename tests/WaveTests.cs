/*
 * These tests check hazard waves and the boss that follows them. They step single frames or wait,
 * then look at the enemies, labels, sounds, materials and the boss HP bar.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WaveTests
{
	/// <summary>After startWait one hazard every spawnWait, at a spawn point, flying its path.</summary>
	[Fact]
	public void WaveSpawnsItsHazards ()
	{
		Play.Game ();
		Play.Aim (-77, 77);
		HashSet<Health> seen = new HashSet<Health> ();
		List<float> times = new List<float> ();
		// Each enemy's spawn time and position are recorded the first time it is seen in these 300
		// frames.
		for (int i = 0; i < 300; i++) {
			Host.Step (Play.Frame);
			foreach (Health h in Play.Enemies ()) {
				if (seen.Add (h)) {
					times.Add (Time.time);
					Vector3 p = h.transform.position;
					// A spawn point lies either on the far line near z 16 or on a side near x ±10.
					Assert.True (Mathf.Abs (p.z - 16) < 0.5f || Mathf.Abs (Mathf.Abs (p.x) - 10) < 0.5f, "at a spawn point: " + p);
				}
			}
		}
		Assert.Equal (2, times.Count);
		// With one decimal of precision, 4.13 rounds to 4.1, so the first spawn must fall between
		// 4.05 and 4.15 seconds. The gap to the second spawn must likewise round to 1.5.
		Assert.Equal (4.13f, times[0], 1);
		Assert.Equal (1.5f, times[1] - times[0], 1);
		Health enemy = Play.Enemies ()[0];
		Vector3 from = enemy.transform.position;
		Program.Wait (0.5f);
		// Covering 1.5 to 3.5 units in half a second means a speed of 3 to 7 units per second.
		Assert.InRange (Vector3.Distance (from, enemy.transform.position), 1.5f, 3.5f);
	}

	/// <summary>Nothing spawns after game over.</summary>
	[Fact]
	public void NothingSpawnsAfterGameOver ()
	{
		Play.Game ();
		Play.LosePlayer ();
		Program.Wait (3f);
		Assert.Empty (Play.Enemies ());
	}

	/// <summary>Explosion, score on both labels, a rising "+N" that vanishes, the death sound.</summary>
	[Fact]
	public void DeadEnemyScores ()
	{
		GameController gc = Play.Game ();
		while (Play.Enemies ().Length == 0) Host.Step (Play.Frame);
		Host.Step (Play.Frame);
		Health enemy = Play.Enemies ()[0];
		// Subtracting the full hp brings the enemy to zero; the death is then handled on the next
		// frame.
		enemy.hpAdd (-enemy.hp);
		string output = Play.Output (() => Host.Step (Play.Frame));
		Assert.Contains ("twin_se_die(enemy)", output);
		// This uses == because a destroyed object only compares equal to null through the
		// overloaded operator. Assert.Null would check the plain reference.
		Assert.True (enemy == null);
		Assert.NotNull (GameObject.Find ("Explosion(Clone)"));
		Assert.Equal ("10", Play.Text ("ScoreText"));
		Assert.Equal ("10", gc.pauseScoreText.text);
		Transform label = GameObject.Find ("ScoreLabel(Clone)").transform;
		Host.Step (Play.Frame);
		Assert.Equal ("+10", label.GetComponent<UILabel> ().text);
		float y = label.localPosition.y;
		Program.Wait (1f);
		// The label rises 100 units in one second, checked to zero decimals. By 3.3 seconds it is
		// gone.
		Assert.Equal (y + 100f, label.localPosition.y, 0);
		Program.Wait (2.3f);
		Assert.True (label == null);
	}

	/// <summary>After the waves the boss comes with its music and HP bar, blinks when hit, moves, fires and spawns.</summary>
	[Fact]
	public void BossComesAfterTheWaves ()
	{
		Play.Game ();
		string output = "";
		Health boss = null;
		output = Play.Output (() => boss = Play.ReachBoss ());
		Assert.Equal ("boss", boss.name);
		Assert.Equal (new Vector3 (0, 0, 10), boss.transform.position);
		UISlider bar = GameObject.FindGameObjectWithTag ("BossHPBar").GetComponent<UISlider> ();
		Assert.Equal (1f, bar.value);
		// The players are stopped so that only the 180 damage below changes the boss's HP and
		// colour.
		Play.Player (0).Stop ();
		Play.Player (1).Stop ();
		boss.hpAdd (-180);
		Material material = boss.GetComponent<SpriteRenderer> ().sharedMaterial;
		Assert.Equal (boss.blinkColor, material.color);
		// The wait runs past Scenes.QuietSeconds, so the boss music has played by its end, the
		// blink has worn off back to white, and the bar reads 0.9.
		output += Play.Output (() => Program.Wait (Scenes.QuietSeconds + 1.1f));
		Assert.Equal (Color.white, material.color);
		Assert.Equal (0.9f, bar.value, 3);
		Assert.Contains ("twin_bgm_bossbattle", output);
		Assert.NotEqual (new Vector3 (0, 0, 10), boss.transform.position);
		Assert.NotEmpty (Object.FindObjectsOfType<Bolt> ());
		Assert.NotEmpty (Play.Enemies ());
	}

	/// <summary>The boss waits for the last wave to spawn and for every hazard to be gone.</summary>
	[Fact]
	public void BossWaitsForTheLastWaveAndEveryHazard ()
	{
		Play.Game ();
		Play.Player (0).Stop ();
		Play.Player (1).Stop ();
		Program.Wait (3f);
		// With both players stopped, exactly two hazards are out after 3 seconds. The boss is
		// still absent 2 seconds later while they live.
		Assert.Equal (2, Play.Enemies ().Length);
		Program.Wait (2f);
		Assert.Null (Play.Boss ());
		// Once these hazards are removed, the boss appears within 0.1 seconds. Three seconds on,
		// it is still the only Boss-tagged Health.
		foreach (Health h in Play.Enemies ()) h.hpAdd (-100);
		Program.Wait (0.1f);
		Assert.NotNull (Play.Boss ());
		Program.Wait (3f);
		Assert.Single (Object.FindObjectsOfType<Health> (), h => h.tag == "Boss");
	}
}
