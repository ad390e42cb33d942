/*
 * Scrolls the texture sideways by speed texture widths per second, wrapping at 1, while fading the
 * alpha from 0 up to 1 over finTime seconds after start.
 */
using UnityEngine;

public class ScrollCloud : MonoBehaviour {
	float startTime;
	public float speed = 0.1F;
	public float finTime = 20f;
	
	void Start() {
		startTime = Time.time;  
	}
	
	void Update() {
		float offset = Mathf.Repeat(Time.time * speed, 1);
		Vector2 offsetVec = new Vector2(offset, 0);
		renderer.material.color = new Color(1,1,1,  Mathf.Lerp(0,1,(Time.time-startTime)/finTime));
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", offsetVec);
	}  
}
