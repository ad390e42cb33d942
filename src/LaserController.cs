/*
 * Draws two players' laser beams and a stronger combined beam, and applies their damage. Each
 * player calls Shoot every frame with a ray, which is stored under its player id. Update raycasts
 * the stored rays, moves and activates the matching Laser objects, and subtracts health from what
 * they hit. When both rays are present and their 100-unit horizontal segments cross, each beam
 * stops at the crossing and a third beam fires from there. FixedUpdate clears the rays and hides
 * every beam, so a beam vanishes at the next physics step unless its player calls Shoot again.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LaserController : MonoBehaviour {
	public GameObject bLaserPrefab;
	public GameObject rLaserPrefab;
	public GameObject pLaserPrefab;
	
	/// <summary>
	/// Index is the player id: element 0 is the first prefab, element 1 the second; the combined
	/// beam is kept apart in pentaLaser.
	/// </summary>
	private List<Laser> lasers = new List<Laser>();
	Laser pentaLaser;

	private SoundManager sm;
	/// <summary>
	/// True while the beams were crossing at the last Update, so the cross sound plays once per
	/// crossing rather than every frame.
	/// </summary>
	private bool isCross = false;

	/// <summary>
	/// Health subtracted for each Update frame a player's beam rests on a target; wLaserDamage is
	/// the combined beam's amount.
	/// </summary>
	public int sLaserDamage = 10;
	public int wLaserDamage = 30;


	/// <summary>
	/// Latest ray per player id, filled by Shoot and emptied by FixedUpdate; Update looks up ids 0
	/// and 1 only.
	/// </summary>
	private Dictionary<int, Ray> rayList = new Dictionary<int, Ray> ();
	
	public string crossSe = "twin_se_twinlight03";

	// Use this for initialization
	void Start () {
		// create lasers
		GameObject obj = (GameObject)Instantiate (bLaserPrefab, Vector3.zero, Quaternion.identity);
		lasers.Add (obj.GetComponent<Laser> ());

		obj = (GameObject)Instantiate (rLaserPrefab, Vector3.zero, Quaternion.identity);
		lasers.Add (obj.GetComponent<Laser> ());
		
		obj = (GameObject)Instantiate (pLaserPrefab, Vector3.zero, Quaternion.identity);
		pentaLaser = obj.GetComponent<Laser> ();

		obj = GameObject.FindGameObjectWithTag ("SoundManager");
		sm = obj.GetComponent<SoundManager>();

		// All beams start hidden until a ray arrives through Shoot.
		lasers[0].Deactivate();
		lasers[1].Deactivate();
		pentaLaser.Deactivate();
	}

	void FixedUpdate(){
		// While time scale is zero, rays and beams are left exactly as they were.
		if (Time.timeScale <= float.Epsilon) return;

		// Dropping every ray here means a player that stops calling Shoot loses its beam, because
		// Update skips ids missing from rayList.
		rayList.Clear ();

		lasers[0].Deactivate();
		lasers[1].Deactivate();
		
		pentaLaser.Deactivate();
	}

	// Call by Player from its pos
	public void Shoot(int playerId, Ray r) {
		// Overwrites any earlier ray of the same player, so only the latest one is used.
		rayList [playerId] = r;
	}

	// Call from Update
	private void UpdateOneRay(int playerId){
		if (!rayList.ContainsKey(playerId)) return;
		
		Ray r = rayList [playerId];
		Vector3 end;

		RaycastHit hit;
		// Rays reach 100 units; a miss draws the beam to its full length along the ray.
		if (Physics.Raycast (r, out hit, 100)) {
			end = hit.point;
			Rect rect = new Rect(0, 0, Screen.width, Screen.height);
			Vector3 worldToScreenHitPos = Camera.main.WorldToScreenPoint(end);
			// Damage is applied only when the hit point projects inside the screen rectangle; an
			// off-screen hit still ends the beam there.
			if (rect.Contains (worldToScreenHitPos)) {
				Health health = hit.collider.gameObject.GetComponent<Health>();
				if (health != null) {
					health.hpAdd(-1 * sLaserDamage);
				}
			}
		} else {
			end = (r.origin + r.direction * 100);
		}
		
		// lasers is indexed by player id, so only ids 0 and 1 have a beam.
		lasers[playerId].startPoint = r.origin;
		lasers[playerId].endPoint = end;
		
		lasers[playerId].Activate();
	}

	// Update is called once per frame
	public void Update () {
		if (Time.timeScale <= float.Epsilon) return;

		// With fewer than two rays each beam is handled alone and the crossing state is reset.
		if (!rayList.ContainsKey(0) || !rayList.ContainsKey(1)) {
			// not two rays
			UpdateOneRay(0);
			UpdateOneRay(1);
			
			isCross = false;
		} else {
			// get xz 2D vector
			Vector2[] d2 = new Vector2[2];
			for (int i = 0; i < 2; i++) {
				// Each direction is scaled to a 100-unit segment and flattened to x and z, so
				// crossing is tested on the ground plane and height is ignored.
				Vector3 v = rayList [i].direction.normalized * 100;
				d2[i] = new Vector2(v.x, v.z);
			}
			
			float[] dist = new float[2]{float.MaxValue, float.MaxValue};
			Vector3 cross = rayList[0].origin;
			
			// det is the 2D cross product of the two segments; zero means they are parallel and
			// can never meet.
			float det = d2[0].x * d2[1].y - d2[0].y * d2[1].x;
			if (det == 0) {
				// never crosstalk
				dist[0] = float.MaxValue;
				dist[1] = float.MaxValue;
			} else {
				// u1 and u2 give how far along segment 0 and segment 1 the crossing lies, from 0
				// at the origin to 1 at 100 units; both must fall in [0,1], with a small
				// tolerance. Example: origins (0,0,0) and (100,0,0) aiming along (1,0,1) and
				// (-1,0,1) give segments (70.71,70.71) and (-70.71,70.71), det 10000, t1 = t2 =
				// 7071 and u1 = u2 = 0.7071. That puts cross at (50,0,50), with both dist 70.71.
				Vector2 v2p = new Vector2(rayList[1].origin.x - rayList[0].origin.x, rayList[1].origin.z - rayList[0].origin.z);
				float t1 = v2p.x * d2[0].y - v2p.y * d2[0].x;
				float t2 = v2p.x * d2[1].y - v2p.y * d2[1].x;
				const float epsilon = 0.00001f;
				float u1 = t2 / det;
				float u2 = t1 / det;
				if (u1 < -epsilon || u1 > 1f + epsilon || u2 < -epsilon || u2 > 1f + epsilon) {
					// not crosstalk
					dist[0] = float.MaxValue;
					dist[1] = float.MaxValue;
				} else {
					Vector3 v = new Vector3 (d2[0].x * u1, 0, d2[0].y * u1);
					// cross takes its height from ray 0's origin, because the offset has no y
					// part.
					cross = rayList[0].origin + v;
					dist[0] = Vector3.Distance (rayList[0].origin, cross);
					dist[1] = Vector3.Distance (rayList[1].origin, cross);
				}
			}
			
			// issue a ray first
			bool[] isHit = new bool[2];
			RaycastHit[] hit = new RaycastHit[2];
			Rect rect = new Rect(0, 0, Screen.width, Screen.height);
			for (int i = 0; i < 2; i++) {
				// Each ray is first cast only up to the crossing, so a hit here means something
				// blocks it before the beams meet; with no crossing, dist stays float.MaxValue and
				// the cast has no length limit.
				isHit[i] = Physics.Raycast (rayList[i], out hit[i], dist[i]);
			}
			
			// If only one ray was blocked, the beams will be drawn apart, so the other ray is
			// recast to its full 100 units to find where it really ends.
			if (isHit[0] && !isHit[1]) {
				isHit[1] = Physics.Raycast (rayList[1], out hit[1], 100);
			} else if (!isHit[0] && isHit[1]) {
				isHit[0] = Physics.Raycast (rayList[0], out hit[0], 100);
			}
			
			for (int i = 0; i < 2; i++) {
				
				if (isHit[i]) {
					
					Vector3 hitPos = hit[i].point;
					
					Vector3 worldToScreenHitPos = Camera.main.WorldToScreenPoint(hitPos);
					Ray r = rayList [i];
					
					if (rect.Contains (worldToScreenHitPos)) {
						Health health = hit[i].collider.gameObject.GetComponent<Health>();
						if (health != null) {
							health.hpAdd(-1 * sLaserDamage);
						}
					} else {
						// An off-screen hit deals no damage, and the beam is drawn to 100 units
						// instead of stopping at the hit.
						hitPos = (r.origin + r.direction * 100);
					}
					
					// d2 now holds the horizontal offset to where this beam ends; a ray that hit
					// nothing keeps its full 100-unit segment.
					d2[i] = new Vector2 (hitPos.x - r.origin.x, hitPos.z - r.origin.z);
				}
			}	

			// Any hit before the crossing, or no crossing within range, cancels the combined beam
			// and the cross sound may play again next time.
			if (isHit[0] || isHit[1] || dist[0] == float.MaxValue) {
				// if either cross point or hit point is beyond laser beam range, not cross
				lasers[0].startPoint = rayList[0].origin;
				// End points are rebuilt from d2 at the origin's height, so the beams are drawn
				// flat.
				lasers[0].endPoint = rayList [0].origin + new Vector3 (d2 [0].x, 0, d2[0].y);
				lasers[0].Activate ();
				
				lasers[1].startPoint = rayList[1].origin;
				lasers[1].endPoint = rayList [1].origin + new Vector3 (d2 [1].x, 0, d2[1].y);
				lasers[1].Activate ();
				isCross = false;  
			} else {
				// draw laser
				lasers[0].startPoint = rayList[0].origin;
				lasers[0].endPoint = cross;
				lasers[0].Activate ();
				
				lasers[1].startPoint = rayList[1].origin;
				lasers[1].endPoint = cross;
				lasers[1].Activate ();
				
				if (!isCross) {
					sm.PlaySE(crossSe);
					isCross = true;
				}
				
				// issue penta ray
				Ray ray = new Ray (cross, new Vector3 (d2 [0].x + d2 [1].x, 0, d2 [0].y + d2 [1].y));
				Vector3 end;

				RaycastHit hit2;
				if (Physics.Raycast (ray, out hit2, 100)) {
					Vector3 worldToScreenHitPos = Camera.main.WorldToScreenPoint(hit2.point);
					end = hit2.point;
					if (rect.Contains (worldToScreenHitPos)) {
						Health health = hit2.collider.gameObject.GetComponent<Health>();
						if (health != null) {
							// The combined beam deals wLaserDamage per Update, under the same
							// on-screen rule.
							health.hpAdd(-1 * wLaserDamage);
						}
					}
				} else {
					end = (ray.origin + ray.direction * 100);
				}
				
				pentaLaser.startPoint = ray.origin;
				pentaLaser.endPoint = end;
				
				pentaLaser.Activate();
			}
		}
	}
}
