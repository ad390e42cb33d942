/*
 * Keeps the base's mode-change snapshot and mode-2 spawn slide, but its own Update, used in place
 * of the inherited one, swings mode 1 across x = 8·sin(t) every 2π s while z = 2·sin(4t)
 * oscillates four times as fast, and holds the spawn root at zero yaw; mode 3 gets no motion.
 */
using UnityEngine;

public class BossWeaponController_roi2 : BossWeaponController {
	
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
			Vector3 moveVector1 = new Vector3(Mathf.Sin( (Time.time - startTime) * 1f ) * 8f, 0, Mathf.Sin( (Time.time - startTime) * 4 ) * 2f );
			gameObject.transform.position = defaultPosition + moveVector1;
			
			shotSpawnRoot.rotation = Quaternion.Euler(0f, Mathf.Sin( (Time.time - startTime) * 0f) * 0f, 0f);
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
