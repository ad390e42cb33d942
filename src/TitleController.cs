/*
 * Runs the title screen. It starts loading the game scene in the background but holds back its
 * activation. Start tries a sign-in, scrolls the background for two seconds and then lets the
 * loaded scene activate. The high-score and credit buttons fade the title and buttons and set a
 * flag that ShowHighScoreWindow and ShowCreditWindow check before opening their window.
 * HomeClicked restores the title and buttons and closes whichever window was open.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TitleController : MonoBehaviour {
	public BGScroller bgScroller;
	public AudioClip audioClip;

	public GameObject topUiRoot;
	public GameObject gameUI;

	public bool showShare = true;
	
	private AsyncOperation async;

	private bool isScroll;
	private bool isHighScoreClicked = false;
	private bool isCreditClicked = false;
	private bool isLoginSuccess = false;
	private GPGTool gpg;
	private SocialShare socialShare;

	void Start(){
		// Activation stays off so the load can finish while the title plays; RunRoiScene turns it
		// back on.
		async = Application.LoadLevelAsync ("main_roi");
		async.allowSceneActivation = false;
	}

	void Awake(){
		GameObject socialControllerObj = GameObject.Find ("SocialController");
		gpg = socialControllerObj.GetComponent<GPGTool> ();
		// The SocialController object is carried into the loaded scene along with its GPGTool and
		// SocialShare components.
		DontDestroyOnLoad (socialControllerObj);

		if (showShare) {
			// ShareClicked uses socialShare, which is looked up only when showShare is on.
			socialShare = socialControllerObj.GetComponent<SocialShare>();
		}

	}

	void Update () {
		// Starts loading here if no load has been started yet.
		if (async == null) {
			async = Application.LoadLevelAsync ("main_roi");
		}
	}
	
	void RunRoiScene(){
		async.allowSceneActivation = true;
	}

	public void StartClicked () {
		if (!isLoginSuccess) {
			// The sign-in is retried on each start press until Login returns true.
			isLoginSuccess = gpg.Login();
		}

		// isScroll is never cleared, so the scene switch is scheduled only once, however often
		// start is pressed.
		if (!isScroll) {
			isScroll = true;
			bgScroller.scrollSec = 2.0f;
			bgScroller.enabled = true;
			
			// The 2-second delay equals scrollSec above, so the scene activates when the
			// background scroll ends.
			Invoke ("RunRoiScene", 2.0f);
			DisableButtons ();
		}
	}
	
	public void HighScoreClicked () {
		DisableButtons ();
		InvisibleTitle ();
		isHighScoreClicked = true;
		// Fills the window from saved prefs, with the score defaulting to 0 and the level to 1,
		// but does not open it; ShowHighScoreWindow opens it only after the flag above is set.
		topUiRoot.transform.FindChild ("HighScoreWindow/HighScoreText").GetComponent<UILabel> ().text
			= PlayerPrefs.GetInt ("highscore", 0).ToString (); 
		// SetLevel only stores the level; UILevelProgressBar reads it in its Start, which runs
		// when the window is first activated.
		topUiRoot.transform.FindChild ("HighScoreWindow/ProgressBar").GetComponent<UILevelProgressBar> ().SetLevel(PlayerPrefs.GetInt ("highlevel", 1));
	}
	
	public void ShowHighScoreWindow () {
		if (isHighScoreClicked) {
			topUiRoot.transform.FindChild ("HighScoreWindow").gameObject.SetActive (true);
		}
	}
	
	public void HomeClicked () {
		EnableButtons ();
		gameUI.transform.FindChild ("Title").gameObject.SetActive(true);
		// Alpha is set back to full after InvisibleTitle's fade.
		gameUI.transform.FindChild ("Title").GetComponent<SpriteRenderer> ().color = new Color(1, 1 , 1, 1);
		gameUI.transform.FindChild ("Background0_light").gameObject.SetActive(true);
		if (isHighScoreClicked) {
			topUiRoot.transform.FindChild ("HighScoreWindow").gameObject.SetActive (false);
			isHighScoreClicked = false;
		}
		if (isCreditClicked) {
			topUiRoot.transform.FindChild ("CreditWindow").gameObject.SetActive (false);
			isCreditClicked = false;
		}
	}
	
	public void CreditClicked () {
		DisableButtons ();
		InvisibleTitle ();
		isCreditClicked = true;
	}
	
	public void ShowCreditWindow () {
		if (isCreditClicked) {
			topUiRoot.transform.FindChild ("CreditWindow").gameObject.SetActive (true);
		}
	}
	
	public void ShareClicked () {
		string appUrl = "https://play.google.com/store/apps/details?id=net.obtebex.itwinlight";
		// The message embeds the saved high score and the app link, so the separate url and
		// related fields are left empty.
		string text = "My score is " + PlayerPrefs.GetInt ("highscore", 0).ToString () + ". Beat your score on Twinlight! #Twinlight " + appUrl;
		socialShare.Share (text, string.Empty, string.Empty, "en");
	}
	
	public void LeaderBoardClicked () {
		// Registers the saved high score, then opens the leaderboard.
		gpg.RegisterScore(PlayerPrefs.GetInt ("highscore", 0), false);
		gpg.ShowMyLeaderBoard();
	}
	
	/// <summary>
	/// Unlike InvisibleTitle, this hides the title and light background outright; HomeClicked
	/// reactivates both.
	/// </summary>
	public void DisableTitleAll () {
		gameUI.transform.FindChild ("Title").gameObject.SetActive(false);
		gameUI.transform.FindChild ("Background0_light").gameObject.SetActive(false);
	}
	
	private void InvisibleTitle () {
		gameUI.transform.FindChild ("Title").GetComponent<TweenAlpha> ().enabled = true;
	}
	
	private void DisableButtons () {
		// The buttons fade through TweenAlpha and stop taking clicks; EnableButtons undoes both by
		// setting sprite alpha back to 1.
		topUiRoot.transform.FindChild ("Buttons/StartButton").GetComponent<TweenAlpha> ().enabled = true;
		topUiRoot.transform.FindChild ("Buttons/HighScoreButton").GetComponent<TweenAlpha> ().enabled = true;
		topUiRoot.transform.FindChild ("Buttons/CreditButton").GetComponent<TweenAlpha> ().enabled = true;
		
		topUiRoot.transform.FindChild ("Buttons/StartButton").GetComponent<UIButton> ().enabled = false;
		topUiRoot.transform.FindChild ("Buttons/HighScoreButton").GetComponent<UIButton> ().enabled = false;
		topUiRoot.transform.FindChild ("Buttons/CreditButton").GetComponent<UIButton> ().enabled = false;
	}
	
	private void EnableButtons () {
		topUiRoot.transform.FindChild ("Buttons/StartButton").GetComponent<UISprite >().alpha = 1.0f;
		topUiRoot.transform.FindChild ("Buttons/HighScoreButton").GetComponent<UISprite >().alpha = 1.0f;
		topUiRoot.transform.FindChild ("Buttons/CreditButton").GetComponent<UISprite > ().alpha = 1.0f;
		
		topUiRoot.transform.FindChild ("Buttons/StartButton").GetComponent<UIButton> ().enabled = true;
		topUiRoot.transform.FindChild ("Buttons/HighScoreButton").GetComponent<UIButton> ().enabled = true;
		topUiRoot.transform.FindChild ("Buttons/CreditButton").GetComponent<UIButton> ().enabled = true;
	}
}
