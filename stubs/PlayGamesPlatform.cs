// A plain stand-in for the Play Games plug-in, not the plug-in: an in-memory platform with no
// server behind it. Sign-in always succeeds; scores and achievements are kept while the app runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private bool signedIn;
		private SortedDictionary<string, long> scores = new SortedDictionary<string, long> ();
		private SortedDictionary<string, double> progress = new SortedDictionary<string, double> ();
		private SortedDictionary<string, int> steps = new SortedDictionary<string, int> ();
		
		public static void Activate ()
		{
			if (!(Social.Active is PlayGamesPlatform))
			{
				Social.Active = new PlayGamesPlatform ();
			}
		}
		
		// The platform is its own local user.
		public ILocalUser localUser
		{
			get { return this; }
		}
		
		public bool authenticated
		{
			get { return signedIn; }
		}
		
		public void Authenticate (Action<bool> callback)
		{
			signedIn = true;
			callback (true);
		}
		
		public void SignOut ()
		{
			signedIn = false;
		}
		
		// Each call below is kept only while signed in, and calls back whether it was.
		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (signedIn && (!scores.ContainsKey (board) || score > scores [board]))
			{
				scores [board] = score;
			}
			callback (signedIn);
		}
		
		public void ReportProgress (string achievementID, double percent, Action<bool> callback)
		{
			if (signedIn)
			{
				progress [achievementID] = Math.Max (percent, progress.GetValueOrDefault (achievementID));
			}
			callback (signedIn);
		}
		
		public void IncrementAchievement (string achievementID, int count, Action<bool> callback)
		{
			if (signedIn)
			{
				steps [achievementID] = steps.GetValueOrDefault (achievementID) + count;
			}
			callback (signedIn);
		}
		
		public void ShowLeaderboardUI (string board)
		{
			Console.WriteLine ("Leaderboard " + board + ": " + (scores.ContainsKey (board) ? "best score " + scores [board] : "no score yet"));
		}
		
		public void ShowAchievementsUI ()
		{
			Console.WriteLine ("Achievements:");
			foreach (KeyValuePair<string, double> p in progress)
			{
				Console.WriteLine ("  " + p.Key + ": " + p.Value + "%");
			}
			foreach (KeyValuePair<string, int> s in steps)
			{
				Console.WriteLine ("  " + s.Key + ": " + s.Value + " steps");
			}
		}
	}
}
