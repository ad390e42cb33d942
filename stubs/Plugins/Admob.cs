// Stand-in for the Admob plug-in (the ad service): an interstitial loads on request, is shown as a
// printed line, and on closing calls AdmobCallback on the object tagged GameController.
using UnityEngine;

public class Admob : MonoBehaviour
{
	bool loaded;

	public void RequestInterstitial () { loaded = true; }
	public bool IsInterstitialLoaded () { return loaded; }

	public void ShowInterstitial ()
	{
		if (!loaded) return;
		loaded = false;
		Debug.Log ("Admob: interstitial shown and closed");
		GameObject.FindGameObjectWithTag ("GameController").SendMessage ("AdmobCallback");
	}
}
