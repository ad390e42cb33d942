/*
 * Uses its own Update in place of the inherited one: mode 1 traces a figure-eight x = 10·cos(t), z
 * = 3·sin(2t) with a period of 2π s, starting 10 units in x from the snapshot, and mode 2 slides
 * the spawn points as in the base. The random aimed volleys keep the base's ±3-unit scatter but
 * narrow shot speeds to between 7 and 9.
 */
using UnityEngine;

public class BossWeaponController_roi4 : BossWeaponController {
	
	private void Update () {
		
		if( Time.timeScale <= float.Epsilon ){
			return;
		}
		
		int curMoveMode = fsm.FsmVariables.GetFsmInt("moveMode").Value;
		if( curMoveMode != preMoveMode ){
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
			// At t = π/4 s the offset is about (7.07, 0, 3.00): z peaks while x is still heading
			// toward zero.
			Vector3 moveVector1 = new Vector3( 10.0f * Mathf.Cos( (Time.time - startTime) * 1.0f  ), 0, 3 * Mathf.Sin( (Time.time - startTime) * 2  ));
			gameObject.transform.position = defaultPosition + moveVector1;
			break;
		case 2:
			for (int i=0; i<shotSpawn.Length; i++) {
				shotSpawn[i].position = shotSpawnPositionBackup[i] + new Vector3(Mathf.Sin( (Time.time - startTime) * 0.01f ) * 6f,0,0);
			}
			break;
		default:
			// camera moving only
			break;
		}
	}
	
	protected override void Fire0Rand(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = targets[0];
			dest += new Vector3(UnityEngine.Random.Range(-3.0f,3.0f), 0, UnityEngine.Random.Range(-3.0f,3.0f));
			Fire(pos, dest, UnityEngine.Random.Range(7.0f,9.0f));
		}
	}
	
	protected override void Fire1Rand(){
		foreach (var item in shotSpawn) {
			Vector3 pos = item.position;
			Vector3 dest = targets[1];
			dest += new Vector3(UnityEngine.Random.Range(-3.0f,3.0f), 0, UnityEngine.Random.Range(-3.0f,3.0f));
			Fire(pos, dest, UnityEngine.Random.Range(7.0f,9.0f));
		}
	}
}
