/*
 * Uses its own Update in place of the inherited one: mode 1 moves the boss by x = 16·cos(t), z =
 * 2·sin(4t), starting 16 units in x from the snapshot because cos(0) = 1, and leaves the spawn
 * root rotation alone; mode 2 slides the spawn points as in the base, and other modes do not move.
 */
using UnityEngine;

public class BossWeaponController_roi3 : BossWeaponController {
	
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
			Vector3 moveVector1 = new Vector3( 16 * Mathf.Cos( (Time.time - startTime) * 1.0f  ), 0, 2 * Mathf.Sin( (Time.time - startTime) * 4  ));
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
}
