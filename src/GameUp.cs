/*
 * Shows the end-of-round reward panel from results that gameplay stored in PlayerPrefs. Start
 * picks a branch from "GameStatus". On "GameUp" it fills the cash, gold, bonus and score texts,
 * logs a completion event and starts an XP count-up that Update advances. On "GameOver" it fills
 * only bonus and score and enables the collect button at once. collectReward or Continue pays into
 * GameController, clears the stored results, may open a review prompt, and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SocialPlatforms;

public class GameUp : MonoBehaviour {

	public GameController GameC;
	public Text LevelRewardCash;
	public Text LevelRewardGold;
	public Text BonusRewardCash;
	public Text XPReward, XPNeededTxt, LvLTxt, ScoreTxt;
	public  int cashreward, goldreward, bonus,xp,score;
	string series;
	public Image xpBar;
	public GameObject CollectButtton;
	public int xpBoost, targetXp;
	bool isBoost = false;
	private GoogleAnalyticsV4 googleAnalytics; 
	float timer;

	void Start () {

		// Seeds the review keys so the checks in reset compare against a real value on a fresh
		// install.
		if (!PlayerPrefs.HasKey ("Review")) {
			PlayerPrefs.SetString ("Review", "NotDone");
		}
			
		if (!PlayerPrefs.HasKey ("ReviewCount")) {
			PlayerPrefs.SetInt ("ReviewCount",0);
		}

		GameC = FindObjectOfType<GameController>();

		googleAnalytics = FindObjectOfType< GoogleAnalyticsV4 >();

		if (PlayerPrefs.GetString ("GameStatus").Equals ("GameUp")) {
			LevelRewardCash.text = PlayerPrefs.GetInt ("CashReward").ToString ();
			LevelRewardGold.text = PlayerPrefs.GetInt ("GoldReward").ToString ();
			BonusRewardCash.text = PlayerPrefs.GetInt ("LevelBonus").ToString ();
			ScoreTxt.text = PlayerPrefs.GetInt ("PlayerGameScore").ToString ();
			if (PlayerPrefs.GetString ("CurrentSeries").Equals ("rifle")) {
				googleAnalytics.LogEvent(new EventHitBuilder()
					.SetEventCategory("Game Completed  " + PlayerPrefs.GetString ("CurrentSeries") + " Level "
				+ PlayerPrefs.GetInt ("CurrentRifleLevel").ToString())
					.SetEventAction("Completed"));
			} else if (PlayerPrefs.GetString ("CurrentSeries").Equals ("shotgun")) {
				googleAnalytics.LogEvent(new EventHitBuilder()
					.SetEventCategory("Game Completed  " + PlayerPrefs.GetString ("CurrentSeries") + " Level "
				+ PlayerPrefs.GetInt ("CurrentShotgunLevel").ToString())
					.SetEventAction("Completed"));
			}
			// Turns on the XP count-up in Update; the collect button stays hidden until the
			// count-up stops.
			isBoost = true;
			targetXp = PlayerPrefs.GetInt ("XpReward");
			XPNeededTxt.text = PlayerPrefs.GetInt ("XpReward").ToString()+"/"+GameC.nextTargetXp.ToString();
			CollectButtton.SetActive (false);
		} else if(PlayerPrefs.GetString("GameStatus").Equals("GameOver")) {
			BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString ();
			ScoreTxt.text = PlayerPrefs.GetInt ("PlayerGameScore").ToString ();
			CollectButtton.SetActive (true);
			if (PlayerPrefs.GetString ("CurrentSeries").Equals ("rifle")) {
				googleAnalytics.LogEvent(new EventHitBuilder()
					.SetEventCategory("Game Over  " + PlayerPrefs.GetString ("CurrentSeries") + " Level "
				+ PlayerPrefs.GetInt ("CurrentRifleLevel").ToString())
					.SetEventAction("Failed"));
			} else if (PlayerPrefs.GetString ("CurrentSeries").Equals ("shotgun")) {
				googleAnalytics.LogEvent(new EventHitBuilder()
					.SetEventCategory("Game Over  " + PlayerPrefs.GetString ("CurrentSeries") + " Level "
				+ PlayerPrefs.GetInt ("CurrentShotgunLevel").ToString())
					.SetEventAction("Failed"));
			}
		}

		// Counts every shown panel, so reset can tell when enough rounds have passed to ask for a
		// review.
		PlayerPrefs.SetInt ("ReviewCount", PlayerPrefs.GetInt ("ReviewCount") + 1);
	}

	void Update () {
		if (isBoost) {
			timer += Time.deltaTime;
			// timer is never set back, so once half a second has passed, xpBoost rises by one on
			// every frame.
			if (timer >= 0.5f) {
				xpBoost++;
				// Fill is progress toward the next level; xpBoost 30 of nextTargetXp 120 gives
				// 0.25.
				xpBar.fillAmount = ((float)xpBoost) / GameC.nextTargetXp;
				XPReward.text = "LvL "+GameC.currentLvl.ToString();
				XPNeededTxt.text = xpBoost.ToString()+"/"+GameC.nextTargetXp.ToString();
				// Two stop conditions, and whichever is met first ends the count-up. With targetXp
				// 50 and nextTargetXp 40, it stops at 40 with a full bar.
				if (xpBoost >= GameC.nextTargetXp) {
					xpBar.fillAmount = 1f;
					isBoost = false;
					CollectButtton.SetActive (true);
				}
				if (xpBoost >= targetXp) {
					xpBoost = targetXp;
					isBoost = false;
					CollectButtton.SetActive (true);
				}
			}
		}
	}

	public void collectReward(){
		// Collecting on a win pays the level cash plus the bonus, along with gold, XP and score.
		GameC.UpdateCash (PlayerPrefs.GetInt ("CashReward") + PlayerPrefs.GetInt ("LevelBonus"));
		GameC.UpdateGold (PlayerPrefs.GetInt ("GoldReward"));
		GameC.UpdateXP (PlayerPrefs.GetInt ("XpReward"));
		GameC.UpdateScore (PlayerPrefs.GetInt("PlayerGameScore"));
		GamePlayController.isOver = false;
		reset ();
	}

	public void Continue(){
		FindObjectOfType<AllAds> ().ShowInterstitialAd ();
		// Continue pays only the bonus and score, after requesting an interstitial ad.
		GameC.UpdateCash (PlayerPrefs.GetInt ("LevelBonus"));
		GameC.UpdateScore (PlayerPrefs.GetInt("PlayerGameScore"));
		GamePlayController.isOver = false;
		reset ();
	}

	void reset(){
		// UpdateRecords is broadcast while the round's keys still exist, before they are deleted
		// below.
		updateAchAndTasks();
		PlayerPrefs.DeleteKey("CashReward");
		PlayerPrefs.DeleteKey("GoldReward");
		PlayerPrefs.DeleteKey("LevelBonus");
		PlayerPrefs.DeleteKey("GameStatus");
		PlayerPrefs.DeleteKey("XpReward");
		PlayerPrefs.DeleteKey ("PlayerGameScore");

		if (PlayerPrefs.GetString ("Review") == "NotDone") {
			// Starting from 0, Start raises the count to 3 on the third panel, so that reset shows
			// the prompt and sets the count back to 0.
			if (PlayerPrefs.GetInt ("ReviewCount") > 2) {
				GameObject pop = Instantiate (GameC.popup);
				pop.GetComponent<PopUp> ().setPopUp ("Do you like the game?", "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
				pop.gameObject.transform.SetParent (GameC.gameObject.transform, false);
				PlayerPrefs.SetInt ("ReviewCount", 0);
			}
		}

		// The panel is removed after a 0.2 second delay rather than at once.
		Destroy (gameObject, .2f);
	}

	void updateAchAndTasks(){
		GameC.gameObject.BroadcastMessage ("UpdateRecords");
	}
}
