using UnityEngine;

/// <summary>
/// Holds one background per level (0 to 7; 7 is the game-clear one) and shows the one for the
/// current level.
/// </summary>
public class Background : MonoBehaviour {
	public GameObject[] levelBackgrounds;

	public int Level {
		set {
			for (int i = 0; i < levelBackgrounds.Length; i++) {
				levelBackgrounds[i].SetActive(i == value);
			}
		}
	}
}
