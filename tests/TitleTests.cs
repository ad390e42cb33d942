using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>Sign-in, 2 s of background scroll, buttons fade and stop taking clicks, then "main_roi" with SocialController kept.</summary>
	[Fact]
	public void StartLoadsTheGameAfterTheScroll ()
	{
		Play.Title ();
		GameObject social = GameObject.Find ("SocialController");
		Transform background = GameObject.Find ("Background0").transform;
		string output = Play.Output (() => Program.Click ("StartButton"));
		Assert.Contains ("signed in", output);
		Program.Wait (1f);
		Assert.InRange (background.position.z, -11f, -9f);
		Assert.Equal (0f, Play.Find<UISprite> ("HighScoreButton").alpha);
		Assert.False (Play.Find<UIButton> ("StartButton").enabled);
		Assert.Equal ("", Play.Output (() => Program.Click ("StartButton")));
		Program.Wait (0.9f);
		Assert.Equal (0, Application.loadedLevel);
		Program.Wait (0.2f);
		Assert.Equal (1, Application.loadedLevel);
		Assert.True (background == null);
		Assert.Same (social, GameObject.Find ("SocialController"));
	}

	/// <summary>The title fades out, then the window shows the stored high score and level; Home brings the title back.</summary>
	[Fact]
	public void HighScoreWindowShowsStoredValues ()
	{
		Play.Title ();
		PlayerPrefs.SetInt ("highscore", 150);
		PlayerPrefs.SetInt ("highlevel", 3);
		Program.Click ("HighScoreButton");
		Program.Wait (0.3f);
		Assert.NotNull (GameObject.Find ("Title"));
		Assert.Null (GameObject.Find ("HighScoreWindow"));
		Program.Wait (0.3f);
		Assert.Null (GameObject.Find ("Title"));
		Assert.Null (GameObject.Find ("Background0_light"));
		Assert.Equal ("150", Play.Text ("HighScoreText"));
		Assert.NotNull (GameObject.Find ("Dot3"));
		Assert.Null (GameObject.Find ("Dot4"));
		Assert.Null (GameObject.Find ("CreditWindow"));

		Program.Click ("Home");
		Assert.Null (GameObject.Find ("HighScoreWindow"));
		Assert.Equal (1f, Play.Find<SpriteRenderer> ("Title").color.a);
		Assert.NotNull (GameObject.Find ("Background0_light"));
		Assert.Equal (1f, Play.Find<UISprite> ("StartButton").alpha);
		Assert.True (Play.Find<UIButton> ("CreditButton").enabled);
	}

	/// <summary>With nothing stored the window shows 0 and no dots.</summary>
	[Fact]
	public void HighScoreWindowWithNothingStored ()
	{
		Play.Title ();
		Program.Click ("HighScoreButton");
		Program.Wait (0.6f);
		Assert.Equal ("0", Play.Text ("HighScoreText"));
		Assert.Null (GameObject.Find ("Dot1"));
	}

	/// <summary>The same for the credit window.</summary>
	[Fact]
	public void CreditWindowOpensAndCloses ()
	{
		Play.Title ();
		Program.Click ("CreditButton");
		Program.Wait (0.6f);
		Assert.NotNull (GameObject.Find ("CreditWindow"));
		Assert.Null (GameObject.Find ("HighScoreWindow"));
		Assert.Null (GameObject.Find ("Title"));
		Program.Click ("Home");
		Assert.Null (GameObject.Find ("CreditWindow"));
		Assert.NotNull (GameObject.Find ("Title"));
	}

	/// <summary>The post address with the stored high score, escaped.</summary>
	[Fact]
	public void ShareOpensThePostAddress ()
	{
		Play.Title ();
		PlayerPrefs.SetInt ("highscore", 42);
		string output = Play.Output (() => Program.Click ("ShareButton"));
		Assert.Contains ("OpenURL: http://twitter.com/intent/tweet?text=My+score+is+42.+Beat+your+score+on+", output);
		Assert.Contains ("+%23", output);
		Assert.Contains ("https%3A%2F%2Fplay.google.com%2F", output);
	}

	/// <summary>Signs in, reports the stored high score, shows that board.</summary>
	[Fact]
	public void LeaderboardReportsAndShows ()
	{
		Play.Title ();
		PlayerPrefs.SetInt ("highscore", 42);
		string output = Play.Output (() => Program.Click ("LeaderBoardButton"));
		Assert.Contains ("signed in", output);
		Assert.Contains ("Leaderboard LEADERBOARD_ID: 42", output);
	}
}
