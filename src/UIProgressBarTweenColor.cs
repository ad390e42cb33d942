using UnityEngine;

/// <summary>
/// Colour tween of one level dot: Show plays it from "from" to "to" over duration on the dot's
/// sprite.
/// </summary>
public class UIProgressBarTweenColor : MonoBehaviour {
	public Color from = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	public Color to = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public float duration = 1.0f;

	private float elapsed = -1.0f;

	public void Show () {
		elapsed = 0.0f;
	}

	void Update () {
		if (elapsed < 0.0f) {
			return;
		}
		elapsed += Time.deltaTime;
		GetComponent<UISprite>().color = Color.Lerp(from, to, elapsed / duration);
		if (elapsed >= duration) {
			elapsed = -1.0f;
		}
	}
}
