using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>Pause stops time, shows the scores and takes no second press; resume undoes it.</summary>
	[Fact]
	public void PauseAndResume ()
	{
		GameController gc = Play.Game ();
		PlayerPrefs.SetInt ("highscore", 77);
		Assert.True (Program.Click ("PauseButton"));
		Assert.Equal (0f, Time.timeScale);
		Assert.True (gc.pauseWindow.activeSelf);
		Assert.Equal ("0", Play.Text ("Score"));
		Assert.Equal ("0", Play.Text ("HighScore"));
		Assert.False (Program.Click ("PauseButton"));
		float time = Time.time;
		Program.Wait (1f);
		Assert.Equal (time, Time.time);
		Program.Click ("Resume");
		Assert.Equal (1f, Time.timeScale);
		Assert.False (gc.pauseWindow.activeSelf);
		Assert.True (Play.Find<SphereCollider> ("PauseButton").enabled);
	}

	/// <summary>Home unpauses and loads the title.</summary>
	[Fact]
	public void HomeLeavesForTheTitle ()
	{
		Play.Game ();
		Program.Click ("PauseButton");
		string output = Play.Output (() => {
			Program.Click ("Home");
			Host.Step (Play.Frame);
		});
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0, Application.loadedLevel);
		Assert.Contains ("Scene: title", output);
	}

	/// <summary>At game over Retry shows the loaded interstitial, whose close reloads the game.</summary>
	[Fact]
	public void RetryShowsTheInterstitialThenReloads ()
	{
		GameController gc = Play.Game ();
		Play.LosePlayer ();
		Program.Wait (7f);
		string output = Play.Output (() => {
			Program.Click ("Retry");
			Host.Step (Play.Frame);
		});
		Assert.Contains ("interstitial shown", output);
		Assert.Contains ("AdmobCallbackisreached.", output);
		Assert.Contains ("Scene: main_roi", output);
		Assert.True (gc == null);
		Assert.NotNull (Play.Controller ());
	}

	/// <summary>Without an interstitial Retry unpauses and reloads at once.</summary>
	[Fact]
	public void RetryWithoutAnInterstitialReloadsAtOnce ()
	{
		Host.Reset ();
		Scenes.Register ();
		Host.LoadScene (1);
		Program.Wait (0.1f);
		GameController gc = Play.Controller ();
		Program.Click ("PauseButton");
		string output = Play.Output (() => {
			gc.ResetClicked ();
			Host.Step (Play.Frame);
		});
		Assert.DoesNotContain ("interstitial", output);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (gc == null);
		Assert.Equal (1, Application.loadedLevel);
	}

	/// <summary>Record swaps the buttons; stop keeps level and score with the clip and replays it; game over stops a recording.</summary>
	[Fact]
	public void RecordAndStop ()
	{
		Play.Game ();
		Program.Click ("RecordButton");
		Assert.True (Everyplay.IsRecording ());
		Assert.Null (GameObject.Find ("RecordButton"));
		Program.Wait (1f);
		string output = Play.Output (() => Program.Click ("StopRecordButton"));
		Assert.False (Everyplay.IsRecording ());
		Assert.Contains ("Everyplay: replaying 1.0 s recording (level=0, score=0)", output);
		Assert.Null (GameObject.Find ("StopRecordButton"));
		Program.Click ("RecordButton");
		Play.LosePlayer ();
		Program.Wait (7f);
		Assert.False (Everyplay.IsRecording ());
		Assert.NotNull (GameObject.Find ("RecordButton"));
	}

	/// <summary>Share replays this game's recording if one was made, else opens the post address.</summary>
	[Theory]
	[InlineData (false, "OpenURL: http://twitter.com/intent/tweet?text=My+score+is+0.")]
	[InlineData (true, "Everyplay: replaying")]
	public void ShareFromTheGame (bool record, string expected)
	{
		Play.Game ();
		if (record) {
			Program.Click ("RecordButton");
		}
		Play.LosePlayer ();
		Program.Wait (7f);
		Assert.Contains (expected, Play.Output (() => Program.Click ("Share")));
	}

	/// <summary>The stored high score only rises: a lower score leaves it and the window shows it.</summary>
	[Fact]
	public void HighScoreOnlyRises ()
	{
		GameController gc = Play.Game ();
		PlayerPrefs.SetInt ("highscore", 30);
		gc.AddScore (20);
		Play.LosePlayer ();
		Program.Wait (7f);
		Assert.Equal (30, PlayerPrefs.GetInt ("highscore"));
		Assert.Equal ("30", gc.gameoverWindow.transform.FindChild ("HighScoreText").GetComponent<UILabel> ().text);
		Assert.Equal ("20", gc.gameoverWindow.transform.FindChild ("ScoreText").GetComponent<UILabel> ().text);
		gc.AddScore (40);
		Program.Wait (0.1f);
		Assert.Equal (60, PlayerPrefs.GetInt ("highscore"));
	}
}
