using UnityEngine;

/// <summary>
/// Scrolls the title background down the screen once enabled, for scrollSec seconds.
/// </summary>
public class BGScroller : MonoBehaviour {
	public float scrollSec;
	public float speed = 10.0f;

	private float scrolledSec = 0.0f;

	void Update () {
		if (scrolledSec >= scrollSec) {
			return;
		}
		scrolledSec += Time.deltaTime;
		transform.position += new Vector3(0.0f, 0.0f, -speed * Time.deltaTime);
	}
}
