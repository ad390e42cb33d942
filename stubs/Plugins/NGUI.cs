// Stand-in for NGUI (the UI plug-in): labels, sprites, sliders, buttons and the alpha tween keep
// their state; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISlider : MonoBehaviour
{
	public float value;
}

/// <summary>On the OnClick message it calls its target's method, only while enabled.</summary>
public class UIButton : MonoBehaviour
{
	public GameObject target;
	public string method;

	void OnClick ()
	{
		if (enabled && target != null) {
			target.SendMessage (method);
		}
	}
}

/// <summary>Each time it is enabled it fades its object's UISprite (or SpriteRenderer) from "from" to
/// "to" over duration, then disables itself and calls the finish methods on eventReceiver.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string[] callWhenFinished = new string[0];
	float elapsed = -1f;

	void Update ()
	{
		elapsed = elapsed < 0f ? 0f : elapsed + Time.deltaTime;
		float a = Mathf.Lerp (from, to, duration > 0f ? elapsed / duration : 1f);
		UISprite sprite = GetComponent<UISprite> ();
		SpriteRenderer sr = GetComponent<SpriteRenderer> ();
		if (sprite != null) {
			sprite.alpha = a;
		} else if (sr != null) {
			sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, a);
		}
		if (elapsed >= duration) {
			elapsed = -1f;
			enabled = false;
			foreach (string m in callWhenFinished) {
				eventReceiver.SendMessage (m);
			}
		}
	}
}
