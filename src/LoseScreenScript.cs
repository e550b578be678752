/*
 * Runs the lose panel. The first loss offers one continue through a retry circle, while a later
 * loss or a fall below zero shows game over and fires restartEvent after three seconds. Taking the
 * continue plays a rewarded ad if one is ready: finishing the ad, or having none, revives the
 * player, and skipping it leads to game over.
 */
#region Using Statements
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EasyMobile;
#endregion

public class LoseScreenScript : MonoBehaviour {
	const float RESTART_TIME = 3f;

	/// <summary>
	/// continue_shown allows one continue per scene load, and continue_open stops a second tap from
	/// starting another ad.
	/// </summary>
	bool continue_shown = false;

	bool continue_open = true;

	CanvasGroup retry_circle;
	CanvasGroup game_over;
	CanvasGroup best_score;

	Text score_text;

	public UnityEvent restartEvent;


	// Use this for initialization
	void Start () {
		retry_circle = transform.Find ("retry_circle").GetComponent<CanvasGroup> ();
		game_over = transform.Find ("game_over").GetComponent<CanvasGroup> ();
		best_score = transform.Find ("best_score").GetComponent<CanvasGroup> ();
		score_text = transform.Find ("best_score").Find ("score_text").GetComponent<Text> ();
	}

	void restartLevel() {
		restartEvent.Invoke ();
	}

	public void ShowLoseScreen() {
		GameData gd = GameData.getInstance ();
		// This runs before restartLevel raises the stored high score, so a new best is still shown
		// here.
		if (gd.currentScore > gd.highscore) {
			score_text.text = ((int)gd.currentScore).ToString ();
			best_score.alpha = 1;
		}
		if (continue_shown || gd.balloonY < 0) {
			game_over.alpha = 1;
			// Invoke finds the method by its name, so restartLevel must keep that name.
			Invoke ("restartLevel", RESTART_TIME);
		} else {
			retry_circle.alpha = 1;
			continue_shown = true;
			continue_open = true;
			transform.Find ("retry_circle").GetComponent<RetryCircleScript> ().startRetryCircle (); 
		}
		GetComponent<Animator>().SetBool("show_lose_screen", true);
	}



	private void rewardedVideoSkipped(RewardedAdNetwork adNetwork, AdPlacement adp){
		// Both handlers remove both subscriptions, so only the first outcome is handled.
		Advertising.RewardedAdSkipped -= rewardedVideoSkipped;
		Advertising.RewardedAdCompleted -= rewardedVideoCompleted;
		retry_circle.alpha = 0;
		game_over.alpha = 1;
		Invoke ("restartLevel", RESTART_TIME);
	}

	private void rewardedVideoCompleted(RewardedAdNetwork adNetwork, AdPlacement adp){
		Advertising.RewardedAdSkipped -= rewardedVideoSkipped;
		Advertising.RewardedAdCompleted -= rewardedVideoCompleted;
		retry_circle.alpha = 0;
		GetComponent<Animator>().SetBool("show_lose_screen", false);
		GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<CanvasGroup>().interactable = false;
		transform.Find ("retry_circle").GetComponent<RetryCircleScript> ().revivePlayer.Invoke ();
	}

	public void removeRetryCircle() {
		if (!continue_open) {
			return;
		}
		continue_open = false;
		RetryCircleScript rs = transform.Find ("retry_circle").GetComponent<RetryCircleScript> ();
		rs.clickedRetry ();
		if (Advertising.IsRewardedAdReady ()) {
			Advertising.RewardedAdSkipped += rewardedVideoSkipped;
			Advertising.RewardedAdCompleted += rewardedVideoCompleted;
			Advertising.ShowRewardedAd ();
		} else {
			retry_circle.alpha = 0;
			GetComponent<Animator> ().SetBool ("show_lose_screen", false);
			GetComponent<CanvasGroup> ().alpha = 0;
			GetComponent<CanvasGroup> ().interactable = false;
			rs.revivePlayer.Invoke ();
		}
	}

	private void Advertising_RewardedAdSkipped(RewardedAdNetwork arg1, AdPlacement arg2)
	{
	}

	void Update () {
		
	}
}
