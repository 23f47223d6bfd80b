/*
 * Runs a swipe-to-decide game as a state machine keyed on the string gameState. Start records
 * where the HUD labels and menu buttons sit and parks objects at leaveSpot to hide them. A
 * repeating constantPing timer then spawns bills, drains rating while one is open and ends the run
 * when rating reaches zero. Update eases the displayed population and rating toward their true
 * values and drives the paper slide, while OnGUI draws whichever box gameState selects. The public
 * handlers leftSwiped, rightSwiped and singleTap apply bill effects, move between states and
 * return to the menu through bringMenuBack, with scores and achievements sent through Unity's
 * Social API backed by Google Play Games when the user is authenticated.
 */
using UnityEngine;
using GooglePlayGames;

public class GameController : MonoBehaviour 
{
	/// <summary>
	/// Start falls back to Camera.main when this is unassigned, but singleTap converts taps with
	/// Camera.main directly, not with this field.
	/// </summary>
	public Camera mainCam;
	/// <summary>
	/// True rating, capped at 100 after each approval and lowered by one per timer tick while a
	/// bill is open; the run ends when it reaches zero or below.
	/// </summary>
	public double rating;
	/// <summary>
	/// True population, which is the score: truncated to a whole number and floored at 100 after
	/// each approval.
	/// </summary>
	public double pop;
	public double hipop;
	/// <summary>
	/// Displayed values that Update steps toward pop and rating each frame, so label changes count
	/// up or down instead of jumping.
	/// </summary>
	public double movePop;
	public double moveRate;
	public int dialogChance;
	/// <summary>
	/// Bill index rolled when a bill spawns; the same index must still hold when the player swipes,
	/// because it picks the message, rate change and population change from poof.
	/// </summary>
	public int dialogChoice;
	/// <summary>
	/// Exact, case-sensitive strings are compared: StartMenu, Running, Paused, GAMEOVER, ClearGame,
	/// NotSignedIn, SignedIn, SignedOut and Instruction1 to Instruction4.
	/// </summary>
	public string gameState;
	/// <summary>
	/// State saved on pause and restored on resume; only Running is ever saved here.
	/// </summary>
	private string holdState;
	public bool dialogOpen;
	/// <summary>
	/// Exclusive upper bound for Random.Range, so with 65 the bill index falls in 1 to 64.
	/// </summary>
	public int diaMax;
	public string dialogMessage;
	public MasterDialog poof;
	public DialogAnimate box;
	public UpdateLabel ranklab, poplab, WorldText, hiText;
	public Texture2D paperBack;
	/// <summary>
	/// Objects are hidden by moving them to this far-off point rather than deactivating them, and
	/// shown again by moving them back to their recorded spots.
	/// </summary>
	private Vector3 leaveSpot = new Vector3 (1000, 1000, 0.0f);
	public GameObject pause, resume;
	/// <summary>
	/// The resume button's starting position; the pause and resume buttons take turns occupying it.
	/// </summary>
	private Vector3 returnspot;
	/// <summary>
	/// dialogLeft and dialogTop are the box's current corner, moved by paperAnimation; the original
	/// pair is the resting corner every open dialog snaps back to.
	/// </summary>
	private float dialogLeft, dialogTop, originalLeft, originalTop;
	/// <summary>
	/// Slide phase of the paper box: UP, RIGHT, LEFT or Done.
	/// </summary>
	private string animate;
	public GameObject menu;
	public GameObject starty;
	public GameObject cleary;
	public GameObject instructy;
	public GameObject signy;
	public GameObject leady;
	public GameObject achievey;
	private Vector3 menuSpot, StartSpot, ClearSpot, InstructionSpot, worldTextSpot, worldPopSpot, rateSpot, signSpot, leaderSpot, achieveSpot;
	/// <summary>
	/// Counts timer ticks spent in Running; the tick interval shortens when it hits exactly 60 and
	/// 180.
	/// </summary>
	public int countTime;
	private int playCount;
	private string leaderboard = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// Seconds between constantPing calls.
	/// </summary>
	public float timeRepeat = 0.75f;
	 
	// Use this for initialization
	void Start () 
	{
		if (mainCam == null) 
		{
			mainCam = Camera.main;
		}
		
		// GameObject.Find matches by scene name, so renaming any of these objects leaves the
		// reference unset and breaks the first use.
		poof = GameObject.Find ("dialogObject").GetComponent<MasterDialog> ();
		ranklab = GameObject.Find ("rateText").GetComponent<UpdateLabel> ();
		poplab = GameObject.Find ("worldPopText").GetComponent<UpdateLabel> ();
		WorldText = GameObject.Find ("worldText").GetComponent<UpdateLabel> ();
		hiText = GameObject.Find ("highText").GetComponent<UpdateLabel> ();
		// Positions are recorded before the labels are hidden, so StartGame can put them back
		// exactly.
		worldTextSpot = WorldText.transform.position;
		worldPopSpot = poplab.transform.position;
		rateSpot = ranklab.transform.position;
		WorldText.transform.position = leaveSpot;
		poplab.transform.position = leaveSpot;
		ranklab.transform.position = leaveSpot;
		
		pop = 100;
		rating = 100;
		movePop = 100;
		moveRate = 100;
		
		diaMax = 65;
		dialogOpen = false;
		gameState = "StartMenu";
		
		// A missing key reads as zero, so a first run beats the stored best as soon as it ends
		// above zero.
		hipop = PlayerPrefs.GetFloat ("HiScore");
		playCount = PlayerPrefs.GetInt ("PlayCount");
		
		hiText.ChangeHiLabel (hipop);
		
		// Integer division happens before the float conversion; a 1080-wide screen gives 216 and a
		// 1920-high screen gives 320.
		dialogLeft = Screen.width / 5;
		dialogTop = Screen.height / 6;
		originalLeft = Screen.width / 5;
		originalTop = Screen.height / 6;
		animate = "Done";
		
		// The timer starts on the menu too, but constantPing changes nothing outside Running, and
		// countTime stays at zero.
		InvokeRepeating ("constantPing", 0.00f, timeRepeat);
		
		returnspot = resume.transform.position;
		resume.transform.position = leaveSpot;
		
		menuSpot = menu.transform.position;
		StartSpot = starty.transform.position;
		ClearSpot = cleary.transform.position;
		InstructionSpot = instructy.transform.position;
		signSpot = signy.transform.position;
		leaderSpot = leady.transform.position;
		achieveSpot = achievey.transform.position;
		
		// Play Games must be activated as the Social platform before login authenticates through
		// it.
		PlayGamesPlatform.Activate ();
		login ();
	}
	
	void StartGame ()
	{
		
		// Cancelling first keeps a restarted run from having two repeating timers; timeRepeat is
		// reset because a previous run may have sped it up.
		CancelInvoke ("constantPing");
		
		WorldText.transform.position = worldTextSpot;
		poplab.transform.position = worldPopSpot;
		ranklab.transform.position = rateSpot;
		
		pop = 100;
		rating = 100;
		movePop = 100;
		moveRate = 100;
		
		countTime = 0;
		timeRepeat = 0.75f;
		
		dialogOpen = false;
		gameState = "Running";
		
		ranklab.ChangeRateLabel (rating);
		poplab.ChangePopLabel (pop);
		hiText.ChangeHiLabel (hipop);
		
		menu.transform.position = leaveSpot;
		
		starty.transform.position = leaveSpot;
		cleary.transform.position = leaveSpot;
		instructy.transform.position = leaveSpot;
		signy.transform.position = leaveSpot;
		leady.transform.position = leaveSpot;
		achievey.transform.position = leaveSpot;
		
		InvokeRepeating ("constantPing", 0.00f, timeRepeat);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// During game over the box is held at its resting corner every frame, whatever slide was
		// in progress.
		if (gameState.Equals ("GAMEOVER")) 
		{
			dialogOpen = true;
			dialogTop = originalTop;
			dialogLeft = originalLeft;
		}
		
		// Steps are 2 while the gap exceeds 100 and 1 otherwise: going from 100 to 350, it climbs
		// by 2 to 250, then by 1 to 350, landing exactly because both values are whole numbers.
		if (movePop < pop) 
		{
			if (movePop < pop - 100) 
			{
				movePop = movePop + 2;
				poplab.ChangePopLabel (movePop);
			} 
			
			else 
			{
				movePop = movePop + 1;
				poplab.ChangePopLabel (movePop);
			}
		} 
		
		else if (movePop > pop) 
		{
			if (movePop > pop + 100) 
			{
				movePop = movePop - 2;
				poplab.ChangePopLabel (movePop);
			} 
			
			else 
			{
				movePop = movePop - 1;
				poplab.ChangePopLabel (movePop);
			}
		}
		
		if (moveRate < rating) 
		{
			moveRate = moveRate + 1;
			ranklab.ChangeRateLabel (moveRate);
		} 
		
		else if (moveRate > rating) 
		{
			moveRate = moveRate - 1;
			ranklab.ChangeRateLabel (moveRate);
		}
		
		paperAnimation ();
	}
	
	//Display GUI Dialog
	void OnGUI()
	{
		// Running and GAMEOVER draw dialogMessage at the animated corner; the Paused branch below
		// ignores dialogOpen and always draws at the resting corner.
		if (dialogOpen && (gameState.Equals ("Running") || gameState.Equals ("GAMEOVER"))) 
		{
			
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), dialogMessage);
			// The skin is shared, so these settings carry over to every later box and GUI pass,
			// not just this one.
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (gameState.Equals ("Paused")) 
		{
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (originalLeft, originalTop, (Screen.width / 1.5f), (Screen.height / 2)), "GAME PAUSED! PRESS THE PLAY BUTTON TO RESUME");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
			
			// Sizes apply to the GUILayout button below: two thirds of screen width and a tenth of
			// screen height.
			GUI.skin.button.fontSize = (int)(Screen.height * 0.050);
			GUI.skin.button.fixedWidth = (Screen.width / 1.5f);
			GUI.skin.button.fixedHeight = (Screen.height * 0.10f);
			GUI.skin.button.alignment = TextAnchor.MiddleCenter;
			
			// bringMenuBack leaves the HUD labels in place, so they are hidden here, and the pause
			// button is swapped back in for the next run. The timer keeps running on the menu but
			// does nothing there.
			if (GUILayout.Button ("Quit Game")) 
			{
				bringMenuBack ();
				
				WorldText.transform.position = leaveSpot;
				poplab.transform.position = leaveSpot;
				ranklab.transform.position = leaveSpot;
				
				resume.transform.position = leaveSpot;
				pause.transform.position = returnspot;	
			}
		} 
		
		else if (dialogOpen && gameState.Equals ("ClearGame")) 
		{
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "Are you sure you want to clear your data? Swipe to the right to clear data, swipe to the left to cancel.");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		}
		
		else if (dialogOpen && gameState.Equals ("NotSignedIn")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "You must be signed into a Google Play Games enabled account to view the leaderboards!");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (dialogOpen && gameState.Equals ("SignedIn")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "You have successfully signed into your Google Play Games Enabled Account! You can now access the leaderboards and have your scores posted!");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (dialogOpen && gameState.Equals ("SignedOut")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "You have successfully signed out of your Google Play Game Enabled Account! In order to access the leaderboards and have your score posted, you must be signed in!");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (dialogOpen && gameState.Equals ("Instruction1")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "Welcome to World Leader. In this game, you are, well, the leader of the world! As so, it is your duty to approve all the bills that you see as beneficial for the world. (NEXT)");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (dialogOpen && gameState.Equals ("Instruction2")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "Swipe oncoming bills to the right to approve of them. Swipe them to the left to reject them. When you approve a bill, the World Popuation (Your Score) and/or your Rating (Timer) will change based on the bill you pass. (NEXT)");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (dialogOpen && gameState.Equals ("Instruction3")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "Read the bill carefully, as some bills may purposefully damage the population, your rating, or both! While a bill proposal is up, your rating will deplete since people want their leader to decide quickly! (NEXT)");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		else if (dialogOpen && gameState.Equals ("Instruction4")) {
			GUI.skin.box.normal.background = paperBack;
			GUI.skin.box.alignment = TextAnchor.MiddleCenter;
			GUI.skin.box.normal.textColor = Color.black;
			GUI.Box (new Rect (dialogLeft, dialogTop, (Screen.width / 1.5f), (Screen.height / 2)), "Rejecting bills will not change anything. Try and approve and reject bills as fast as you can. Read them carefully, and get as high of a world population as you can. Try to be the best World Leader Ever!");
			GUI.skin.box.wordWrap = true;
			GUI.skin.box.fontSize = (int)(Screen.height * 0.030);
		} 
		
		
	}
	
	void paperAnimation()
	{
		// Moves up by a tenth of screen height per frame: with height 1000, the top starts at 1250
		// and rest is 166, so after 11 frames it reaches 150, is clamped to 166 and the slide is
		// done.
		if (animate.Equals ("UP") && !(gameState.Equals ("GAMEOVER"))) 
		{
			if (dialogTop > originalTop) 
			{
				dialogTop = dialogTop - (Screen.height * .1f);
				
				if (dialogTop < originalTop) 
				{
					dialogTop = originalTop;
					animate = "Done";
				}
			}
		} 
		
		else if (animate.Equals ("RIGHT") && !(gameState.Equals ("GAMEOVER"))) 
		{
			// A right swipe slides the box off by a tenth of screen width per frame until its left
			// edge passes one and a half widths, then closes it so the timer can spawn the next
			// bill.
			if (dialogLeft < Screen.width * 1.5) 
			{
				dialogLeft = dialogLeft + (Screen.width * 0.1f);
			} 
			
			else 
			{
				animate = "Done";
				
				if (!gameState.Equals ("GAMEOVER")) 
				{
					dialogOpen = false;
				}
			}
		}
		
		else if (animate.Equals ("LEFT") && !(gameState.Equals ("GAMEOVER"))) {
			// Same for a left swipe, finishing once the left edge is beyond one full width past
			// the left side.
			if (dialogLeft > Screen.width * -1) 
			{
				dialogLeft = dialogLeft - (Screen.width * 0.1f);
			} 
			
			else 
			{
				animate = "Done";
				
				if (!gameState.Equals ("GAMEOVER")) 
				{
					dialogOpen = false;
				}
			}
		}
	}
	
	void constantPing()
	{
		// Only ticks spent in Running count, so pausing stops the difficulty clock.
		if (gameState.Equals ("Running")) {
			countTime++;
		}
		
		if (gameState.Equals ("Running") && !dialogOpen) 
		{
			// The integer overload excludes the upper bound, giving 1 to 99; values 5 and up spawn
			// a bill, which is 95 of the 99 outcomes per tick.
			dialogChance = Random.Range (1, 100);
			
			if (dialogChance >= 5) 
			{
				dialogChoice = Random.Range (1, diaMax);
				dialogMessage = poof.dialogSelector (dialogChoice);
				dialogOpen = true;
				
				// New bills start below the screen and slide up to the resting corner.
				dialogTop = Screen.height * 1.25f;
				dialogLeft = originalLeft;
				
				animate = "UP";
			}
		} 
		
		else if (gameState.Equals ("Running") && dialogOpen) 
		{
			// dialogOpen stays true until a swiped bill has slid fully off, so rating keeps
			// draining during the exit slide too.
			rating = rating - 1;
		}
		
		if (rating <= 0 && gameState.Equals ("Running")) 
		{
			setUpGameOver ();
		}
		
		// Both checks compare exact values and restart the timer after a one-second delay; at 0.75
		// seconds per tick, tick 60 comes after roughly 45 seconds of running.
		if (countTime == 60) 
		{
			timeRepeat = 0.6f;
			CancelInvoke ("constantPing");
			InvokeRepeating ("constantPing", 1.00f, timeRepeat);
		} 
		
		else if (countTime == 180) 
		{
			timeRepeat = 0.4f;
			CancelInvoke ("constantPing");
			InvokeRepeating ("constantPing", 1.00f, timeRepeat);
		}
	}
	
	public void leftSwiped()
	{
		if (gameState.Equals ("Running")) 
		{
			// Swipes count only once the bill has finished sliding in, which also stops one bill
			// from being swiped twice. Rejecting applies no change.
			if (dialogOpen && animate.Equals ("Done")) {
				dialogTop = originalTop;
				dialogLeft = originalLeft;
				animate = "LEFT";
				
				//Play Throw Sound
				audio.Play ();
			}
		} 
		
		else if (gameState.Equals ("ClearGame") && dialogOpen) 
		{
			bringMenuBack ();
			
			WorldText.transform.position = leaveSpot;
			poplab.transform.position = leaveSpot;
			ranklab.transform.position = leaveSpot;
		}
	}
	
	public void rightSwiped()
	{
		if (gameState.Equals ("Running")) 
		{
			if (dialogOpen && animate.Equals ("Done")) 
			{
				// The rate change is added and the result capped at 100.
				rating += poof.dialogRateChange (dialogChoice);
				
				if (rating > 100) 
				{
					rating = 100;
				}
				
				// The population change works as a fraction: pop 200 with 0.25 becomes 250, and
				// with -0.6 it becomes 80, which is raised to the floor of 100.
				pop = (int)(pop * (1 + poof.dialogPopChange (dialogChoice)));
				
				if (pop < 100) 
				{
					pop = 100;
				}
				
				dialogTop = originalTop;
				dialogLeft = originalLeft;
				animate = "RIGHT";
				
				//Play Throw Sound
				audio.Play ();
				
				if (Social.localUser.authenticated && dialogChoice == 3) 
				{
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_4", 100.0f, (bool success) => {
					});
				}
			}
		} 
		
		else if (gameState.Equals ("ClearGame") && dialogOpen) 
		{
			clearScore ();
			bringMenuBack ();
			
			WorldText.transform.position = leaveSpot;
			poplab.transform.position = leaveSpot;
			ranklab.transform.position = leaveSpot;
		}
	}
	
	public void singleTap(Vector2 loc)
	{
				
		// A zero direction makes the raycast test only the 2D colliders under the tapped point.
		RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (loc), Vector2.zero);
		
		// Overlay states are checked before the hit test, so a tap anywhere dismisses game over,
		// the notices or an instruction page.
		if (gameState.Equals ("GAMEOVER")) 
		{
			bringMenuBack ();
			
			WorldText.transform.position = leaveSpot;
			poplab.transform.position = leaveSpot;
			ranklab.transform.position = leaveSpot;
		} 
		
		else if (gameState.Equals ("NotSignedIn")) 
		{
			dialogOpen = false;
			bringMenuBack ();
		}
		
		
		else if (gameState.Equals ("SignedIn")) 
		{
			dialogOpen = false;
			bringMenuBack ();
		}
		
		else if (gameState.Equals ("SignedOut"))
		{
			dialogOpen = false;
			bringMenuBack ();
		}
		
		else if (gameState.Equals ("Instruction4")) {
			dialogOpen = false;
			bringMenuBack ();
		}
		
		else if (gameState.Equals ("Instruction3")) {
			// The branches read backward, but each state matches one branch, so a tap moves one
			// page forward, and on page 4 it returns to the menu.
			gameState = "Instruction4";
		} 
		
		else if (gameState.Equals ("Instruction2")) {
			gameState = "Instruction3";
		}
		
		else if (gameState.Equals ("Instruction1")) {
			gameState = "Instruction2";
		}
		
		else if(hit)
		{
			Debug.Log (hit.transform.gameObject.name);
			
			// While Paused the timer makes no changes, so rating does not drain; Update still
			// eases the labels toward their targets.
			if (hit.transform.gameObject.name.Equals ("PauseButton") && gameState.Equals ("Running")) 
			{
				holdState = gameState;
				gameState = "Paused";
				
				resume.transform.position = returnspot;
				pause.transform.position = leaveSpot;
			}
			
			else if (hit.transform.gameObject.name.Equals ("ResumeButton") && gameState.Equals ("Paused")) 
			{
				gameState = holdState;
				
				resume.transform.position = leaveSpot;
				pause.transform.position = returnspot;
			}
			
			else if (hit.transform.gameObject.name.Equals ("StartButton") && gameState.Equals ("StartMenu")) 
			{
				StartGame ();
			}
			
			else if (hit.transform.gameObject.name.Equals ("ClearButton") && gameState.Equals ("StartMenu")) 
			{
				// The menu is hidden and the prompt opens at rest, with no slide-in.
				gameState = "ClearGame";
				
				menu.transform.position = leaveSpot;
				starty.transform.position = leaveSpot;
				cleary.transform.position = leaveSpot;
				instructy.transform.position = leaveSpot;
				signy.transform.position = leaveSpot;
				leady.transform.position = leaveSpot;
				achievey.transform.position = leaveSpot;
				
				dialogTop = originalTop;
				dialogLeft = originalLeft;
				dialogOpen = true;
			}
			
			else if (hit.transform.gameObject.name.Equals ("InstructionButton") && gameState.Equals ("StartMenu")) 
			{
				gameState = "Instruction1";
				
				menu.transform.position = leaveSpot;
				starty.transform.position = leaveSpot;
				cleary.transform.position = leaveSpot;
				instructy.transform.position = leaveSpot;
				signy.transform.position = leaveSpot;
				leady.transform.position = leaveSpot;
				achievey.transform.position = leaveSpot;
				
				dialogTop = originalTop;
				dialogLeft = originalLeft;
				dialogOpen = true;
			}
			
			else if (hit.transform.gameObject.name.Equals ("Leader") && gameState.Equals ("StartMenu")) 
			{
				// Without sign-in, the leaderboard and achievement buttons show the NotSignedIn
				// notice, which a tap dismisses.
				if (Social.localUser.authenticated)
				{
					((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (leaderboard);
				} 
				
				else 
				{
					gameState = "NotSignedIn";
					
					menu.transform.position = leaveSpot;
					starty.transform.position = leaveSpot;
					cleary.transform.position = leaveSpot;
					instructy.transform.position = leaveSpot;
					signy.transform.position = leaveSpot;
					leady.transform.position = leaveSpot;
					achievey.transform.position = leaveSpot;
					
					dialogTop = originalTop;
					dialogLeft = originalLeft;
					dialogOpen = true;
				}
			}
			
			else if (hit.transform.gameObject.name.Equals ("Achieve") && gameState.Equals ("StartMenu")) 
			{
				if (Social.localUser.authenticated)
				{
					Social.ShowAchievementsUI ();
				} 
				
				else 
				{
					gameState = "NotSignedIn";
					
					menu.transform.position = leaveSpot;
					starty.transform.position = leaveSpot;
					cleary.transform.position = leaveSpot;
					instructy.transform.position = leaveSpot;
					signy.transform.position = leaveSpot;
					leady.transform.position = leaveSpot;
					achievey.transform.position = leaveSpot;
					
					dialogTop = originalTop;
					dialogLeft = originalLeft;
					dialogOpen = true;
				}
			}
			
			else if (hit.transform.gameObject.name.Equals ("SignOut") && gameState.Equals ("StartMenu")) 
			{
				// The same button signs out when authenticated and otherwise starts a new login.
				if (Social.localUser.authenticated) 
				{
					((PlayGamesPlatform)Social.Active).SignOut ();
					gameState = "SignedOut";
					
					menu.transform.position = leaveSpot;
					starty.transform.position = leaveSpot;
					cleary.transform.position = leaveSpot;
					instructy.transform.position = leaveSpot;
					signy.transform.position = leaveSpot;
					leady.transform.position = leaveSpot;
					achievey.transform.position = leaveSpot;
					
					dialogTop = originalTop;
					dialogLeft = originalLeft;
					dialogOpen = true;
				} 
				
				else 
				{
					login ();
				}
			}
		}
	}
	
	void setUpGameOver()
	{
		// Stopping the timer first prevents further ticks from draining rating or spawning bills
		// after the run has ended.
		CancelInvoke ("constantPing");
		gameState = "GAMEOVER";
		dialogMessage = "GAME OVER";
		
		// The comparison is strict, so a run ending at the floor of 100 never beats a cleared
		// score of 100.
		if (pop > hipop) 
		{
			PlayerPrefs.SetFloat ("HiScore", (float)pop);
			hipop = pop;
			dialogMessage = "GAME OVER (NEW HIGH SCORE OBTAINED!)";
			hiText.ChangeHiLabel (hipop);
		}
		
		if (Social.localUser.authenticated)
		{
			// Plays are counted only while authenticated, and the stored count is overwritten only
			// when this count exceeds it.
			playCount++;
			
			if(playCount > PlayerPrefs.GetInt ("PlayCount"))
			{
				PlayerPrefs.SetInt ("PlayCount" , playCount);
			}
			
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_2", 1, (bool success) => {
				// handle success or failure
				if(success)
				{
					Debug.Log("Achievement Unlocked");
				}
				
				else
				{
					Debug.Log ("Kaboom");
				}
			});
			
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_3", 1, (bool success) => {
				// handle success or failure
				if(success)
				{
					Debug.Log("Achievement Unlocked");
				}
				
				else
				{
					Debug.Log ("Kaboom");
				}
			});
		}
		
		// postScore checks authentication itself; the population is truncated to a whole number
		// for the leaderboard.
		postScore ((int)pop);
		
		if (Social.localUser.authenticated) 
		{
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_6", 100.0f, (bool success) => {
			});
			
			// An extra achievement is reported for runs ending at a population of 1000 or more.
			if (pop >= 1000)
			{
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_5", 100.0f, (bool success) => {
				});
			}
		}
		
		// Leaving the dialog open makes OnGUI show dialogMessage until singleTap returns to the
		// menu.
		dialogOpen = true;
	}
	
	/// <summary>
	/// Shows the start menu and closes any dialog, ending a slide left over from the run so that
	/// it cannot carry the next dialog away. It does not hide the HUD labels, so callers leaving a
	/// run move those away themselves.
	/// </summary>
	void bringMenuBack()
	{
		dialogOpen = false;
		animate = "Done";
		gameState = "StartMenu";
		
		menu.transform.position = menuSpot;
		
		starty.transform.position = StartSpot;
		cleary.transform.position = ClearSpot;
		instructy.transform.position = InstructionSpot;
		signy.transform.position = signSpot;
		leady.transform.position = leaderSpot;
		achievey.transform.position = achieveSpot;
	}
	
	private void clearScore()
	{
		// The reset value is 100, the population floor, not zero.
		PlayerPrefs.SetFloat ("HiScore", 100);
		hipop = 100;
		hiText.ChangeHiLabel (hipop);
	}
	
	//Because device can pause and the game loses and isn't paused
	public void OnApplicationPause(bool paused)
	{
		// Only a running game is paused when the app goes to the background; menus and overlays
		// are left as they are.
		if (paused && gameState.Equals ("Running"))
		{
			holdState = gameState;
			gameState = "Paused";
			
			resume.transform.position = returnspot;
			pause.transform.position = leaveSpot;
		}
	}
	
	//Attempts to log in
	public void login()
	{
		// authenticate user:
		Social.localUser.Authenticate((bool success) => {
			// handle success or failure
			if(success)
			{
				// The callback runs when authentication finishes, which may be after a run has
				// started; in that case only this log line is written.
				Debug.Log("Logged in successfully!");
				
				// Like the other notices, the SignedIn notice opens only over the start menu.
				if (gameState.Equals ("StartMenu"))
				{
					gameState = "SignedIn";
					
					menu.transform.position = leaveSpot;
					starty.transform.position = leaveSpot;
					cleary.transform.position = leaveSpot;
					instructy.transform.position = leaveSpot;
					signy.transform.position = leaveSpot;
					leady.transform.position = leaveSpot;
					achievey.transform.position = leaveSpot;
					
					dialogTop = originalTop;
					dialogLeft = originalLeft;
					dialogOpen = true;
				}
			}
			
			else
			{
				// On failure the state is unchanged; the sign-out button on the menu calls login
				// again.
				Debug.Log ("Login failed!");
			}
		});
	}
	
	//Posts the Score
	public void postScore(int score)
	{
		// Scores are reported only while authenticated; otherwise nothing is sent.
		if (Social.localUser.authenticated)
		{
			Social.ReportScore (score, leaderboard, (bool success) => {
				// handle success or failure
				if(success)
				{ 
				}
				
				else
				{
					Debug.Log ("NO LEADERBOARD");
				}
			});
		}
	}
}
