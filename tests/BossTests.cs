using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class BossTests
{
	class StateRun
	{
		public Vector3 start, end, spawnStart, spawnEnd, handStart, handEnd;
		public int bolts, enemies;
	}

	/// <summary>Steps until the FSM's moveMode is the value; returns where the boss stood the frame before.</summary>
	static Vector3 StoodBefore (Health boss, int value)
	{
		FsmInt mode = boss.GetComponent<PlayMakerFSM> ().FsmVariables.GetFsmInt ("moveMode");
		Vector3 stood = boss.transform.position;
		while (mode.Value != value) {
			stood = boss.transform.position;
			Host.Step (Play.Frame);
		}
		return stood;
	}

	/// <summary>Plays the boss's FSM once round, noting each state's motion and shots.</summary>
	static List<StateRun> RunStates (Health boss, int count)
	{
		BossWeaponController weapon = boss.GetComponent<BossWeaponController> ();
		BossWeaponController_roi8 hands = weapon as BossWeaponController_roi8;
		FsmInt mode = boss.GetComponent<PlayMakerFSM> ().FsmVariables.GetFsmInt ("moveMode");
		List<StateRun> runs = new List<StateRun> ();
		HashSet<Object> seen = new HashSet<Object> (Play.Enemies ());
		int last = -1;
		while (runs.Count <= count) {
			Host.Step (Play.Frame);
			if (mode.Value != last) {
				last = mode.Value;
				runs.Add (new StateRun { start = boss.transform.position, spawnStart = weapon.shotSpawn[0].position, handStart = hands != null ? hands.lh.transform.localPosition - hands.rh.transform.localPosition : Vector3.zero });
			}
			StateRun run = runs[runs.Count - 1];
			run.end = boss.transform.position;
			run.spawnEnd = weapon.shotSpawn[0].position;
			run.handEnd = hands != null ? hands.lh.transform.localPosition - hands.rh.transform.localPosition : Vector3.zero;
			foreach (Bolt b in Object.FindObjectsOfType<Bolt> ()) if (seen.Add (b)) run.bolts++;
			foreach (Health h in Play.Enemies ()) if (seen.Add (h)) run.enemies++;
		}
		return runs;
	}

	/// <summary>Each boss first stands still and fires nothing; it moves in moveMode 1; in
	/// moveMode 2 it holds still while its spawn points slide; each Fire action fires; _roi1 spawns an
	/// enemy, _roi8 moves its hands.</summary>
	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	[InlineData (5)]
	[InlineData (6)]
	[InlineData (7)]
	[InlineData (8)]
	public void BossFollowsItsStateMachine (int level)
	{
		Health boss = Play.ReachBoss (level);
		FsmState[] states = boss.GetComponent<PlayMakerFSM> ().states;
		List<StateRun> runs = RunStates (boss, states.Length);
		Assert.Equal (runs[0].start, runs[0].end);
		Assert.Equal (0, runs[0].bolts + runs[0].enemies);
		for (int i = 1; i < states.Length; i++) {
			StateRun run = runs[i];
			string action = states[i].action;
			if (states[i].moveMode == 1) {
				Assert.True (Vector3.Distance (run.start, run.end) > 0.05f, action + " should move the boss");
			} else {
				Assert.Equal (run.start, run.end);
				Assert.True (Vector3.Distance (run.spawnStart, run.spawnEnd) > 0.01f, action + " should slide the spawn points");
			}
			Assert.True (action.StartsWith ("Fire") == run.bolts > 0, action + " fired " + run.bolts);
			Assert.True (action == "FireAndSpawn" == run.enemies > 0, action + " spawned " + run.enemies);
			if (action.Contains ("Hand")) {
				Assert.True (run.handStart != run.handEnd, action + " should move the hands");
			}
		}
	}

	/// <summary>The base controller: moveMode 3 is a figure-eight that starts 10 units to the side.</summary>
	[Fact]
	public void BaseControllerFigureEight ()
	{
		Health boss = Play.ReachBoss (1);
		BossWeaponController_roi1 roi1 = boss.GetComponent<BossWeaponController_roi1> ();
		Object.Destroy (roi1);
		BossWeaponController weapon = boss.gameObject.AddComponent<BossWeaponController> ();
		weapon.fsm = roi1.fsm;
		weapon.shot = roi1.shot;
		weapon.shotSpawnRoot = roi1.shotSpawnRoot;
		weapon.shotSpawn = roi1.shotSpawn;
		weapon.fsm.states = new[] { new FsmState { moveMode = 3, action = "FireDown", duration = 3f } };
		Vector3 stood = StoodBefore (boss, 3);
		Assert.Equal (stood + new Vector3 (10, 0, 0), boss.transform.position);
		Program.Wait (2f);
		Vector3 offset = boss.transform.position - stood;
		Assert.Equal (10f * Mathf.Cos (2f * 0.06f), offset.x, 1);
		Assert.Equal (4f * Mathf.Sin (2f * 0.12f), offset.z, 1);
	}

	/// <summary>Bosses 2, 5, 6 and 7 go on from where they stand when their mode changes.</summary>
	[Theory]
	[InlineData (2)]
	[InlineData (5)]
	[InlineData (6)]
	[InlineData (7)]
	public void BossStandsWhereItStoodWhenItsModeChanges (int level)
	{
		Health boss = Play.ReachBoss (level);
		Vector3 last = boss.transform.position;
		for (int i = 0; i < 60 * (Scenes.QuietSeconds + 9); i++) {
			Host.Step (Play.Frame);
			Assert.True (Vector3.Distance (last, boss.transform.position) < 0.5f, "jumped at " + Time.time);
			last = boss.transform.position;
		}
	}

	/// <summary>Boss 3's sweep is a cosine: each moveMode 1 starts 16 units to the side of where it stood.</summary>
	[Fact]
	public void Boss3SweepStartsAtItsWidest ()
	{
		Health boss = Play.ReachBoss (3);
		StoodBefore (boss, 2);
		Vector3 stood = StoodBefore (boss, 1);
		Assert.Equal (stood + new Vector3 (16, 0, 0), boss.transform.position);
	}
}
