/*
 * Shows a boss health value through the UISlider on this object: Awake finds and disables the
 * slider, and each UpdateBar call enables it, sets its value and re-applies barPos and barScale as
 * local position and scale.
 */
using UnityEngine;

public class BossHPBar : MonoBehaviour {
	private UISlider slider = null;
	public Vector3 barPos = new Vector3(-140, 200, 0);
	public Vector3 barScale = new Vector3(0.7f,0.3f,0);

	// Use this for initialization
	void  Awake () {
		// get slider
		slider = GetComponent<UISlider>();
		
		if (slider == null) {
			Debug.LogError("slide bar could not find.");
		}
		
		slider.enabled = false;
	}

	public void UpdateBar(float x, Vector3 position) {
		if( !slider.enabled ){
			slider.enabled = true;
		}
		slider.value = x;
		
		transform.localPosition = barPos;
		transform.localScale = barScale;
	}
}
