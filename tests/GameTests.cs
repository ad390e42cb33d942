/*
 * These end-to-end tests drive the game through the Play, Program and Host helpers. Each starts
 * from a scene, clicks, waits or steps frames, and then checks the labels, stored PlayerPrefs,
 * named and tagged objects, sounds and console output. The tests cover the start of play, a level
 * change, the last boss, and game over.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>Labels, the players' landing, battle music, the record button and an interstitial.</summary>
	[Fact]
	public void SetUpLandsThePlayers ()
	{
		Play.Title ();
		Program.Click ("StartButton");
		Program.Wait (2.1f);
		PlayerController player = Play.Player (0);
		Assert.Equal ("1", Play.Text ("GameLevelText"));
		Assert.Equal ("0", Play.Text ("ScoreText"));
		// Before the landing finishes, the character image is still at zero scale and the seed has
		// not reached the player.
		Assert.Equal (Vector3.zero, player.characterImage.transform.localScale);
		Assert.NotEqual (player.transform.position, player.seed.transform.position);
		// At 3.7 seconds after the click, the seed sits on the player, its particles have stopped,
		// the landing effect plays, and the images have grown to full size.
		Program.Wait (1.6f);
		Assert.Equal (player.transform.position, player.seed.transform.position);
		Assert.False (player.seed.particleSystem.isPlaying);
		Assert.True (player.land.particleSystem.isPlaying);
		// The last argument is xUnit's decimal precision: 1.5 must match to three places.
		Assert.Equal (1.5f, player.characterImage.transform.localScale.x, 3);
		Assert.Equal (1f, player.stickImage.transform.localScale.x, 3);
		Assert.Equal (new Vector3 (4, 0, -12), Play.Player (1).transform.position);
		Assert.True (Play.Source ("twin_bgm_battle").isPlaying);
		Assert.NotNull (GameObject.Find ("RecordButton"));
		Assert.True (Play.Find<Admob> ("SocialController").IsInterstitialLoaded ());
	}

	/// <summary>The next level's label, banner, music, stored level, background and waves.</summary>
	[Fact]
	public void LevelUpStartsTheNextLevel ()
	{
		Play.ReachBoss (1);
		Program.Wait (1.5f);
		// The clear is wrapped in Play.Output so that the boss death sound logged during it can be
		// checked.
		string output = Play.Output (() => Play.ClearLevel ());
		Assert.Contains ("twin_se_die(boss)", output);
		Assert.Null (GameObject.FindGameObjectWithTag ("BossHPBar"));
		Assert.Equal ("2", Play.Text ("GameLevelText"));
		Assert.Equal ("Level 2", Play.Text ("GameClearText"));
		Assert.Equal (2, PlayerPrefs.GetInt ("highlevel", 1));
		Assert.Null (GameObject.Find ("Background0"));
		Assert.NotNull (GameObject.Find ("Background1"));
		Program.Wait (1.5f);
		Assert.True (Play.Source ("twin_bgm_battle").isPlaying);
		int enemies = Play.Enemies ().Length;
		Program.Wait (1f);
		// A count that grows within one second shows that the new level's waves have begun
		// spawning.
		Assert.True (Play.Enemies ().Length > enemies);
		Program.Wait (4f);
		// At 6.5 seconds after the clear, the level banner has been hidden again.
		Assert.False (Play.Find<UILabel> ("GameClearText").enabled);
	}

	/// <summary>The last boss ends the game with the window; no level follows.</summary>
	[Fact]
	public void LastBossClearsTheGame ()
	{
		Play.ReachBoss (8);
		GameController gc = Play.Controller ();
		Program.Wait (1.5f);
		Play.ClearLevel ();
		// Level 8 is cleared, but the level label stays at 8 and the game over window opens
		// instead of a next level.
		Program.Wait (1.5f);
		Assert.Equal ("8", Play.Text ("GameLevelText"));
		Assert.True (gc.gameoverWindow.activeSelf);
		Assert.Equal (Play.Text ("ScoreText"), gc.gameoverWindow.transform.FindChild ("ScoreText").GetComponent<UILabel> ().text);
		Assert.Equal (Play.Text ("ScoreText"), PlayerPrefs.GetInt ("highscore").ToString ());
		Assert.Equal (Play.Text ("ScoreText"), Play.Text ("HighScoreText"));
		Assert.NotNull (GameObject.Find ("Dot8"));
		// The player's collider is off once the game has ended.
		Assert.False (Play.Player (0).collider.enabled);
		Assert.NotNull (GameObject.Find ("Background7"));
		Assert.Null (GameObject.Find ("Background0"));
		// No background music source may still be playing after the game is cleared.
		Assert.DoesNotContain (GameObject.FindGameObjectWithTag ("SoundManager").GetComponents<AudioSource> (), s => s.isPlaying && s.clip.name.Contains ("bgm"));
		Program.Wait (5f);
		Assert.Empty (Play.Enemies ());
		Assert.Null (Play.Boss ());
	}

	/// <summary>One player lost, the other explodes; after the wait the window, the stored score, the board; the boss leaves.</summary>
	[Fact]
	public void GameOverShowsTheWindowAndPostsTheScore ()
	{
		GameController gc = Play.Game ();
		// A stored high level of 3 is what makes Dot3 appear and Dot4 stay absent on the window
		// further down.
		PlayerPrefs.SetInt ("highlevel", 3);
		Health boss = Play.ReachBoss ();
		Program.Wait (Scenes.QuietSeconds + 0.5f);
		string output = Play.Output (() => {
			// Touching a player with the first enemy starts the game over.
			Play.Touch (Play.Enemies ()[0].gameObject, Play.Player (1));
			Host.Step (Play.Frame);
			Assert.Null (Play.Player (0));
			// Three DestroyByTime objects are expected one frame after the touch.
			Assert.Equal (3, UnityEngine.Object.FindObjectsOfType<DestroyByTime> ().Length);
			Program.Wait (1.1f);
		});
		Assert.Contains ("twin_me_gameover", output);
		Program.Wait (5f);
		// Five seconds later, the window is still hidden; it shows by 5.5 seconds.
		Assert.False (gc.gameoverWindow.activeSelf);
		Vector3 exit = new Vector3 (0, 0, 40);
		Program.Wait (0.5f);
		Assert.True (gc.gameoverWindow.activeSelf);
		Assert.Equal (Play.Text ("ScoreText"), PlayerPrefs.GetInt ("highscore").ToString ());
		Assert.NotNull (GameObject.Find ("Dot3"));
		Assert.Null (GameObject.Find ("Dot4"));
		Assert.Contains ("Leaderboard LEADERBOARD_ID: " + Play.Text ("ScoreText"), Play.Output (() => Social.ShowLeaderboardUI ()));
		Assert.Null (GameObject.FindGameObjectWithTag ("BossHPBar"));
		Program.Wait (1.5f);
		// During the wait that follows, the boss heads toward the exit point and ends up within 10
		// units of it.
		Assert.True (Vector3.Distance (boss.transform.position, exit) < 10f);
	}
}
