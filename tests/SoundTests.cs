using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class SoundTests
{
	/// <summary>Effects play by name; a new track starts a second after the old one fades.</summary>
	[Fact]
	public void PlaysEffectsAndSwapsTracks ()
	{
		Play.Game ();
		SoundManager sm = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
		Assert.True (Play.Source ("twin_bgm_battle").isPlaying);

		Assert.Contains ("Sound: twin_se_bomb01", Play.Output (() => sm.PlaySE ("twin_se_bomb01")));
		sm.PlayBgm ("twin_bgm_menu");
		sm.PlayBgm ("twin_bgm_bossbattle");
		Program.Wait (0.5f);
		Assert.True (Play.Source ("twin_bgm_battle").volume < 1f);
		Program.Wait (0.6f);
		Assert.False (Play.Source ("twin_bgm_battle").isPlaying);
		Assert.False (Play.Source ("twin_bgm_menu").isPlaying);
		Assert.True (Play.Source ("twin_bgm_bossbattle").isPlaying);

		// The track already playing starts again and stays.
		sm.PlayBgm ("twin_bgm_bossbattle");
		Program.Wait (2.5f);
		Assert.Equal (1f, Play.Source ("twin_bgm_bossbattle").volume);
		sm.StopBgm ();
		Program.Wait (1.2f);
		Assert.False (Play.Source ("twin_bgm_bossbattle").isPlaying);
	}

	/// <summary>The guard: no restart within a second while playing; unknown names are ignored.</summary>
	[Fact]
	public void EffectGuardAndUnknownNames ()
	{
		Play.Game ();
		SoundManager sm = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
		Assert.Equal ("", Play.Output (() => sm.PlaySE ("no_such_sound")));
		Assert.NotEqual ("", Play.Output (() => sm.PlaySE ("twin_se_bomb02")));
		Program.Wait (0.5f);
		Assert.Equal ("", Play.Output (() => sm.PlaySE ("twin_se_bomb02")));
		Program.Wait (0.6f);
		Assert.NotEqual ("", Play.Output (() => sm.PlaySE ("twin_se_bomb02")));
		// A short effect that has ended plays again at once.
		sm.PlaySE ("twin_se_buttontap01");
		Program.Wait (0.3f);
		Assert.NotEqual ("", Play.Output (() => sm.PlaySE ("twin_se_buttontap01")));
	}
}
