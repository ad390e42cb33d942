using UnityEngine;
using Xunit;

public class PartsTests
{
	/// <summary>Enemy and player both go on contact; a boss bolt takes a player; enemies leaving the boundary go, the boss does not.</summary>
	[Fact]
	public void CollisionsAndTheBoundary ()
	{
		Play.Game ();
		while (Play.Enemies ().Length == 0) Host.Step (Play.Frame);
		Health enemy = Play.Enemies ()[0];
		PlayerController player = Play.Player (0);
		Play.Touch (enemy.gameObject, player);
		Assert.True (enemy == null && player == null);
		Assert.Equal (2, Object.FindObjectsOfType<DestroyByTime> ().Length);

		Play.Game ();
		Health boss = Play.ReachBoss ();
		while (Object.FindObjectsOfType<Bolt> ().Length == 0) Host.Step (Play.Frame);
		Bolt bolt = Object.FindObjectsOfType<Bolt> ()[0];
		player = Play.Player (0);
		Play.Touch (bolt.gameObject, player);
		Assert.True (bolt == null && player == null);

		enemy = Play.Enemies ()[0];
		enemy.transform.position = new Vector3 (0, 0, 40);
		boss.transform.position = new Vector3 (0, 0, 40);
		Host.Step (0.02f);
		Assert.True (enemy == null);
		Assert.NotNull (Play.Boss ());
	}

	/// <summary>An explosion lives startDelay + lifeTime, drifts along its forward at its speed, and goes when "Destroy" is called.</summary>
	[Fact]
	public void ExplosionsDriftAndGo ()
	{
		Play.Game ();
		Play.LosePlayer ();
		DestroyByTime[] explosions = Object.FindObjectsOfType<DestroyByTime> ();
		Vector3 from = explosions[0].transform.position;
		Program.Wait (0.5f);
		Assert.Equal (0.5f, explosions[0].transform.position.z - from.z, 1);
		explosions[1].gameObject.SendMessage ("Destroy");
		Host.Step (Play.Frame);
		Assert.True (explosions[1] == null);
		Program.Wait (0.4f);
		Assert.NotNull (explosions[0].gameObject);
		Program.Wait (0.15f);
		Assert.True (explosions[0] == null);
	}

	/// <summary>A click toggles the window; with none set nothing happens.</summary>
	[Fact]
	public void PopUpWindowToggles ()
	{
		Play.Game ();
		Program.Click ("HelpButton");
		Assert.NotNull (GameObject.Find ("HelpWindow"));
		Program.Click ("HelpButton");
		Assert.Null (GameObject.Find ("HelpWindow"));
		Play.Find<PopUpWindow> ("HelpButton").popUpWindow = null;
		Program.Click ("HelpButton");
		Assert.Null (GameObject.Find ("HelpWindow"));
	}

	/// <summary>Each call signs in where needed; after SignOut the next call signs in again.</summary>
	[Fact]
	public void LeaderboardTool ()
	{
		Play.Title ();
		GPGTool gpg = Play.Find<GPGTool> ("SocialController");
		bool signedIn = false;
		Assert.Contains ("signed in", Play.Output (() => signedIn = gpg.Login ()));
		Assert.True (signedIn);
		Assert.Contains ("Leaderboard LEADERBOARD_ID: 50", Play.Output (() => gpg.RegisterScore (50, true)));
		Assert.Equal ("", Play.Output (() => gpg.RegisterScore (20)));
		Assert.Contains ("Leaderboard LEADERBOARD_ID: 50", Play.Output (() => Program.Click ("LeaderBoardsButton")));
		Assert.Contains ("Leaderboard LEADERBOARD_ID: 50", Play.Output (() => gpg.ShowMyLeaderBoard ()));
		Assert.Equal ("Achievements: none\n", Play.Output (() => Program.Click ("AchievementsButton")));
		Assert.Contains ("signed out", Play.Output (() => Program.Click ("SignOutButton")));
		Assert.False (Social.localUser.authenticated);
		string output = Play.Output (() => Program.Click ("AchievementsButton"));
		Assert.Contains ("signed in", output);
		Assert.Contains ("Achievements: none", output);
	}

	/// <summary>The clouds' texture scrolls and they fade in over finTime.</summary>
	[Fact]
	public void CloudsScrollAndFadeIn ()
	{
		Play.Title ();
		ScrollCloud clouds = Play.Find<ScrollCloud> ("Clouds");
		float started = Time.time;
		Program.Wait (10f);
		Material material = clouds.renderer.sharedMaterial;
		Assert.Equal ((Time.time - started + Play.Frame) / 20f, material.color.a, 2);
		Assert.Equal (Mathf.Repeat (Time.time * 0.1f, 1f), material.GetTextureOffset ("_MainTex").x, 4);
	}
}
