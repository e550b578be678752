/*
 * Builds a random but repeatable level and handles what happens around each attempt: the consent
 * dialog, SDK start-up, score and unlock bookkeeping on restart, and interstitial ads. Awake seeds
 * Unity's random generator from the current level before Start runs, so the layout that Start
 * builds through setupGame comes out the same for a given level. setupGame stacks obstacles up two
 * columns until a target height, then places the end marker and stores its height in GameData.
 * restartLevel is called from outside when an attempt ends and reloads the active scene, either at
 * once or through AdFinished after an interstitial.
 */
#region Using Statements
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EasyMobile;
using GameAnalyticsSDK;
using MoreMountains.NiceVibrations;

using Facebook.Unity;
#endregion

public class LevelLoaderScript : MonoBehaviour {
	/// <summary>
	/// Default spacing of interstitials in games played: one may show only once more than this many
	/// games have passed since the last one, and convertConfig lets remote values replace both.
	/// </summary>
	const int AD_WIN = 4;
	const int AD_LOSE = 2;
	/// <summary>
	/// Base level height before extra_length and the per-level growth are added, and the base gap
	/// added to every random spacing before it shrinks with level.
	/// </summary>
	const int LEVEL1_LENGTH = 2000;
	const int LEVEL1_MIN_Y = 200;
	/// <summary>
	/// Level numbers at which the base gap stops shrinking and switches to the fixed values used in
	/// setupGame.
	/// </summary>
	const int LEVEL_CHANGE1 = 16;
	const int LEVEL_CHANGE2 = 35;
	/// <summary>
	/// The power-up height threshold is drawn between POWERUP_MIN and half the level height,
	/// power-ups appear from FIRST_POWERUP_LEVEL on, and x is drawn from this range.
	/// </summary>
	const int POWERUP_MIN = 500;
	const float POWERUP_PERCENT = 0.5f;
	const int FIRST_POWERUP_LEVEL = 5;
	const int POWERUP_MIN_X = -65;
	const int POWERUP_MAX_X = 65;

	public GameObject branchSpikes;
	public GameObject spinObs;
	public GameObject endLevel;
	public GameObject triangle;
	public GameObject wallSpikes;
	public GameObject funnelObs;
	public GameObject diagObs;
	public GameObject spikeAreaObs;
	public GameObject spikeAreaObs2;
	public GameObject spikeAreaObs3;
	public GameObject ballSpikeObs;
	public GameObject ballMoveObs;
	public GameObject ledge;
	public GameObject powerup;

	public GameObject GameAnalyticsObj;
	public GameObject IronSourceEventsObj;

	/// <summary>
	/// Obstacle templates that setupGame picks by seeded random index, so their count and order
	/// shape every level.
	/// </summary>
	List<GameObstacle> obstacles = new List<GameObstacle> ();

	/// <summary>
	/// Maps a level number to the seed used instead of it; any other level seeds with its own
	/// number.
	/// </summary>
	Dictionary<int, int> levelMap = new Dictionary<int, int> ();

	static ConsentDialog.CompletedHandler ti;

	/// <summary>
	/// Runs when the player closes the consent dialog: it saves that a choice was made, so Start
	/// does not ask again, and then applies the two toggles. Ad consent is set for the ad module
	/// and globally, and the other toggle limits Facebook app event use.
	/// </summary>
	private static void DefaultDialog_Completed (ConsentDialog dialog, ConsentDialog.CompletedResults results)
	{
		GameData gd = GameData.getInstance ();
		gd.setPrivacyFlags = true;
		gd.saveData ();

		// These keys are the toggle ids defined in the default consent dialog and must match them.
		bool fb_enabled = results.toggleValues ["TG625511296"];
		bool ads_enabled = results.toggleValues ["TG511354880"];

		if (ads_enabled) {
			Advertising.GrantDataPrivacyConsent ();
			Privacy.GrantGlobalDataPrivacyConsent ();
		} else {
			Advertising.RevokeDataPrivacyConsent ();
			Privacy.RevokeGlobalDataPrivacyConsent ();
		}

		if (fb_enabled) {
			FB.LimitAppEventUsage = false;
		} else {
			FB.LimitAppEventUsage = true;
		}
	}

	// Use this for initialization
	void Start () {
		// Ask only when no choice has been saved yet.
		if (!GameData.getInstance().setPrivacyFlags) {
			ConsentDialog dialog = Privacy.GetDefaultConsentDialog();
			dialog.Completed += DefaultDialog_Completed;
			dialog.Show(false);
		}
		// Each template gives a prefab, the range its horizontal centre is drawn from (negated for
		// the left column), the height it takes up, and the angles used: left_rotation at positive
		// x and right_rotation at negative x. The angle is applied about Y when y_axis_rotation is
		// true and about Z otherwise.
		GameObstacle branchSpikes = new GameObstacle();
		branchSpikes.obs = this.branchSpikes;
		branchSpikes.min_x = 34;
		branchSpikes.max_x = 72;
		branchSpikes.left_rotation = 0;
		branchSpikes.right_rotation = 180;
		branchSpikes.y_axis_rotation = true;
		branchSpikes.height = 140;

		GameObstacle spinObs = new GameObstacle();
		spinObs.obs = this.spinObs;
		spinObs.min_x = 0;
		spinObs.max_x = 26;
		spinObs.left_rotation = 0;
		spinObs.right_rotation = 0;
		spinObs.y_axis_rotation = true;
		spinObs.height = 122;

		GameObstacle triangle = new GameObstacle();
		triangle.obs = this.triangle;
		triangle.min_x = 95;
		triangle.max_x = 95;
		triangle.left_rotation = -45;
		triangle.right_rotation = 135;
		triangle.y_axis_rotation = false;
		triangle.height = 167;

		GameObstacle wallSpikes = new GameObstacle();
		wallSpikes.obs = this.wallSpikes;
		wallSpikes.min_x = 96;
		wallSpikes.max_x = 96;
		wallSpikes.left_rotation = 45;
		wallSpikes.right_rotation = 225;
		wallSpikes.y_axis_rotation = true;
		wallSpikes.height = 61;

		GameObstacle funnel = new GameObstacle();
		funnel.obs = this.funnelObs;
		funnel.min_x = 0;
		funnel.max_x = 0;
		funnel.left_rotation = 0;
		funnel.right_rotation = 0;
		funnel.y_axis_rotation = true;
		funnel.height = 300;

		GameObstacle diag = new GameObstacle();
		diag.obs = this.diagObs;
		diag.min_x = 0;
		diag.max_x = 0;
		diag.left_rotation = 0;
		diag.right_rotation = 180;
		diag.y_axis_rotation = true;
		diag.height = 300;

		GameObstacle spikeArea = new GameObstacle();
		spikeArea.obs = this.spikeAreaObs;
		spikeArea.min_x = 0;
		spikeArea.max_x = 0;
		spikeArea.left_rotation = 0;
		spikeArea.right_rotation = 180;
		spikeArea.y_axis_rotation = true;
		spikeArea.height = 200;

		GameObstacle spikeArea2 = new GameObstacle();
		spikeArea2.obs = this.spikeAreaObs2;
		spikeArea2.min_x = 0;
		spikeArea2.max_x = 0;
		spikeArea2.left_rotation = 0;
		spikeArea2.right_rotation = 180;
		spikeArea2.y_axis_rotation = true;
		spikeArea2.height = 200;

		GameObstacle spikeArea3 = new GameObstacle();
		spikeArea3.obs = this.spikeAreaObs3;
		spikeArea3.min_x = 0;
		spikeArea3.max_x = 70;
		spikeArea3.left_rotation = 0;
		spikeArea3.right_rotation = 0;
		spikeArea3.y_axis_rotation = true;
		spikeArea3.height = 200;

		GameObstacle ballSpike = new GameObstacle();
		ballSpike.obs = this.ballSpikeObs;
		ballSpike.min_x = 0;
		ballSpike.max_x = 70;
		ballSpike.left_rotation = 0;
		ballSpike.right_rotation = 0;
		ballSpike.y_axis_rotation = true;
		ballSpike.height = 70;

		GameObstacle ballMove = new GameObstacle();
		ballMove.obs = this.ballMoveObs;
		ballMove.min_x = 0;
		ballMove.max_x = 0;
		ballMove.left_rotation = 0;
		ballMove.right_rotation = 180;
		ballMove.y_axis_rotation = true;
		ballMove.height = 190;

		GameObstacle ledge = new GameObstacle();
		ledge.obs = this.ledge;
		ledge.min_x = 60;
		ledge.max_x = 60;
		ledge.left_rotation = 0;
		ledge.right_rotation = 180;
		ledge.y_axis_rotation = false;
		ledge.height = 100;

		// Adding, removing or reordering entries changes which template each seeded draw selects,
		// and so the layout of every level.
		obstacles.Add(triangle);
		obstacles.Add(diag);
		obstacles.Add(funnel);
		obstacles.Add(branchSpikes);
		obstacles.Add(spikeArea);
		obstacles.Add(spikeArea2);
		obstacles.Add(spikeArea3);
		obstacles.Add(ballMove);
		obstacles.Add(ballSpike);
		obstacles.Add(wallSpikes);
		obstacles.Add(ledge);

		// Must run after the list is filled; the generator was already seeded in Awake, which
		// Unity calls before Start.
		setupGame ();
	}

	// Awake is called when the script instance is being loaded.
	void Awake() {
		levelMap.Add (1, 9434);
		levelMap.Add (2, 3224);

		int _level = GameData.getInstance ().currentLvl;
		if (levelMap.ContainsKey (_level)) {
			_level = levelMap [_level];
		}

		// Seeding here fixes every UnityEngine.Random draw that follows, so a level number gives
		// the same layout and power-up spot as long as the sequence of draws is unchanged; level 3
		// seeds with 3, level 1 with its mapped value.
		Random.InitState (_level);

		MMVibrationManager.iOSInitializeHaptics ();

		//first time game has loaded
		if (GameData.getInstance().firstLaunch || !FB.IsInitialized) {
			// Analytics objects are created only when GameData reports a first launch, and the
			// flag is cleared right after, so later reloads of the scene skip this.
			if (GameData.getInstance().firstLaunch) {
				Instantiate (GameAnalyticsObj);
				Instantiate (IronSourceEventsObj);

				GameAnalytics.Initialize ();
			}
			GameData.getInstance().firstLaunch = false;

			if (!FB.IsInitialized) {
				// InitCallback logs an app activation if start-up succeeded, and OnHideUnity
				// pauses the game while the SDK covers it.
				FB.Init(InitCallback, OnHideUnity,null);
			} else {
				// Already initialized, signal an app activation App Event
				FB.ActivateApp();
			}
		}
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// A timeScale of 0 stops time-based updates and physics while the game is hidden; 1 restores
	/// normal speed.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// On resume, log an app activation again if the SDK is ready.
	/// </summary>
	private void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == false && FB.IsInitialized) {
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// Unsubscribes before reloading so that this handler runs for one ad only.
	/// </summary>
	private void AdFinished(InterstitialAdNetwork network, AdPlacement location) {
		Advertising.InterstitialAdCompleted -= AdFinished;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Ends an attempt by updating the high score, streak, unlocks and ad counter, saving, and then
	/// reloading the scene. When an interstitial is shown the reload is left to AdFinished, so the
	/// scene is not loaded twice.
	/// </summary>
	public void restartLevel() {
		Advertising.HideBannerAd ();

		bool showingAd = false;
		GameData gd = GameData.getInstance ();
		if (gd.currentScore > gd.highscore) {
			// The score is a float and is rounded before it is stored and reported.
			gd.highscore = (int)Mathf.Round (gd.currentScore);
			GameServices.ReportScore (gd.highscore, "Pump and Puff", null);
		}
		if (gd.won) {
			gd.passedLevelStreak += 1;
			// Four won levels in a row unlock balloon 2 once; newBalloon is what turns on the menu
			// badge.
			if (gd.passedLevelStreak >= 4 && gd.unlockedBalloons.ContainsKey(2) == false) {
				gd.unlockedBalloons [2] = true;
				gd.newBalloon = true;
				GameAnalytics.NewDesignEvent ("unlock_balloon:balloon_stripes");
			}
			int ad_win = this.convertConfig ("ad_win", AD_WIN);
			// With the default of 4, an ad last shown at game 10 can show again from game 15 on.
			// If none is ready, a load is requested and the scene reloads without an ad.
			if (gd.lastInsterstitialShown + ad_win < gd.numGamesPlayed) {
				if (Advertising.IsInterstitialAdReady ()) {
					showingAd = true;
					gd.lastInsterstitialShown = gd.numGamesPlayed;
					Advertising.InterstitialAdCompleted += AdFinished;
					Advertising.ShowInterstitialAd ();
				} else {
					Advertising.LoadInterstitialAd ();
				}
			}
		} else {
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, "level_" + gd.currentLvl.ToString ());
			gd.passedLevelStreak = 0;
			gd.currentScore = 0;
			int ad_lose = this.convertConfig ("ad_lose", AD_LOSE);
			// After a loss, an ad is offered only if the balloon had risen above zero, and the
			// default spacing is shorter.
			if (gd.balloonY > 0 && gd.lastInsterstitialShown + ad_lose < gd.numGamesPlayed) {
				if (Advertising.IsInterstitialAdReady ()) {
					showingAd = true;
					gd.lastInsterstitialShown = gd.numGamesPlayed;
					Advertising.InterstitialAdCompleted += AdFinished;
					Advertising.ShowInterstitialAd ();
				} else {
					Advertising.LoadInterstitialAd ();
				}
			}
		}
		// Puts the balloon back at its start height before saving, ready for the next attempt.
		gd.balloonY = gd.minY;
		gd.saveData ();
		GameData.getInstance ().resetMatch ();

		MMVibrationManager.iOSReleaseHaptics ();
		if (!showingAd) {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		}
	}

	/// <summary>
	/// Reads an integer from GameAnalytics remote configuration, passing the default as text; a
	/// value that does not parse also falls back to def, so "6" gives 6 and "abc" gives def.
	/// </summary>
	int convertConfig(string cname, int def) {
		string val = GameAnalyticsSDK.GameAnalytics.GetCommandCenterValueAsString (cname, def.ToString ());
		int x;
		if (int.TryParse (val, out x)) {
			return x;
		} else {
			return def;
		}
	}

	/// <summary>
	/// Each pass of the loop adds a random gap and possibly an obstacle to the right column
	/// (positive x) and then to the left column (negative x), and both counters advance by the same
	/// amounts. The end marker goes 100 above the target height.
	/// </summary>
	void setupGame() {
		int total_length = LEVEL1_LENGTH;
		int y_level = LEVEL1_MIN_Y;
		int cur_length = 0;
		int pcur_length = 0;
		bool addedPower = false;
		int extra_length = convertConfig ("extra_length", 1000);
		int extra_pad = convertConfig ("extra_pad", 0);
		y_level = y_level + extra_pad;
		// Base gap with extra_pad 0: level 5 gives 200 - 40 = 160 and level 16 gives 50, levels 17
		// to 35 use 40, and later levels use 20.
		if (GameData.getInstance ().currentLvl <= LEVEL_CHANGE1) {
			y_level = y_level - (GameData.getInstance ().currentLvl - 1) * 10;
		} else if (GameData.getInstance ().currentLvl <= LEVEL_CHANGE2) {
			y_level = 40 + extra_pad;
		} else {
			y_level = 20 + extra_pad;
		}
		total_length = total_length + extra_length;
		// Height with the default extra_length of 1000: level 4 gives 2000 + 1000 + 1000 = 4000,
		// level 15 gives 4500 + 1000 + 500 = 6000, and level 25 gives 5500 + 1000 + 250 = 6750.
		if (GameData.getInstance ().currentLvl <= 10) {
			total_length = total_length + 250 * GameData.getInstance ().currentLvl;
		} else if (GameData.getInstance ().currentLvl <= 20) {
			total_length = 4500 + extra_length + (GameData.getInstance().currentLvl - 10) * 100;
		} else if (GameData.getInstance ().currentLvl <= 30) {
			total_length = 5500 + extra_length + (GameData.getInstance().currentLvl - 20) * 50;
		}
		total_length = Mathf.Min (15000 + extra_length, total_length);
		// The integer Random.Range excludes its upper bound, so for level 6 (height 4500) the
		// threshold falls between 500 and 2249.
		int powerAfter = UnityEngine.Random.Range (POWERUP_MIN, (int)(total_length * POWERUP_PERCENT));
		// Below level 5 the power-up counts as already placed, so none appears, but the threshold
		// is still drawn, which keeps the later draws in the same sequence.
		if (GameData.getInstance ().currentLvl < FIRST_POWERUP_LEVEL) {
			addedPower = true;
		}
		while (cur_length < total_length || pcur_length < total_length) {
			// A gap of 0 to 49 plus the level's base gap.
			int distance = UnityEngine.Random.Range (0, 50) + y_level;
			cur_length += distance;
			pcur_length += distance;
			// The single power-up goes in the middle of the first gap wider than 30 that ends
			// above the threshold.
			if (!addedPower && cur_length > powerAfter && distance > 30) {
				addedPower = true;
				Instantiate (powerup, new Vector3 (UnityEngine.Random.Range (POWERUP_MIN_X, POWERUP_MAX_X), cur_length - (distance * 0.5f), 0), Quaternion.identity);
			}
			int obstacle_index = UnityEngine.Random.Range(0, obstacles.Count);
			// An obstacle that would reach past the level height is skipped, and the loop keeps
			// adding gaps until both counters pass that height.
			if (cur_length + obstacles [obstacle_index].height < total_length) {
				GameObject obs = Instantiate (obstacles[obstacle_index].obs);
				ObstacleScript os = obs.GetComponent<ObstacleScript> ();
				if (os) {
					os.obsheight = obstacles [obstacle_index].height;
				}
				// The obstacle is centred in the space it takes up, so its bottom sits at the
				// current height.
				obs.transform.position = new Vector3 (UnityEngine.Random.Range(obstacles[obstacle_index].min_x,obstacles[obstacle_index].max_x), cur_length + (obstacles[obstacle_index].height/2), 0);
				// Only one axis gets the angle: Y when y_axis_rotation is true, otherwise Z.
				obs.transform.rotation = Quaternion.Euler(0, obstacles[obstacle_index].y_axis_rotation == true? obstacles[obstacle_index].left_rotation:0 , obstacles[obstacle_index].y_axis_rotation == true? 0:obstacles[obstacle_index].left_rotation);
				cur_length += obstacles [obstacle_index].height;
				pcur_length += obstacles [obstacle_index].height;
			}
			distance = UnityEngine.Random.Range (0, 50) + y_level;
			cur_length += distance;
			pcur_length += distance;
			if (!addedPower && cur_length > powerAfter && distance > 30) {
				addedPower = true;
				Instantiate (powerup, new Vector3 (UnityEngine.Random.Range (POWERUP_MIN_X, POWERUP_MAX_X), cur_length - (distance * 0.5f), 0), Quaternion.identity);
			}
			obstacle_index = UnityEngine.Random.Range(0, obstacles.Count);
			if (pcur_length + obstacles[obstacle_index].height < total_length) {
				GameObject obs = Instantiate (obstacles[obstacle_index].obs);
				ObstacleScript os = obs.GetComponent<ObstacleScript> ();
				if (os) {
					os.obsheight = obstacles [obstacle_index].height;
				}
				// Mirrors the right column, using a negated x and right_rotation.
				obs.transform.position = new Vector3 (-UnityEngine.Random.Range(obstacles[obstacle_index].min_x,obstacles[obstacle_index].max_x), pcur_length + obstacles[obstacle_index].height/2, 0);
				obs.transform.rotation = Quaternion.Euler(0, obstacles[obstacle_index].y_axis_rotation == true? obstacles[obstacle_index].right_rotation:0, obstacles[obstacle_index].y_axis_rotation == true? 0:obstacles[obstacle_index].right_rotation);
				cur_length += obstacles [obstacle_index].height;
				pcur_length += obstacles [obstacle_index].height;
			}
		}
		GameObject end = Instantiate (endLevel);
		end.transform.position = new Vector3 (0, total_length + 100, 0);
		// LevelProgressBarScript treats maxY as full progress.
		GameData.getInstance ().maxY = end.transform.position.y;
	}

	// Update is called once per frame
	void Update () {

	}
}
