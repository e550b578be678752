/*
 * Keeps one shared GameData: getInstance makes it on first use and loads the saved fields from
 * PlayerPrefs, and after that it hands back the same object. Only saveData writes those fields
 * back, each under its own name as the key, with bools stored as 1 or 0. currentScore and every
 * field from firstLaunch on are kept in memory only, and resetMatch clears four of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's state for the whole run: the lasting part is loaded from PlayerPrefs on first use
/// and kept by saveData; the rest belongs to the current match.
/// </summary>
public class GameData {
	static GameData instance;

	public int highscore;
	public float currentScore;
	public bool audioOn = true;
	public bool vibrationOn = true;
	public Dictionary<int, bool> unlockedBalloons = new Dictionary<int, bool> ();
	public int chosenBalloonIndex;
	public bool newBalloon;
	public int currentLvl = 1;
	public int numGamesPlayed;
	public int consecutiveDays;
	public DateTime lastDayPlayed = DateTime.MinValue;
	public int passedLevelStreak;
	public int lastInsterstitialShown;
	public bool setPrivacyFlags;

	// Not saved: firstLaunch is true for each run of the program.
	public bool firstLaunch = true;
	public bool gameStarted;
	public bool inBalloonMenu;
	public bool inPowerup;
	public bool won;
	public float balloonY;
	public float minY;
	public float maxY;

	public static GameData getInstance () {
		if (instance == null) {
			instance = new GameData ();
			instance.loadData ();
		}
		return instance;
	}

	/// <summary>
	/// Each saved value falls back to the field's own starting value, so on a first run currentLvl
	/// stays 1 and audioOn stays true.
	/// </summary>
	void loadData () {
		highscore = PlayerPrefs.GetInt ("highscore", highscore);
		audioOn = PlayerPrefs.GetInt ("audioOn", audioOn ? 1 : 0) == 1;
		vibrationOn = PlayerPrefs.GetInt ("vibrationOn", vibrationOn ? 1 : 0) == 1;
		// An empty string splits to a single "", which the filter drops, so nothing is unlocked;
		// "0,3" unlocks keys 0 and 3, and an entry that is not a number makes int.Parse throw.
		foreach (string i in PlayerPrefs.GetString ("unlockedBalloons", "").Split (',').Where (s => s != "")) {
			unlockedBalloons [int.Parse (i)] = true;
		}
		chosenBalloonIndex = PlayerPrefs.GetInt ("chosenBalloonIndex", chosenBalloonIndex);
		newBalloon = PlayerPrefs.GetInt ("newBalloon", 0) == 1;
		currentLvl = PlayerPrefs.GetInt ("currentLvl", currentLvl);
		numGamesPlayed = PlayerPrefs.GetInt ("numGamesPlayed", numGamesPlayed);
		consecutiveDays = PlayerPrefs.GetInt ("consecutiveDays", consecutiveDays);
		// With nothing saved, the ticks of DateTime.MinValue are parsed back into
		// DateTime.MinValue.
		lastDayPlayed = new DateTime (long.Parse (PlayerPrefs.GetString ("lastDayPlayed", lastDayPlayed.Ticks.ToString ())));
		passedLevelStreak = PlayerPrefs.GetInt ("passedLevelStreak", passedLevelStreak);
		lastInsterstitialShown = PlayerPrefs.GetInt ("lastInsterstitialShown", lastInsterstitialShown);
		setPrivacyFlags = PlayerPrefs.GetInt ("setPrivacyFlags", 0) == 1;
	}

	public void saveData () {
		PlayerPrefs.SetInt ("highscore", highscore);
		PlayerPrefs.SetInt ("audioOn", audioOn ? 1 : 0);
		PlayerPrefs.SetInt ("vibrationOn", vibrationOn ? 1 : 0);
		// Only true entries are written, so a balloon set to false is simply absent after the next
		// load.
		PlayerPrefs.SetString ("unlockedBalloons", string.Join (",", unlockedBalloons.Where (b => b.Value).Select (b => b.Key)));
		PlayerPrefs.SetInt ("chosenBalloonIndex", chosenBalloonIndex);
		PlayerPrefs.SetInt ("newBalloon", newBalloon ? 1 : 0);
		PlayerPrefs.SetInt ("currentLvl", currentLvl);
		PlayerPrefs.SetInt ("numGamesPlayed", numGamesPlayed);
		PlayerPrefs.SetInt ("consecutiveDays", consecutiveDays);
		PlayerPrefs.SetString ("lastDayPlayed", lastDayPlayed.Ticks.ToString ());
		PlayerPrefs.SetInt ("passedLevelStreak", passedLevelStreak);
		PlayerPrefs.SetInt ("lastInsterstitialShown", lastInsterstitialShown);
		PlayerPrefs.SetInt ("setPrivacyFlags", setPrivacyFlags ? 1 : 0);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Clears the state of the match that ended, before the scene reloads.
	/// </summary>
	public void resetMatch () {
		// currentScore, balloonY, minY, maxY and firstLaunch are left as they are.
		gameStarted = false;
		won = false;
		inPowerup = false;
		inBalloonMenu = false;
	}
}
