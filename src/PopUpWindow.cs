/*
 * Toggles the assigned window's visibility on each click, and does nothing if no window is
 * assigned.
 */
using UnityEngine;

public class PopUpWindow : MonoBehaviour 
{
	public GameObject popUpWindow;
	
	private void OnClick()
	{
		// ウィンドウが設定されていたら
		if (popUpWindow) {
			// ウィンドウが表示されていたら消す
			if (popUpWindow.activeSelf) {
				popUpWindow.SetActive(false);
			} else {
				popUpWindow.SetActive(true);
			}
		}
	}
}
