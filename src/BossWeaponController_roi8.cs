/*
 * Drives the boss's two attached objects lh and rh with iTween motions. It also moves the boss, or
 * its shot spawn points, along slow sine paths chosen by the FSM int "moveMode". The firing
 * patterns are overridden with versions that shoot from the first two shot spawns. Start records
 * the local rest positions of lh and rh before calling the base Start, and the Return methods
 * tween back to them. Update snapshots the boss position, start time and spawn positions whenever
 * the mode changes, then offsets from those snapshots each frame.
 */
using UnityEngine;

public class BossWeaponController_roi8 : BossWeaponController {
	public GameObject lh;
	public GameObject rh;
	/// <summary>
	/// Local rest positions captured in Start; ReturnLeftHand and ReturnRightHand tween back to
	/// these.
	/// </summary>
	private Vector3 lhDefault;
	private Vector3 rhDefault;

	/// <summary>
	/// Private and never cleared here, so UpdateHand tweens only on its first call.
	/// </summary>
	bool isHandUpdated =false;
	protected override void Start ()
	{
		lhDefault = lh.transform.localPosition;
		rhDefault = rh.transform.localPosition;

		base.Start ();
	}

	void ReturnRightHand()
	{
		// The tween runs for 1 s after a 1 s delay, in local space, so the target is relative to
		// the parent.
		iTween.MoveTo(rh, 
		              iTween.Hash("x", 
		             rhDefault.x, "y", rhDefault.y, "z", rhDefault.z, "time",
		             1.0f, "delay", 1.0f, "islocal", true));
	}

	void ReturnLeftHand()
	{
		iTween.MoveTo(lh, 
		              iTween.Hash("x", 
		            lhDefault.x, "y", lhDefault.y, "z", lhDefault.z, "time",
		            1.0f, "delay", 1.0f, "islocal", true));
	}


	/// <summary>
	/// Mirrored nudges relative to where each object is now: rh goes -3 in x and lh +3, over 1 s.
	/// </summary>
	void HandMove0()
	{
		iTween.MoveAdd(rh, 
		              iTween.Hash("x", -3.0f, "y", 0f, "z", 0f, "time",
		            1.0f, "delay", 0.0f, "islocal", true));
		iTween.MoveAdd(lh, 
		              iTween.Hash("x", 3.0f, "y", 0f, "z", 0f, "time",
		            1.0f, "delay", 0.0f, "islocal", true));
	}


	/// <summary>
	/// Like HandMove0, but ±5 in x, and both also move +3 in z.
	/// </summary>
	void HandMove1()
	{
		iTween.MoveAdd(rh, 
		              iTween.Hash("x", -5.0f, "y", 0f, "z", 3f, "time",
		            1.0f, "delay", 0.0f, "islocal", true));
		iTween.MoveAdd(lh, 
		              iTween.Hash("x", 5.0f, "y", 0f, "z", 3f, "time",
		            1.0f, "delay", 0.0f, "islocal", true));
	}

	/// <summary>
	/// Wide sweep: rh +30 in x, lh -30 in x, both -4 in z, over 2 s with linear easing so the speed
	/// stays constant.
	/// </summary>
	void HandMove2()
	{
		iTween.MoveAdd(rh, 
		              iTween.Hash("x", 30f, "y", 0f, "z", -4f, "time",
		            2.0f, "delay", 0.0f, "islocal", true,"easetype",iTween.EaseType.linear));
		iTween.MoveAdd(lh, 
		              iTween.Hash("x", -30f, "y", 0f, "z", -4f, "time",
		            2.0f, "delay", 0.0f, "islocal", true,"easetype",iTween.EaseType.linear));
	}

	void UpdateHand()
	{
		if(isHandUpdated)
			return;

		isHandUpdated = true;
		// There is no y key, so y keeps its current value; lh reaches local x 30, z 5 after a 1 s
		// delay plus 3 s of travel.
		iTween.MoveTo(lh, 
		              iTween.Hash("x", 30, "z", 5, "time",
		            3.0f, "delay", 1.0f, "islocal", true));
	}

	// Update is called once per frame
	void Update () {

		// Skips all motion while the game is paused by a zero time scale.
		if(Time.timeScale <= float.Epsilon)
			return;

		int newMode = fsm.FsmVariables.GetFsmInt("moveMode").Value;
		// On a mode change this rebases the motion: later offsets are added to these snapshots, so
		// they never accumulate from frame to frame.
		if(newMode != preMoveMode) {
			defaultPosition = this.gameObject.transform.position;
			startTime = Time.time;
			preMoveMode = newMode;
			shotSpawnPositionBackup = new Vector3[shotSpawn.Length];
			for(int i=0;i<shotSpawn.Length; i++) {
				shotSpawnPositionBackup[i] = shotSpawn[i].position;
			}
		}

		switch(preMoveMode) {
		case 1:
			// Example: 10 s into mode 1, x = sin(0.1)*8 ≈ 0.80 and z = sin(1)*2 ≈ 1.68; the x term
			// repeats only every 2π/0.01 ≈ 628 s.
			Vector3 moveVector1 = new Vector3(
				Mathf.Sin((Time.time - startTime) * 0.01f) * 8.0f ,
				0 ,
				Mathf.Sin((Time.time - startTime) * 0.1f) * 2.0f);
			this.gameObject.transform.position = defaultPosition + moveVector1;
			break;

		case 2:
			// Only the spawn points move, sideways by up to 6 from their snapshot; 50 s in, the
			// shift is sin(0.5)*6 ≈ 2.88.
			for(int i=0;i<shotSpawn.Length; i++) {
				shotSpawn[i].position = shotSpawnPositionBackup[i] + 
					new Vector3(Mathf.Sin((Time.time - startTime) * 0.01f) * 6.0f , 0 , 0);
			}
			break;

		default:
			break;
		}
	}


	protected override void Fire0Rand()
	{
		// The volley indexes spawns 0 and 1, so with fewer than two spawns it is skipped.
		if(shotSpawn.Length < 2)
			return;

		// Aims at targets[0], jittered by up to ±3 in x and z, at a speed between 5 and 10.
		Fire(shotSpawn[0].position , targets[0] + new Vector3(Random.Range(-3.0f,3.0f),0,Random.Range(-3.0f,3.0f)) , Random.Range(5.0f,10.0f));
		Fire(shotSpawn[1].position , targets[0] + new Vector3(Random.Range(-3.0f,3.0f),0,Random.Range(-3.0f,3.0f)) , Random.Range(5.0f,10.0f));
	}

	protected override void Fire1Rand()
	{
		if(shotSpawn.Length < 2)
			return;
		
		// Same as Fire0Rand, but scattered around targets[1].
		Fire(shotSpawn[0].position , targets[1] + new Vector3(Random.Range(-3.0f,3.0f),0,Random.Range(-3.0f,3.0f)) , Random.Range(5.0f,10.0f));
		Fire(shotSpawn[1].position , targets[1] + new Vector3(Random.Range(-3.0f,3.0f),0,Random.Range(-3.0f,3.0f)) , Random.Range(5.0f,10.0f));
	}

	protected override void FireDown1()
	{
		if(shotSpawn.Length < 2)
			return;
		
		// The aim point is one unit in -z from each spawn, giving straight shots along -z at speed
		// 5.
		Fire(shotSpawn[0].position , shotSpawn[0].position + new Vector3(0,0,-1.0f) , 5.0f);
		Fire(shotSpawn[1].position , shotSpawn[1].position + new Vector3(0,0,-1.0f) , 5.0f);
	}

	protected override void FireSpawnRotate4()
	{
		if(shotSpawn.Length < 2)
			return;


		// Each spawn fires four shots: speeds 6 and -6 along direction (cos t, 0, sin t), and the
		// same along that direction turned by π/2. At t = 0 the directions are (1,0,0) and
		// (0,0,1), and the cross turns as Time.time grows.
		int i = 0;
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time) , 0 , 1.0f * Mathf.Sin(Time.time)) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time) , 0 , 1.0f * Mathf.Sin(Time.time)) , -6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time + Mathf.PI/2.0f) , 0 , 1.0f * Mathf.Sin(Time.time + Mathf.PI/2.0f)) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time + Mathf.PI/2.0f) , 0 , 1.0f * Mathf.Sin(Time.time + Mathf.PI/2.0f)) , -6.0f);
		i++;
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time) , 0 , 1.0f * Mathf.Sin(Time.time)) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time) , 0 , 1.0f * Mathf.Sin(Time.time)) , -6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time + Mathf.PI/2.0f) , 0 , 1.0f * Mathf.Sin(Time.time + Mathf.PI/2.0f)) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(1.0f * Mathf.Cos(Time.time + Mathf.PI/2.0f) , 0 , 1.0f * Mathf.Sin(Time.time + Mathf.PI/2.0f)) , -6.0f);
	}

	protected override void FireDown3()
	{
		if(shotSpawn.Length < 2)
			return;
		
		int i = 0;
		// A three-way spread per spawn: x offsets of 0.3, 0 and -0.3 against -1 in z, so the side
		// shots lean about 17° (atan 0.3).
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(0.3f , 0 , -1.0f) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(0.0f , 0 , -1.0f) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(-0.3f , 0 , -1.0f) , 6.0f);
		i++;
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(0.3f , 0 , -1.0f) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(0.0f , 0 , -1.0f) , 6.0f);
		Fire(shotSpawn[i].position , 
		     shotSpawn[i].position + new Vector3(-0.3f , 0 , -1.0f) , 6.0f);

	}
	
}
