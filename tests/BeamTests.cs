using UnityEngine;
using Xunit;

public class BeamTests
{
	static float Angle (Transform t) { return Mathf.Atan2 (t.forward.x, t.forward.z) * Mathf.Rad2Deg; }

	/// <summary>Both beams start half a unit above the play plane.</summary>
	static void Raise () { Play.Player (0).shotSpawn.localPosition = Play.Player (1).shotSpawn.localPosition = new Vector3 (0, 0.5f, 0); }

	/// <summary>A press across a player's area turns its stick from -77 to +77 degrees; a big jump sounds.</summary>
	[Fact]
	public void PressTurnsTheStick ()
	{
		Play.Game ();
		string output = Play.Output (() => {
			Host.SetTouches (new Vector2 (72, 100));
			Program.Wait (0.1f);
		});
		Assert.Equal (-77f, Angle (Play.Player (0).stick), 1);
		Assert.Contains ("twin_se_light01", output);
		Host.SetTouches ();
		Host.SetMouse (new Vector3 (647.99f, 600, 0), true);
		Program.Wait (0.1f);
		Assert.Equal (77f, Angle (Play.Player (1).stick), 1);
	}

	/// <summary>Presses outside both areas are ignored; a small turn makes no sound.</summary>
	[Fact]
	public void PressesOutsideTheAreasAndSmallTurns ()
	{
		Play.Game ();
		string output = Play.Output (() => {
			Host.SetTouches (new Vector2 (300, 100), new Vector2 (100, 700), new Vector2 (650, 100), new Vector2 (60, 100));
			Program.Wait (0.1f);
			Host.SetTouches (new Vector2 (Play.AimX (1, 20f), 100));
			Program.Wait (0.1f);
		});
		Assert.Equal (0f, Angle (Play.Player (0).stick), 3);
		Assert.Equal (20f, Angle (Play.Player (1).stick), 1);
		Assert.DoesNotContain ("twin_se_light01", output);
	}

	/// <summary>1.5 s after start each beam runs 100 units along its stick, or takes 10 hp a frame from what it hits.</summary>
	[Fact]
	public void BeamsRunAlongTheSticksAndHurt ()
	{
		Play.Game ();
		Laser beam = Play.Beam ("BlueLaser");
		Assert.False (beam.inner.enabled);
		Program.Wait (0.4f);
		Assert.True (beam.inner.enabled && Play.Beam ("RedLaser").outer.enabled);
		Assert.Equal (new Vector3 (-4, 0, -12), beam.startPoint);
		Assert.Equal (new Vector3 (-4, 0, 88), beam.endPoint);
		Assert.Equal (beam.endPoint, beam.inner.positions[1]);
		UISlider bar = Play.Target (new Vector3 (-4, 0, -6), 1000);
		Program.Wait (0.1f);
		float hp = bar.value;
		Host.Step (Play.Frame);
		Assert.Equal (hp - 0.01f, bar.value, 4);
		Assert.Equal (-7f, beam.endPoint.z, 3);
	}

	/// <summary>Beams meeting before any hit end at the crossing; one cross sound; the combined beam takes 30 hp a frame.</summary>
	[Fact]
	public void CrossedBeamsCombine ()
	{
		Play.Game ();
		Program.Wait (0.4f);
		UISlider bar = Play.Target (new Vector3 (0, 0, 2), 3000);
		Raise ();
		string output = Play.Output (() => {
			Play.Aim (30, -30);
			Program.Wait (0.2f);
		});
		Vector3 cross = new Vector3 (0, 0.5f, -12 + 8 * Mathf.Cos (30 * Mathf.Deg2Rad));
		Assert.Equal (cross, Play.Beam ("BlueLaser").endPoint);
		Assert.Equal (cross, Play.Beam ("RedLaser").endPoint);
		Laser combined = Play.Beam ("PurpleLaser");
		Assert.True (combined.inner.enabled);
		Assert.Equal (cross, combined.startPoint);
		Assert.Equal (0.5f, combined.endPoint.y, 3);
		Assert.Equal (1, output.Split ("twin_se_twinlight03").Length - 1);
		float hp = bar.value;
		Host.Step (Play.Frame);
		Assert.Equal (hp - 0.01f, bar.value, 4);
	}

	/// <summary>Parallel beams, and beams that would meet past their 100 units, do not cross.</summary>
	[Theory]
	[InlineData (0f)]
	[InlineData (2f)]
	public void BeamsThatDoNotMeetStayApart (float angle)
	{
		Play.Game ();
		string output = Play.Output (() => {
			Play.Aim (angle, -angle);
			Program.Wait (0.4f);
		});
		Assert.DoesNotContain ("twin_se_twinlight03", output);
		Assert.False (Play.Beam ("PurpleLaser").inner.enabled);
		Laser beam = Play.Beam ("BlueLaser");
		Assert.Equal (100f, Vector3.Distance (beam.startPoint, beam.endPoint), 2);
	}

	/// <summary>A hit before the crossing blocks it: the other beam runs its full length.</summary>
	[Fact]
	public void HitBeforeTheCrossingBlocksIt ()
	{
		Play.Game ();
		Program.Wait (0.4f);
		UISlider bar = Play.Target (new Vector3 (-2, 0, -12 + 4 * Mathf.Cos (30 * Mathf.Deg2Rad)), 1000);
		Raise ();
		Play.Aim (30, -30);
		Program.Wait (0.1f);
		Assert.False (Play.Beam ("PurpleLaser").inner.enabled);
		Laser other = Play.Beam ("RedLaser");
		Assert.Equal (100f, Vector3.Distance (other.startPoint, other.endPoint), 2);
		Assert.Equal (0.5f, other.endPoint.y, 3);
		float hp = bar.value;
		Host.Step (Play.Frame);
		Assert.Equal (hp - 0.01f, bar.value, 4);
	}

	/// <summary>A hit off screen does no harm; the beam is drawn its full length.</summary>
	[Fact]
	public void HitsOffScreenDoNoHarm ()
	{
		Play.Game ();
		Program.Wait (0.4f);
		UISlider bar = Play.Target (new Vector3 (-4, 0, 18), 1000);
		Program.Wait (0.1f);
		Assert.Equal (88f, Play.Beam ("BlueLaser").endPoint.z, 3);
		Assert.Equal (1f, bar.value);
	}
}
