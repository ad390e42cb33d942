/*
 * Runs one two-player session: it loads a level asset, spawns hazards wave by wave along tweened
 * paths, brings in a boss once every wave is spawned and cleared, then advances to the next level
 * asset or ends the game. SpawnWaves writes the current wave, hazard set and spawn path into
 * fields that MakePlugVector3Path then reads, so a path is built only after those fields are set.
 * Update polls the hazard, boss and player lists each frame and runs the level banner and
 * game-over timers. Pause toggles Time.timeScale, which also freezes those timers and the spawn
 * waits, and Health reports kills through AddScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// One hazard type a wave may spawn; speed goes to a speed-based tween, so it is distance per
/// second along the path rather than a duration.
/// </summary>
[System.Serializable]
public class HazardData
{
	public GameObject hazard;
	public float speed = 7.0f;
}

[System.Serializable]
public class SpawnPath
{
	public int startPosition;	// 0:TOP, 1:LEFT, 2:RIGHT
	public int attackPlayer;	// 0:Player0, 1:Player1
	public int difficulty;
}

/// <summary>
/// One wave: after startWait seconds it spawns hazardCount hazards, spawnWait seconds apart, each
/// with a random hazards entry and a random spawnPaths entry, so both arrays need entries whenever
/// hazardCount is above zero.
/// </summary>
[System.Serializable]
public class SpawnData
{
	public SpawnPath[] spawnPaths;
	public float	startWait;
	public float	spawnWait;
	public int		hazardCount;
	public HazardData[] hazards;
}

[System.Serializable]
public class BossData
{
	public GameObject hazard;
	public Vector3 startPosition;
	public float startTime;

}
/// <summary>
/// A level asset; the controller reads spawns and Boss.hazard from the levelDataList entry at the
/// current level index.
/// </summary>
public class GameLevelScriptableObject : ScriptableObject
{
	public int levelID;
	public SpawnData[] spawns;
	public BossData	 Boss;
	public int	maxScore;
 
}

public class GameController : MonoBehaviour {

	const float SPEED = 100.0f;
	public bool	showLeaderboard = true;										// リーダーボード表示フラグ

	public Background	bg;
	public Camera		mainCamera;
	public GameObject	gameoverWindow;									// GameOverWindowのインスタンス
	public GameObject	pauseWindow;									// PauseWindowのインスタンス
	public GameObject	gameUIRoot;
	public bool			showAd = true;									// AD表示フラグ
	/// <summary>
	/// Indexed by SpawnPath.startPosition; entry 0 (top) also sets the spread used for side spawns.
	/// </summary>
	public	Vector3[]			spawnValues;
	public Vector3[]			playerPosition;							// プレイヤーのいる場所を格納。実質アーケードにプレイヤー数に合わせて配置用
	public float		gameoverWaitTime = Screen.height / 2;			// ゲームオーバーになってからゲームオーバー処理を開始するまでの時間
	public UILabel 		scoreText;										// スコアUI
	public UILabel		pauseScoreText;									// ポーズ画面の現在のスコア表示UI
	public UILabel		gameLevelText;
	public UILabel		gameClearText;

	private GameLevelScriptableObject		levelData;
	private SpawnData[]					spawns;
	private	SpawnData					spawn;
	private HazardData[]				hazards;
	private	SpawnPath[]					spawnPaths;
	private	SpawnPath					spawnPath;
	private List<GameObject>			players 	= new List<GameObject>();	// Playerを格納
	private List<GameObject>			hazardList	= new  List<GameObject>();	// Hazardを格納
	private	List<GameObject>			bossList	= new List<GameObject>();
    private int				        	score;										// 現在のスコア		
	private int							highScore;									// ストレージに保存されているハイスコア
	private int							startLevel;
	/// <summary>
	/// Zero-based index into levelDataList; the level label, the banner and the stored high level
	/// all use level+1.
	/// </summary>
	private	int							level;
	private	bool						gameOver;                                   // ゲームオーバーしているかどうか
	private	bool						isPause;									// ポーズ中かどうか
	/// <summary>
	/// Set while the current level's boss is alive; cleared on level advance, or by GameOver once
	/// the boss has been sent off.
	/// </summary>
	private bool						bossFlg;
	/// <summary>
	/// Set by SpawnWaves after its last wave; together with an empty hazardList it lets Update
	/// spawn the boss.
	/// </summary>
	private bool						hazardFlg;
	private	float						showTime		= Screen.height / 2;		// レベル表示の時間
	private	float							showTimeLeft;
	private	float							gameoverWaitTimeLeft;
	private SoundManager					sm;
	private GPGTool							gpg;										// Google Play Game サービストゥールクラス
	private	bool						isRegisterScore;							// ハイスコアを発行したか
	private	Admob						admob;
	private SocialShare					socialShare;
	/// <summary>
	/// Set once a recording starts; ShareClicked then plays back the recording instead of posting
	/// text.
	/// </summary>
	private	bool						movieAvailable = false;
	[SerializeField] private GameLevelScriptableObject[]	levelDataList;
	
	[System.Serializable]
	public class Path
	{
		public Vector3[] Points;
	}

	[System.Serializable]
	public class PathByDifficulty
	{
		public Path[]	paths;
	}

	[System.Serializable]
	public class PathByAttackPlayerAndDifficulty
	{
		public PathByDifficulty[]	pathsByDifficulty;
	}


	/// <summary>
	/// Indexed first by SpawnPath.attackPlayer, then by difficulty, after which one path is picked
	/// at random.
	/// </summary>
	public PathByAttackPlayerAndDifficulty[]	hazardPaths;

	private	PathByDifficulty[]		pathsByDifficulty;
	private	Path[]					paths;
	public	Path					bossExitPath;

	/// <summary>
	/// Static, so it outlives scene reloads: HOTween is initialized once per run even though each
	/// reload creates a new controller.
	/// </summary>
	private static bool hotweenFlg = false;

    // ------------------------------------------------
    // Name : Start
    // Desc : 初期化処理
    // ------------------------------------------------
    void Start()
    {
		/// Hotweenのクラス初期化
		if( hotweenFlg==false ){
			HOTween.Init (true, false, false);
			hotweenFlg = true;
		}
		score					= 0;					// 現在のスコア
		UpdateScore ();
		isRegisterScore			= false;				// ハイスコアを登録したか
		highScore				= PlayerPrefs.GetInt("highscore", 0);		// ストレージからハイスコアを取得
		level					= startLevel;
		UpdateLevel ();
		levelData				= levelDataList[level];
		spawns					= levelData.spawns;
		// StartCoroutine runs SpawnWaves up to its first yield, the startWait of the first wave,
		// so no hazard appears before that wait.
		StartCoroutine(SpawnWaves());

		showTimeLeft = showTime;
		gameoverWaitTimeLeft = gameoverWaitTime;

		// Player 0 gets x from 0.1W to 0.4W and player 1 from 0.6W to 0.9W, each with y from 0 to
		// half the screen height; with W=1000 that is 100–400 and 600–900, leaving 200 pixels
		// between them.
		float	edge = 0.1f;

		
		{
			GameObject prefab = Resources.Load("Prefabs/Player/Player0") as GameObject;
			if (null == prefab)
			{
				return;
			}

			GameObject clone = Instantiate(prefab, playerPosition[0], Quaternion.identity) as GameObject;

			PlayerController playerCntl = clone.GetComponent<PlayerController>();

			playerCntl.playerID = 0;
			playerCntl.uiArea = new Rect(Screen.width * edge, 0, Screen.width * (0.5f - edge*2), Screen.height*0.5f );
			// Update checks this list each frame, and losing either player ends the game.
			players.Add(clone);
		}

		{
			GameObject prefab = Resources.Load("Prefabs/Player/Player1") as GameObject;
			if (null == prefab)
			{
				return;
			}

			GameObject clone = Instantiate(prefab, playerPosition[1], Quaternion.identity) as GameObject;
			PlayerController playerCntl = clone.GetComponent<PlayerController>();

			playerCntl.playerID = 1;
			playerCntl.uiArea = new Rect(Screen.width * (0.5f + edge), 0, Screen.width * (0.5f - edge*2), Screen.height*0.5f );
			players.Add(clone);
		}

		GameObject sma = GameObject.FindGameObjectWithTag("SoundManager");
		sm = sma.GetComponent<SoundManager>();
		sm.PlayBgm("twin_bgm_battle", 0);


		// The social object is optional; gpg and admob are fetched only when their flags are set
		// and stay null otherwise, which later code checks for.
		GameObject socialController = GameObject.Find("SocialController");
		if( null != socialController ){
			if( showLeaderboard ){
				gpg = socialController.GetComponent<GPGTool>();
			}
			if( showAd ){
				admob = socialController.GetComponent<Admob>();
				admob.RequestInterstitial();
			}
			socialShare = socialController.GetComponent<SocialShare>();
		}


		// The record button is shown only when the device supports recording.
		if( true == Everyplay.IsRecordingSupported() && true == Everyplay.IsSupported() ){
			Everyplay.SetLowMemoryDevice(true);
			gameUIRoot.transform.FindChild("RecordButton").gameObject.SetActive(true);
		}


	}

	
	// ------------------------------------------------
	// Name : Update
	// Desc : 毎フレーム
	// ------------------------------------------------
	private void	Update()
	{
		// Destroyed Unity objects compare equal to null, so this drops hazards that were killed or
		// removed since the last frame.
		hazardList.RemoveAll(item => null == item);

		// The boss spawns only after all waves are spawned and every hazard from them is gone;
		// bossFlg stops a second spawn.
		if( false==gameOver && false==bossFlg && true==hazardFlg && hazardList.Count <= 0 ){

			GameObject go = (GameObject)Instantiate(levelData.Boss.hazard,new Vector3(0.0f,0.0f,10.0f),Quaternion.identity) ;
			go.name = "boss";
			bossList.Add(go);
			bossFlg = true;
			sm.PlayBgm("twin_bgm_bossbattle", 0);
		}
		
		bossList.RemoveAll(item=>null==item);

		// Boss defeated: move to the next level asset if one exists; on the last level GameClear
		// runs instead, and since bossFlg stays set it is called again each frame, with its
		// activeSelf check limiting the window setup to the first call.
		if( true==bossFlg && bossList.Count==0 ){
			if (level + 1 < levelDataList.Length) {
				level++;
				sm.PlayBgm("twin_bgm_battle", 0);
				UpdateLevel();
				// Stores the 1-based level reached; index 2 stores 3.
				StoreHighLevel(level+1);
				if (null != bg) {
					bg.Level = level;
				}
				levelData 	= levelDataList[level];
				spawns		= levelData.spawns;
				// Clearing hazardFlg after starting the coroutine still works, because the new
				// SpawnWaves yields on its first startWait before it can set the flag.
				StartCoroutine(SpawnWaves());
				hazardFlg = false;
				bossFlg = false;
				gameClearText.text = "Level " + (level+1).ToString();
				if( false == gameClearText.enabled ){
					gameClearText.enabled = true;
				}
			}
			else if(level+1 == levelDataList.Length){
				GameClear();
			}
		}

		// Banner timer: showTime is Screen.height/2, decremented by deltaTime×100, so on a
		// 1080-pixel-tall screen the banner shows for 540/100 = 5.4 seconds, then resets for the
		// next level.
		if( true == gameClearText.enabled ){
			showTimeLeft -= Time.deltaTime * SPEED;
			if( showTimeLeft <= 0.0 ){
				gameClearText.enabled = false;
				showTimeLeft = showTime;
			}
		}


		players.RemoveAll(item => null == item);

		// Both players start in the list, so a count of one or less means one was lost; the
		// survivor is exploded and destroyed as well, and setting gameOver makes this run once.
		if (false == gameOver && players.Count <= 1)
		{

			foreach(GameObject g in players)
			{
				
				
				PlayerController	controller = g.GetComponent<PlayerController>();
				if( null != controller ){
					controller.CreateExplosion();
				}
				
				Destroy(g);
				
			}
			sm.PlayBgm("twin_me_gameover", 0);
			gameOver = true;
		}

		// Gameoverになってからゲームオーバー画面を表示するまでの待ち時間
		if (false == isPause && true == gameOver)
		{
			// The same countdown as the banner gives gameoverWaitTime/100 seconds of unpaused play
			// before GameOver, which is then called again on every later frame.
			gameoverWaitTimeLeft -= Time.deltaTime * SPEED;
			
			// 待ち時間が0になったらゲームオーバー処理
			if (gameoverWaitTimeLeft <= 0)
			{
				GameOver();
			}
		}
	}
	
	// ------------------------------------------------
	// Name : SpawnWaves
	// Desc : 指定時間ごとに敵を生成
	// ------------------------------------------------
	IEnumerator SpawnWaves()
	{
		// Each wave writes spawn, hazards and spawnPaths into fields; spawnPath is chosen for each
		// hazard and read by MakePlugVector3Path, so it must be set before the tween is created.
		for (int i = 0; i < spawns.Length; i++)
		{
			spawn = spawns[i];
			hazards = spawn.hazards;
			spawnPaths = spawn.spawnPaths;

			yield return new WaitForSeconds(spawn.startWait);

			// WaitForSeconds uses scaled time, so a pause (timeScale 0) also stalls spawning.
			for (int j = 0; j < spawn.hazardCount; j++)
			{
	
				// Game over ends this wave, and the check below skips later waves, leaving
				// hazardFlg unset so no boss appears.
				if (gameOver)
				{
					break;
				}
				HazardData hazardInfo = hazards[Random.Range(0, hazards.Length)];
				spawnPath = spawnPaths[Random.Range(0, spawnPaths.Length)];

				int				spawnDirection	= spawnPath.startPosition;
				Vector3			spawnValue		= spawnValues[spawnDirection];
				Vector3			spawnPosition;

				// Side spawns keep x and y and pick z around the side point, with a half-width
				// equal to its distance from the top spawn's z: top z 16 and side z 6 give a z
				// between -4 and 16. Top spawns keep y and z and pick x between -x and x.
				switch ( spawnDirection ) 
				{
					case 1:	// LEFT
					case 2:	// RIGHT
						spawnPosition	= new Vector3(spawnValue.x, spawnValue.y, Random.Range(spawnValue.z - (spawnValues[0].z - spawnValue.z), spawnValue.z + (spawnValues[0].z - spawnValue.z)));
						break;
					
					case 0:	// TOP
					default:
						spawnPosition	= new Vector3(Random.Range(-spawnValue.x, spawnValue.x), spawnValue.y, spawnValue.z);
						break;
				}


				GameObject hazardObj = Instantiate(hazardInfo.hazard, spawnPosition, Quaternion.identity) as GameObject;
				hazardList.Add(hazardObj);

				Transform	objTrans = hazardObj.transform;
				
				objTrans.position = spawnPosition;

				// Speed-based tween along a curved path from hazardPaths, facing its direction of
				// travel and restarting forever, so the hazard leaves only when it is destroyed.
				HOTween.To(objTrans, hazardInfo.speed, new TweenParms()
				           .Prop("position", MakePlugVector3Path().OrientToPath(Axis.X | Axis.Y | Axis.Z))
				           .SpeedBased()
				           .Loops(-1, LoopType.Restart)
				           .Ease(EaseType.Linear)
				           );



				yield return new WaitForSeconds(spawn.spawnWait);
			}

			if( true==gameOver ){
				break;
			}

			// Only the final wave sets hazardFlg, and only after its last spawnWait has passed.
			if( i == spawns.Length-1 ){
				hazardFlg = true;
			}
		}
	}				// SpawnWaves()
	

	// ------------------------------------------------
	// Name : AddScore
	// Desc : スコアを追加
	// ------------------------------------------------
	public void AddScore(int newScore)
	{
		// Called by Health when an enemy dies; both score labels are refreshed.
		score += newScore;
		UpdateScore();
	}

	
	// ------------------------------------------------
	// Name : UpdateScore
	// Desc : スコア更新表示
	// ------------------------------------------------
	private void UpdateScore()
	{
		scoreText.text = score.ToString();
		pauseScoreText.text = score.ToString();
	}

	
	// ------------------------------------------------
	// Name : StoreHighScore
	// Desc : ハイスコアをストレージに保存
	// ------------------------------------------------
	private void StoreHighScore(int newHighScore)
	{
		// Re-reads storage so the comparison is against the saved value, writes only a larger
		// score, and leaves highScore as the best of the two.
		highScore = PlayerPrefs.GetInt("highscore", 0);
		if (newHighScore > highScore)
		{
			PlayerPrefs.SetInt("highscore", newHighScore);
			highScore = newHighScore;
		}

	}

	// ------------------------------------------------
	// Name : StoreHighLevel
	// Desc : 到達レベルをストレージに保存
	// ------------------------------------------------
	private void StoreHighLevel(int newHighLevel)
	{
		// Defaults to 1, so reaching the second level (argument 2) is the first value that gets
		// written.
		int highLevel = PlayerPrefs.GetInt("highlevel", 1);
		if (newHighLevel > highLevel)
		{
			PlayerPrefs.SetInt("highlevel", newHighLevel);
		}
	}

	private void UpdateLevel()
	{
		gameLevelText.text = (level + 1).ToString();
	}

	// ------------------------------------------------
	// Name : Pause
	// Desc : ポーズ
	// ------------------------------------------------
	private void Pause()
	{
		// 一時停止フラグの値と時間の倍率をコントロール
		if (0 < Time.timeScale)
		{
			// Toggles by the current scale: any positive value pauses, zero resumes at 1; with
			// timeScale 0, deltaTime is 0, so the Update timers freeze.
			Time.timeScale = 0;
			isPause = true;
		}

		else
		{
			Time.timeScale = 1;
			isPause = false;
		}
	}

	public void PauseClicked()
	{
		Pause();

		if (null != pauseWindow && false == pauseWindow.activeSelf)
		{
			pauseWindow.SetActive(true);
		}

		// Fills the pause window with the live score and the stored high score, then turns off the
		// colliders of every PauseButton-tagged object so it cannot be pressed again while paused.
		pauseWindow.transform.FindChild("Score").GetComponent<UILabel>().text = score.ToString();

		pauseWindow.transform.FindChild("HighScore").GetComponent<UILabel>().text = highScore.ToString();


		GameObject[]  pauseButtons = GameObject.FindGameObjectsWithTag("PauseButton");
		foreach( GameObject pauseButton in pauseButtons ){
			pauseButton.GetComponent<SphereCollider>().enabled = false;
		}
	}

	public void ResumeClicked()
	{
		Pause ();
		if (null != pauseWindow && true == pauseWindow.activeSelf)
		{
			pauseWindow.SetActive(false);
		}
		// Turns those colliders back on.
		GameObject[]  pauseButtons = GameObject.FindGameObjectsWithTag("PauseButton");
		foreach( GameObject pauseButton in pauseButtons ){
			pauseButton.GetComponent<SphereCollider>().enabled = true;
		}
	}

	public void GoHomeClicked()
	{
		// timeScale carries over across scene loads, so a paused game is resumed before leaving.
		if( isPause ){
			Pause();
		}
		Application.LoadLevel("title");
	}

	public void RecordClicked(){
		// Sets the two flags that ShareClicked checks and swaps the record button for the stop
		// button.
		Everyplay.StartRecording();
		gameUIRoot.transform.FindChild("RecordButton").gameObject.SetActive(false);
		gameUIRoot.transform.FindChild("StopRecordButton").gameObject.SetActive(true);
		if( null != socialShare ){
			socialShare.shareWithEveryplay = true;
		}
		movieAvailable = true;
	}

	public void StopRecordClicked(){
		Everyplay.StopRecording();
		// Tags the clip with the zero-based level index and the score, then plays it back.
		Everyplay.SetMetadata("level", level);
		Everyplay.SetMetadata("score", score);
		Everyplay.PlayLastRecording();
		gameUIRoot.transform.FindChild("StopRecordButton").gameObject.SetActive(false);
		gameUIRoot.transform.FindChild("RecordButton").gameObject.SetActive(true);
	}

	public void ResetClicked()
	{
		// When an interstitial is ready, only the ad is shown here; AdmobCallback does the same
		// unpause and reload that the else branch does right away.
		if( showAd && admob != null && admob.IsInterstitialLoaded() ){
			admob.ShowInterstitial();
		}
		else{
			if( isPause ){
				Pause();
			}

			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void AdmobCallback()
	{
		print ("AdmobCallbackisreached.");
		if( isPause ){
			Pause();
		}
		
		Application.LoadLevel(Application.loadedLevel);
	}

	public void ShareClicked(){
		// A clip recorded in this session is shared when possible; otherwise a text message with
		// the stored high score is posted, when the title's SocialShare is there.
		if( movieAvailable && null != socialShare && socialShare.shareWithEveryplay ){
			Everyplay.PlayLastRecording();
		}
		else if( null != socialShare ){
			string storeUrl = "https://play.google.com/store/apps/details?id=net.obtebex.itwinlight";
			
			string shareMessage = "My score is " + PlayerPrefs.GetInt("highscore", 0) + ". Beat your score on Twinlight! #Twinlight " + storeUrl;
			socialShare.Share(shareMessage, string.Empty, string.Empty, "en");
			
		}
	}



	public void GameOver()
	{
		// Ends an ongoing recording and tags it as StopRecordClicked does, but does not play it
		// back.
		if( true == Everyplay.IsRecording() ){
			Everyplay.StopRecording();
			Everyplay.SetMetadata("level", level);
			Everyplay.SetMetadata("score", score);
			gameUIRoot.transform.FindChild("StopRecordButton").gameObject.SetActive(false);
			gameUIRoot.transform.FindChild("RecordButton").gameObject.SetActive(true);
		}

		StoreHighScore(score);

		// Update calls GameOver every frame after the wait, so the activeSelf check limits the
		// window fill, button disabling and ad request to the first call.
		if( null != gameoverWindow && false == gameoverWindow.activeSelf ){

			gameoverWindow.transform.FindChild("ScoreText").GetComponent<UILabel>().text = score.ToString();
			gameoverWindow.transform.FindChild("HighScoreText").GetComponent<UILabel>().text = highScore.ToString();
			// The progress bar receives the 1-based level.
			gameoverWindow.transform.FindChild("ProgressBar").GetComponent<UILevelProgressBar>().SetLevel(level+1);
			
			gameoverWindow.SetActive(true);

			GameObject[]  pauseButtons = GameObject.FindGameObjectsWithTag("PauseButton");
			foreach( GameObject pauseButton in pauseButtons ){
				pauseButton.GetComponent<SphereCollider>().enabled = false;
			}

			if( showAd && admob != null){
				admob.RequestInterstitial();
			}
		}

		// Submits highScore, which after StoreHighScore is the stored best and not always this
		// run's score; isRegisterScore limits it to once per scene.
		if( showLeaderboard && gpg != null && !isRegisterScore ){
			gpg.RegisterScore (highScore, false);
			isRegisterScore = true;
		}

		// ボスが残っていたら退場させる
		if( true==bossFlg ){
			// The boss state machine is turned off so only the tween moves the boss along
			// bossExitPath, an open curved path taking 2 seconds per loop and repeating forever.
			foreach( GameObject go in bossList ){
				go.GetComponent<PlayMakerFSM>().enabled = false;
				PlugVector3Path	plug = new PlugVector3Path( bossExitPath.Points, false, PathType.Curved );
				HOTween.To(go.transform, 2.0f, new TweenParms()
				           .Prop("position", plug.OrientToPath(Axis.X | Axis.Y | Axis.Z))
				           .Loops(-1, LoopType.Restart)
				           .Ease(EaseType.Linear)
				           );
			}
			// Cleared so the exit tween is added once, though GameOver runs every frame.
			bossFlg = false;
		}
		// Removes any boss HP bars still in the scene.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("BossHPBar");
		if( null!=gos && gos.Length!=0 ){
			foreach( GameObject go in gos ){
				Destroy(go);
			}
		}

	}

	public void GameClear()
	{

		if( true == Everyplay.IsRecording() ){
			Everyplay.StopRecording();
			Everyplay.SetMetadata("level", level);
			Everyplay.SetMetadata("score", score);
			gameUIRoot.transform.FindChild("StopRecordButton").gameObject.SetActive(false);
			gameUIRoot.transform.FindChild("RecordButton").gameObject.SetActive(true);
		}

		StoreHighScore(score);

		if( null != gameoverWindow && false == gameoverWindow.activeSelf ){
			
			gameoverWindow.transform.FindChild("ScoreText").GetComponent<UILabel>().text = score.ToString();
			gameoverWindow.transform.FindChild("HighScoreText").GetComponent<UILabel>().text = highScore.ToString();
			gameoverWindow.transform.FindChild("ProgressBar").GetComponent<UILevelProgressBar>().SetLevel(level+1);
			
			gameoverWindow.SetActive(true);
			
			GameObject[]  pauseButtons = GameObject.FindGameObjectsWithTag("PauseButton");
			foreach( GameObject pauseButton in pauseButtons ){
				pauseButton.GetComponent<SphereCollider>().enabled = false;
			}
			
			if( showAd && admob != null){
				admob.RequestInterstitial();
			}


			// players may still hold destroyed entries, because Update clears that list only after
			// this call, hence the null skip.
			foreach(GameObject g in players)
			{
				if (null == g)
				{
					continue;
				}
				
				
				PlayerController controller = g.GetComponent<PlayerController>();
				if( null != controller ){
					controller.Stop();
				}
				
			}

			if (null != bg) {
				bg.Level = 7;
			}
			sm.StopBgm();

		}
		GameObject[] gos = GameObject.FindGameObjectsWithTag("BossHPBar");
		if( null!=gos && gos.Length!=0 ){
			foreach( GameObject go in gos ){
				Destroy(go);
			}
		}
	}

	/// <summary>
	/// Reads the spawnPath set by SpawnWaves: attackPlayer 1 and difficulty 0 pick a random entry
	/// from hazardPaths[1].pathsByDifficulty[0].paths and build an open curved path from it,
	/// overwriting pathsByDifficulty and paths along the way.
	/// </summary>
	private PlugVector3Path MakePlugVector3Path()
	{
		pathsByDifficulty = hazardPaths[spawnPath.attackPlayer].pathsByDifficulty;
		paths	= pathsByDifficulty[spawnPath.difficulty].paths;
		return new PlugVector3Path( paths[Random.Range(0, paths.Length)].Points, false, PathType.Curved );
	}
}
