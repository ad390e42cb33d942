/*
 * Shows a floating "+score" label that starts at a world position's screen point and rises 100
 * units per second. It destroys itself once it has risen a quarter of the screen height. Set must
 * be called before the first Update.
 */
using UnityEngine;

public class Score : MonoBehaviour 
{
	public float scoreValue;
	
	private Vector3 screenPos;
	private UILabel label;
	private float killTime = Screen.height / 4;
	const int  SPEED = 100;

	public void Set(float score, Vector3 position)
	{
		UILabel label = GetComponent<UILabel>();
		label.text = "+" + score.ToString();
		screenPos = Camera.main.WorldToScreenPoint(position);
		// Offsets are measured from the screen center because the label is placed by
		// localPosition.
		screenPos = new Vector3(screenPos.x-Screen.width*0.5f,screenPos.y-Screen.height*0.5f,0);
	}

	void Start ()
	{ 
		label = GetComponent<UILabel>();
		label.enabled = false;
	}

	void Update()
	{
		//ラベルを表示
		if (!label.enabled) {
			label.enabled = true;
		}
		
		//文字を上に移動
		screenPos.y += Time.deltaTime*SPEED;
		transform.localPosition = screenPos;
		
		//時間がたてば消滅
		killTime -= Time.deltaTime*SPEED;
		if (killTime <= 0) {
			Destroy (gameObject);
		}
	}
}
