/*
 * On a trigger contact with an object tagged Player, calls its CreateExplosion, then destroys that
 * object and this bolt; other contacts are ignored.
 */
using UnityEngine;

public class Bolt : MonoBehaviour {
	public int shooterId;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player"){
			PlayerController pc = other.GetComponent<PlayerController>();
			pc.CreateExplosion();
			Destroy(other.gameObject);
			Destroy(this.gameObject);
			
			return;
		}
	}

}
