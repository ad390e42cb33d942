/*
 * Wraps Google Play Games sign-in, leaderboard score posting, and the leaderboard and achievement
 * UI, on top of Unity's Social API. Each report or UI call first starts a login when loginSuccess
 * is false. It then acts only if Social.localUser.authenticated is already true, so a call made
 * before sign-in completes does nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPGTool : MonoBehaviour {

    private bool isActivate;
    private bool loginSuccess;
    private string leaderboard = "LEADERBOARD_ID";
    public int reportScore = 5;

    void Awake()
    {
        // Makes Play Games the active Social platform, once per instance.
        if (!isActivate)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            isActivate = true;
        }

    }

    //ログイン
    public bool Login()
    {
        // Authentication finishes in the callback, possibly after this method returns. The
        // returned value can therefore still be the result of an earlier attempt, and false on the
        // very first call.
        Social.localUser.Authenticate((bool success) =>
			{
				if (success) {
					loginSuccess = true;
				}
				else {
					loginSuccess = false;
				}
			});

        return loginSuccess;
    }
    //スコア送信
    public void RegisterScore(int score, bool isShowLeaderboard = false)
    {
        //ログインしているかチェック(どっちか)
        if (!loginSuccess)
        {
            Login();
        }
        if (Social.localUser.authenticated)
        {
            // Posts the given score to the id stored in leaderboard; the callback only decides
            // whether to open the UI.
            Social.ReportScore(score, leaderboard, (bool success) =>
            {
                if (success)
                {
                    //スコア送信に失敗したら、リーダーボード表示はしない(引数がfalseなら表示しない)
                    if (isShowLeaderboard)
                    {
                        (Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI(leaderboard);
                    }
                }
            });
        }
    }

    public void ShowLeaderBoard()
    {
        //ログインしているかチェック(どっちか)
        if (!loginSuccess)
        {
            Login();
        }
        if (Social.localUser.authenticated)
        {
            // Opens the platform's general leaderboard list, unlike ShowMyLeaderBoard, which opens
            // the stored id.
            Social.ShowLeaderboardUI();
        }
    }

    //このゲームのリーダーボードを表示
    public void ShowMyLeaderBoard()
    {
        if (!loginSuccess)
        {
            Login();
        }
        if (Social.localUser.authenticated)
        {
            (Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI(leaderboard);
        }
    }


    //完了しているアチーブメントを確認
    public void ShowAchievements()
    {
        if (!loginSuccess)
        {
            Login();
        }
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    //ログアウト
    public void SignOut()
    {
        (Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
        // Cleared so the next report or UI call starts a fresh login.
        loginSuccess = false;

    }
}
