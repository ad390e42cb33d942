// Stand-in for Google Play Games (the sign-in and leaderboard service): the local user signs in when
// asked, each board keeps its best score, and the boards and achievements are printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		internal static PlayGamesPlatform instance;
		Dictionary<string, long> boards = new Dictionary<string, long> ();
		bool signedIn;

		/// <summary>Makes the platform Social.Active.</summary>
		public static void Activate ()
		{
			if (instance == null) instance = new PlayGamesPlatform ();
			Social.Active = instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate (Action<bool> callback)
		{
			signedIn = true;
			Console.WriteLine ("Play Games: signed in");
			callback (true);
		}

		public void SignOut ()
		{
			signedIn = false;
			Console.WriteLine ("Play Games: signed out");
		}

		/// <summary>Keeps the board's best score; fails while signed out.</summary>
		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (signedIn) {
				long best;
				boards[board] = boards.TryGetValue (board, out best) ? Math.Max (best, score) : score;
			}
			callback (signedIn);
		}

		public void ShowLeaderboardUI ()
		{
			foreach (string board in boards.Keys) ShowLeaderboardUI (board);
		}

		public void ShowLeaderboardUI (string board)
		{
			long best;
			Console.WriteLine ("Leaderboard " + board + ": " + (boards.TryGetValue (board, out best) ? best.ToString () : "no score"));
		}

		public void ShowAchievementsUI ()
		{
			Console.WriteLine ("Achievements: none");
		}
	}
}
