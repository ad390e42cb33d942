/*
 * Opens a tweet-composing web page with the given text, link, related account and language, each
 * URL-escaped into the query string.
 */
using UnityEngine;

public class SocialShare : MonoBehaviour {
	private const string Address = "http://twitter.com/intent/tweet";
	
	public bool shareWithEveryplay = false;

	public void Share(string text, string url, string related, string lang = "en") {
		Application.OpenURL(
			Address +
			"?text=" + WWW.EscapeURL(text) +
			"&url=" + WWW.EscapeURL(url) +
			"&related=" + WWW.EscapeURL(related) +
			"&lang=" + WWW.EscapeURL(lang)
			);
	}

}
