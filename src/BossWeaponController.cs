/*
 * Moves a boss and fires projectile patterns from a set of spawn transforms. Start copies the two
 * player positions from the GameController into targets once, so aimed shots go where the players
 * stood at that moment. Each unpaused frame, Update reads the PlayMaker FSM integer moveMode; when
 * it changes, the boss position, spawn positions and time are saved, and the new mode's motion is
 * applied as an offset from them. Each Fire* pattern method calls Fire per shot, which
 * instantiates the shot prefab facing its destination and sets its Rigidbody velocity, while Spawn
 * sends a spawned enemy along a looping path.
 */
using UnityEngine;

public class BossWeaponController : MonoBehaviour {
	public GameObject shot;
	public Transform shotSpawnRoot;
	public Transform[] shotSpawn;
	public PlayMakerFSM fsm;
	public GameObject spawnEnemy;
	
	/// <summary>
	/// Two aim points, indexed like gc.playerPosition; both stay at the origin when no
	/// GameController object or component is found.
	/// </summary>
	protected Vector3[] targets;
	protected Vector3 defaultPosition;
	protected float startTime;
	
	/// <summary>
	/// Mode last applied by Update; because it starts at 0, an FSM value of 0 triggers no snapshot,
	/// and any other value counts as a change on the first unpaused frame.
	/// </summary>
	protected int preMoveMode = 0;
	protected int fireCount = 0;
	/// <summary>
	/// Spawn positions saved at the last mode change; mode 2 offsets from these, so the slide does
	/// not build up from frame to frame.
	/// </summary>
	protected Vector3[] shotSpawnPositionBackup;
	
	protected GameController gc;
	
	// Use this for initialization
	protected virtual void Start () {
		targets = new Vector3[2];
		defaultPosition = gameObject.transform.position;
		 
		GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
		if (null == gameControllerObject) {
    		targets[0] = Vector3.zero;
    		targets[1] = Vector3.zero;
    		return;
		}
		
		gc = gameControllerObject.GetComponent<GameController>();
		if (null == gc) {
    		targets[0] = Vector3.zero;
    		targets[1] = Vector3.zero;
    		return;
		}
		
		// target is 2 players
		targets = new Vector3[2];
		targets[0] = gc.playerPosition[0];
		targets[1] = gc.playerPosition[1];
	}

	void Update () {
		// With the time scale at zero nothing moves, and a moveMode change is only noticed after
		// unpausing.
		if( Time.timeScale <= float.Epsilon ){
			return;
		}
		
		int curMoveMode = fsm.FsmVariables.GetFsmInt("moveMode").Value;
		// Rebasing here makes each mode's offset relative to where the boss was when the mode
		// began; resetting startTime restarts elapsed time at 0, where the sine terms give zero
		// offset.
		if( curMoveMode != preMoveMode ){
			Debug.Log(preMoveMode + " : " + curMoveMode);
			defaultPosition = gameObject.transform.position;
			startTime = Time.time;
			preMoveMode = curMoveMode;
			shotSpawnPositionBackup = new Vector3[shotSpawn.Length];
			for (int i=0; i<shotSpawn.Length; i++) {
				shotSpawnPositionBackup[i] = shotSpawn[i].position;
			}
		}
		
		switch( preMoveMode ){
		case 1:
			// Elapsed t drives x = 5·sin(0.01t) and z = 2·sin(0.1t); at t = 10 s that is about
			// (0.50, 0, 1.68), and the root yaw 60·sin(0.01t) is about 6 degrees.
			Vector3 moveVector1 = new Vector3(Mathf.Sin( (Time.time - startTime) * 0.01f ) * 5f, 0, Mathf.Sin( (Time.time - startTime) * 0.1f ) * 2f );
			gameObject.transform.position = defaultPosition + moveVector1;
			
			shotSpawnRoot.rotation = Quaternion.Euler(0f, Mathf.Sin( (Time.time - startTime) * 0.01f) * 60f, 0f);
			break;
		case 2:
			// Only the spawn points move: each slides in x by up to 6 units from its saved
			// position, taking about 157 s (π/2 ÷ 0.01) to reach the full offset.
			for (int i=0; i<shotSpawn.Length; i++) {
				shotSpawn[i].position = shotSpawnPositionBackup[i] + new Vector3(Mathf.Sin( (Time.time - startTime) * 0.01f ) * 6f,0,0);
			}
			break;
		case 3:
			// z runs at twice the x frequency, tracing a figure-eight 10 by 4 units with a period
			// of about 105 s; at t = 0, cos gives 1, so the boss shifts 10 units in x on entering
			// this mode.
			Vector3 moveVector3 = new Vector3( 10.0f * Mathf.Cos( (Time.time - startTime) * 0.06f  ), 0, 4 * Mathf.Sin( (Time.time - startTime) * 0.06f * 2  ));
			gameObject.transform.position = defaultPosition + moveVector3;
			break;
		default:
			// camera moving only
			break;
		}
	}
	
	protected void Spawn(){
		
		// The enemy starts at the first spawn point, then follows the curve at
		// hazardPaths[1].pathsByDifficulty[1].paths[1] once every 8 s, restarting without end at
		// constant speed and turning to face along the path.
		GameObject go =  (GameObject)Instantiate(spawnEnemy, shotSpawn[0].position, Quaternion.identity);
		Transform tra = go.transform;
		tra.position = shotSpawn[0].position;
		
		Holoville.HOTween.Plugins.PlugVector3Path pvp 
			= new Holoville.HOTween.Plugins.PlugVector3Path(
					gc.hazardPaths[1].pathsByDifficulty[1].paths[1].Points // Points
					, false			// isLocal
					, Holoville.HOTween.PathType.Curved			// Type
			);
		
		Holoville.HOTween.HOTween.To(tra, 8f, 
			new Holoville.HOTween.TweenParms().Prop("position", pvp.OrientToPath(Holoville.HOTween.Axis.X | Holoville.HOTween.Axis.Y | Holoville.HOTween.Axis.Z))
				.Loops(-1, Holoville.HOTween.LoopType.Restart)
				.Ease(Holoville.HOTween.EaseType.Linear)
		);
	}
	
	protected virtual void FireCross(){
		// Needs two spawn points: the first aims at the second target and the second at the first,
		// so the shots cross.
		if( 2 > shotSpawn.Length ){
			return;
		}
		Fire(shotSpawn[0].position, targets[1], 5f);
		Fire(shotSpawn[1].position, targets[0], 5f);
	}
	
	protected virtual void FireCrossRand(){
		if( 2 > shotSpawn.Length ){
			return;
		}
		// Each aim point is shifted by up to 3 units in x and z, and each shot gets its own speed
		// between 5 and 10.
		Fire(shotSpawn[0].position, 
			targets[1] + new Vector3(UnityEngine.Random.Range(-3.0f,3.0f), 0, UnityEngine.Random.Range(-3.0f,3.0f))
			, (UnityEngine.Random.Range(5.0f,10.0f)));
		Fire(shotSpawn[1].position, 
			targets[0] + new Vector3(UnityEngine.Random.Range(-3.0f,3.0f), 0, UnityEngine.Random.Range(-3.0f,3.0f))
			, (UnityEngine.Random.Range(5.0f,10.0f)));
	}
	
	protected virtual void FireDown(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			// Only dest - pos matters in Fire, so every shot travels along negative z at speed 5
			// whatever the spawn position.
			Vector3 dest = pos + new Vector3(0, 0, -1);
			Fire(pos, dest, 5.0f);
		}
	}
	
	
	protected virtual void FireDown1(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = pos + new Vector3(0, 0, -1);
			Fire(pos, dest, 5.0f);
		}
	}
	
	protected virtual void FireVelocityFluct(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = pos + new Vector3(0, 0, -1);
			// Speed 2·sin(time) + 4 varies between 2 and 6 with global time, so volleys fired at
			// different moments differ in speed.
			Fire(pos, dest, 2 * Mathf.Sin(Time.time) + 4);
		}
	}
	
	protected virtual void FireDown3(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			
			// Three shots per spawn: a sideways offset of ±0.3 per unit of z puts the outer shots
			// about 16.7 degrees either side of the centre one.
			Fire(pos, pos + new Vector3(0.3f, 0, -1), 6.0f);
			Fire(pos, pos + new Vector3(0, 0, -1), 6.0f);
			Fire(pos, pos + new Vector3(-0.3f, 0, -1), 6.0f);
		}
	}
	
	protected virtual void FireRotateDown1(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest;
			// The x component 0.3·cos(time) sweeps the direction up to about 16.7 degrees either
			// side of negative z, once every 2π s.
			dest = pos + new Vector3(0.3f * Mathf.Cos(Time.time), 0, -1);
			
			Fire(pos, dest, 6.0f);
		}
	}
	
	protected virtual void FireSpawnRotate1(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			// The direction turns around the y axis once every 2π (about 6.3) seconds, so repeated
			// calls fan shots around a full circle.
			Vector3 dest = pos + new Vector3(1f * Mathf.Cos(Time.time), 0, 1f * Mathf.Sin(Time.time));
			Fire(pos, dest, 6.0f);
		}
	}
	
	protected virtual void FireSpawnRotate4(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = pos + new Vector3(1f * Mathf.Cos(Time.time), 0, 1f * Mathf.Sin(Time.time));
			Fire(pos, dest, 6.0f);
			// A negative speed sends the shot opposite its facing, so the pair covers opposite
			// directions; with the quarter-turn pair below, each spawn fires four shots 90 degrees
			// apart.
			Fire(pos, dest, -6.0f);
			
			dest = pos + new Vector3(1f * Mathf.Cos(Time.time+Mathf.PI*0.5f), 0, 1f * Mathf.Sin(Time.time+Mathf.PI*0.5f));
			Fire(pos, dest, 6.0f);
			Fire(pos, dest, -6.0f);
		}
	}
	
	protected virtual void Fire0(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			// Every spawn aims at the first target's saved position.
			Vector3 dest = targets[0];
			Fire(pos, dest, 5.0f);
		}
	}
	
	protected virtual void Fire1(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = targets[1];
			Fire(pos, dest, 5.0f);
		}
	}
	
	protected virtual void Fire0Rand(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = targets[0];
			dest += new Vector3(UnityEngine.Random.Range(-3.0f,3.0f), 0, UnityEngine.Random.Range(-3.0f,3.0f));
			Fire(pos, dest, UnityEngine.Random.Range(5.0f,10.0f));
		}
	}
	
	protected virtual void Fire1Rand(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = targets[1];
			dest += new Vector3(UnityEngine.Random.Range(-3.0f,3.0f), 0, UnityEngine.Random.Range(-3.0f,3.0f));
			Fire(pos, dest, UnityEngine.Random.Range(5.0f,10.0f));
		}
	}
	
	/// <summary>
	/// The shot faces dest from pos and moves by its Rigidbody velocity, so the shot prefab must
	/// carry a Rigidbody; fireCount counts every shot made here.
	/// </summary>
	protected void Fire(Vector3 pos, Vector3 dest, float speed){
		Quaternion qLookAt = Quaternion.LookRotation(dest - pos);
		GameObject go = (GameObject)Instantiate(shot, pos, qLookAt);
		go.rigidbody.velocity = go.transform.forward * speed;
		fireCount++;
	}

}
