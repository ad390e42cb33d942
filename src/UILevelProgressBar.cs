/*
 * Shows eight dots under a Dots child. At start it activates one dot for each saved highest level
 * and runs the color tween on the first level dots. level is 3 unless SetLevel ran before Start.
 * Example: with highlevel 5 and level 2, dots 1 to 5 show and dots 1 and 2 tween.
 */
using UnityEngine;

public class UILevelProgressBar : MonoBehaviour {
	private GameObject[] dots;
	
	private int highLevel;
	private int level = 3;
	
	void Start () {
		// A missing key reads as 0, so no dots are activated.
		highLevel = PlayerPrefs.GetInt ("highlevel");
		
		Transform t = transform.FindChild ("Dots");
		
		dots = new GameObject[8];
		for (int i = 0; i <= 7; i++) {
			dots[i] = t.FindChild ("Dot" + (i+1)).gameObject;
		}

		for (int i = 0; i < highLevel; i++) {
			dots[i].SetActive(true);
		}
		
		for (int i = 0; i < level; i++) {
			UIProgressBarTweenColor uiProgressBarTweenColor = dots[i].GetComponent<UIProgressBarTweenColor> ();
			if (uiProgressBarTweenColor != null) {
				uiProgressBarTweenColor.enabled = true;
				uiProgressBarTweenColor.Show();
			}
		}
	}

	public void SetLevel(int level){
		this.level = level;
	}
}
