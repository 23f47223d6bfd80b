/*
 * These tests drive the game only through Program.Play, the same command path the console host
 * uses. They then check GameController's public fields, the box texts in GUI.boxes, label texts
 * and captured console output. The tests never set PlayerPrefs.path, so each reset loads no file
 * and every write stays in memory. Most tests must first call Menu, which runs the first frame and
 * dismisses the sign-in notice before any button is tapped.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene, freshly built with empty prefs, through the commands a
/// player types.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this initializer rebuilds the scene every
	/// time. Build's Engine.Reset clears the static objects, GUI lists, social platform and prefs
	/// left over from the previous test.
	/// </summary>
	private GameController game = Scene.Build ();
	
	private void Play (string command)
	{
		// Play returns false for an unknown command, so a mistyped command fails the test instead
		// of silently doing nothing.
		Assert.True (Program.Play (game, command));
	}
	
	// What the command printed.
	private string Said (string command)
	{
		TextWriter output = Console.Out;
		StringWriter said = new StringWriter ();
		Console.SetOut (said);
		// The finally block restores the real console even when Play's assertion throws; without
		// it, later output would go to a discarded writer.
		try
		{
			Play (command);
		}
		finally
		{
			Console.SetOut (output);
		}
		return said.ToString ();
	}
	
	private string Tap (string button)
	{
		// Value throws when the button is off screen, so a test that taps a hidden button fails.
		// For example, StartButton at world (0, 1.5) maps to pixel 540, 1248. The invariant format
		// keeps the dot that Number parses.
		Vector2 p = Scene.ScreenPoint (GameObject.Find (button)).Value;
		return Said (string.Format (CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}
	
	private bool OnScreen (string name)
	{
		return Scene.ScreenPoint (GameObject.Find (name)) != null;
	}
	
	private string Text (string label)
	{
		return GameObject.Find (label).GetComponent<TextMesh> ().text;
	}
	
	// Starts the game and taps the SignedIn notice away.
	private void Menu ()
	{
		Engine.Frame ();
		Play ("tap 10 10");
	}
	
	// Runs until a bill opens, then lets it slide in for the given seconds.
	private void Bill (double settle = 0.25)
	{
		// The loop stops after 6000 frames (100 s) even if no bill opens, so a broken run fails a
		// later assertion instead of hanging.
		for (int i = 0; i < 6000 && !game.dialogOpen; i++)
		{
			Engine.Frame ();
		}
		// The default settle time of 0.25 s becomes 15 frames. Bill(0) sends "wait 0", which runs
		// no frames and leaves the bill still sliding in.
		Play ("wait " + settle.ToString (CultureInfo.InvariantCulture));
	}
	
	[Fact]
	public void StartSignsInThenShowsTheMenuAndTheSavedHighScore ()
	{
		// This is set after Build has reloaded the prefs, so it is the only stored value when the
		// first frame runs.
		PlayerPrefs.SetFloat ("HiScore", 275);
		Engine.Frame ();
		Assert.True (Social.localUser.authenticated);
		Assert.StartsWith ("You have successfully signed into", Assert.Single (GUI.boxes));
		
		Play ("tap 10 10");
		Assert.Equal ("StartMenu", game.gameState);
		Assert.Empty (GUI.boxes);
		Assert.True (OnScreen ("StartButton"));
		Assert.False (OnScreen ("worldPopText") || OnScreen ("rateText") || OnScreen ("ResumeButton"));
		Assert.Equal ("High Score: 275", Text ("highText"));
	}
	
	[Fact]
	public void ARunShowsBillsAndDrainsTheRatingWhileOneWaits ()
	{
		Menu ();
		Tap ("StartButton");
		Assert.Equal ("Running", game.gameState);
		Assert.True (OnScreen ("worldPopText") && OnScreen ("rateText"));
		
		Bill ();
		Assert.Equal (game.poof.dialogSelector (game.dialogChoice), Assert.Single (GUI.boxes));
		double rating = game.rating;
		Play ("wait 3");
		// "wait 3" runs 180 frames; the test requires that to drain exactly 4 rating points.
		Assert.Equal (rating - 4, game.rating);
		Assert.Equal ("Rating: " + game.rating, Text ("rateText"));
	}
	
	[Fact]
	public void ApprovingChangesRatingAndPopulationWithinTheirBounds ()
	{
		Menu ();
		Tap ("StartButton");
		Bill ();
		// Bill 3 (+20 rating, +50%) is under the player's finger: the rating stops at 100.
		game.dialogChoice = 3;
		Play ("right");
		Assert.Equal (100, game.rating);
		// The population starts at 100 here, so the +50% bill gives 150.
		Assert.Equal (150, game.pop);
		// The label only changes on a later frame, so a second of frames runs before it is read.
		Play ("wait 1");
		Assert.Equal ("150", Text ("worldPopText"));
		Assert.Equal ("Rating: " + game.rating, Text ("rateText"));
		
		// Bill 26 halves 150 to 75, and the population is held at 100.
		Bill ();
		game.dialogChoice = 26;
		Play ("right");
		Assert.Equal (100, game.pop);
		
		Play ("wait 2");
		Tap ("PauseButton");
		// As in the pause test, this tap on the pause box quits to the menu, where Achieve can be
		// tapped.
		Play ("tap 360 1824");
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_4: 100%", Tap ("Achieve"));
	}
	
	[Fact]
	public void RejectingChangesNothingAndTheBillLeaves ()
	{
		Menu ();
		Tap ("StartButton");
		Bill ();
		double rating = game.rating, pop = game.pop;
		Play ("left");
		Play ("wait 0.3");
		Assert.False (game.dialogOpen);
		Assert.Empty (GUI.boxes);
		Assert.Equal (rating, game.rating);
		Assert.Equal (pop, game.pop);
	}
	
	[Fact]
	public void GameOverSavesABeatenHighScoreAndPostsTheScore ()
	{
		Menu ();
		Tap ("StartButton");
		// "wait 80" is 4800 frames with no swipes, enough for the run to end by itself.
		Play ("wait 80");
		Assert.Equal ("GAMEOVER", game.gameState);
		Assert.Equal ("GAME OVER (NEW HIGH SCORE OBTAINED!)", Assert.Single (GUI.boxes));
		Assert.Equal (100, PlayerPrefs.GetFloat ("HiScore"));
		Assert.Equal ("High Score: 100", Text ("highText"));
		
		Play ("tap 10 10");
		Assert.Equal ("StartMenu", game.gameState);
		Assert.False (OnScreen ("worldPopText"));
		Assert.Contains ("YOUR_LEADERBOARD_ID: best score 100", Tap ("Leader"));
	}
	
	[Fact]
	public void AGameEqualToTheHighScoreKeepsIt ()
	{
		PlayerPrefs.SetFloat ("HiScore", 100);
		Menu ();
		Tap ("StartButton");
		Play ("wait 80");
		// A score equal to the stored one is not treated as beaten, so the box has no high-score
		// suffix.
		Assert.Equal ("GAME OVER", Assert.Single (GUI.boxes));
		Assert.Equal ("High Score: 100", Text ("highText"));
	}
	
	[Fact]
	public void PauseResumeAndQuitFromThePauseBox ()
	{
		Menu ();
		Tap ("StartButton");
		Bill ();
		Tap ("PauseButton");
		Assert.Equal ("Paused", game.gameState);
		Assert.StartsWith ("GAME PAUSED!", Assert.Single (GUI.boxes));
		double rating = game.rating;
		Play ("wait 3");
		// While paused, the same 180 frames that drain 4 points in a running game leave the rating
		// unchanged.
		Assert.Equal (rating, game.rating);
		
		Tap ("ResumeButton");
		Assert.Equal ("Running", game.gameState);
		Assert.True (OnScreen ("PauseButton"));
		
		Tap ("PauseButton");
		Play ("tap 360 1824");
		Assert.Equal ("StartMenu", game.gameState);
		Assert.True (OnScreen ("StartButton") && OnScreen ("PauseButton"));
		Assert.False (OnScreen ("ResumeButton") || OnScreen ("rateText"));
	}
	
	[Fact]
	public void GoingToTheBackgroundPausesOnlyARunningGame ()
	{
		Menu ();
		// The background command pauses and resumes within one command, so the first check shows
		// that a menu is not turned into a pause.
		Play ("background");
		Assert.Equal ("StartMenu", game.gameState);
		
		Tap ("StartButton");
		Play ("background");
		Assert.Equal ("Paused", game.gameState);
		Assert.True (OnScreen ("ResumeButton"));
	}
	
	[Fact]
	public void ClearingAsksThenClearsOnRightAndKeepsOnLeft ()
	{
		PlayerPrefs.SetFloat ("HiScore", 275);
		Menu ();
		Tap ("ClearButton");
		Assert.StartsWith ("Are you sure", Assert.Single (GUI.boxes));
		Play ("left");
		Assert.Equal ("StartMenu", game.gameState);
		Assert.Equal (275, PlayerPrefs.GetFloat ("HiScore"));
		
		Tap ("ClearButton");
		Play ("right");
		Assert.Equal ("StartMenu", game.gameState);
		// Clearing leaves 100, not 0, as the high score.
		Assert.Equal (100, PlayerPrefs.GetFloat ("HiScore"));
		Assert.Equal ("High Score: 100", Text ("highText"));
	}
	
	[Fact]
	public void InstructionsShowFourPagesThenTheMenu ()
	{
		Menu ();
		Tap ("InstructionButton");
		
		for (int page = 1; page <= 4; page++)
		{
			Assert.Equal ("Instruction" + page, game.gameState);
			Assert.Single (GUI.boxes);
			Play ("tap 10 10");
		}
		Assert.Equal ("StartMenu", game.gameState);
		Assert.Empty (GUI.boxes);
	}
	
	[Fact]
	public void LeaderboardAndAchievementsNeedSignIn ()
	{
		Menu ();
		Assert.Contains ("Leaderboard YOUR_LEADERBOARD_ID", Tap ("Leader"));
		Assert.Contains ("Achievements:", Tap ("Achieve"));
		
		Tap ("SignOut");
		Play ("tap 10 10");
		foreach (string button in new[] { "Leader", "Achieve" })
		{
			// A signed-out player never reaches ShowLeaderboardUI, so its printed line must not
			// appear.
			Assert.DoesNotContain ("Leaderboard", Tap (button));
			Assert.Equal ("NotSignedIn", game.gameState);
			Assert.StartsWith ("You must be signed into", Assert.Single (GUI.boxes));
			Play ("tap 10 10");
		}
	}
	
	[Fact]
	public void SignOutThenInWithTheSignOutButton ()
	{
		Menu ();
		Tap ("SignOut");
		Assert.False (Social.localUser.authenticated);
		Assert.StartsWith ("You have successfully signed out", Assert.Single (GUI.boxes));
		Play ("tap 10 10");
		
		Tap ("SignOut");
		Assert.True (Social.localUser.authenticated);
		Assert.StartsWith ("You have successfully signed into", Assert.Single (GUI.boxes));
		Play ("tap 10 10");
		Assert.Equal ("StartMenu", game.gameState);
	}
	
	// Rejecting each bill at once keeps the rating up, so the run reaches the speed-ups.
	private int TicksIn (double seconds)
	{
		int ticks = game.countTime;
		// Each "left" runs one frame and rejects any open bill. For example, 7.9 s gives 474
		// iterations, and 1/60 s gives exactly one.
		for (int i = 0; i < seconds * 60; i++)
		{
			Play ("left");
		}
		return game.countTime - ticks;
	}
	
	[Fact]
	public void TheClockSpeedsUpAt60And180RunningTicks ()
	{
		Menu ();
		Tap ("StartButton");
		while (game.countTime < 60)
		{
			TicksIn (1 / 60.0);
		}
		Assert.Equal (0.6f, game.timeRepeat);
		// One new schedule, 1 s away: ticks at 1.0, 1.6 ... 7.6 s.
		Assert.Equal (12, TicksIn (7.9));
		
		while (game.countTime < 180)
		{
			TicksIn (1 / 60.0);
		}
		Assert.Equal (0.4f, game.timeRepeat);
		// With ticks every 0.4 s starting 1 s after the speed-up, ticks fall at 1.0, 1.4 ... 7.8
		// s, which makes 18.
		Assert.Equal (18, TicksIn (7.9));
		Assert.Equal ("Running", game.gameState);
	}
	
	[Fact]
	public void SwipesAreIgnoredWhileTheBillSlidesIn ()
	{
		Menu ();
		Tap ("StartButton");
		Bill (0);
		game.dialogChoice = 3;
		// Both swipes come while the bill is still sliding in, so neither one may change the
		// population.
		Play ("right");
		Play ("left");
		Assert.Equal (100, game.pop);
		
		Play ("wait 0.25");
		Assert.True (game.dialogOpen);
		Play ("right");
		Assert.Equal (150, game.pop);
	}
	
	[Fact]
	public void EveryBillThatCanBePickedHasText ()
	{
		Engine.Frame ();
		// Random.Range (1, diaMax) picks 1 to diaMax - 1.
		for (int choice = 1; choice < game.diaMax; choice++)
		{
			Assert.False (string.IsNullOrWhiteSpace (game.poof.dialogSelector (choice)));
			Assert.InRange (game.poof.dialogPopChange (choice), -0.99, 1);
		}
		// This also checks that exactly 64 bills can be picked, matching the table's 64 rows.
		Assert.Equal (64, game.diaMax - 1);
	}
}
