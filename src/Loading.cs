using UnityEngine;
using UnityEngine.UI;



public class Loading : MonoBehaviour {

	public Image bar;
	AsyncOperation operation;
	bool isAdShown = false;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Must be called before the first Update, since Update reads the operation without a null
	/// check.
	/// </summary>
	public void levelName(string level) {
		operation = Application.LoadLevelAsync (level);

	}

	// Update is called once per frame
	void Update () {

		bar.fillAmount = operation.progress;
		// Interstitial is shown once, when loading passes halfway; isAdShown stops a repeat on later
		// frames.
		if (operation.progress > 0.5f && !isAdShown) {
			isAdShown = true;
			AllAds allAds = FindObjectOfType <AllAds> ();
			allAds.ShowInterstitialAd ();
		}
		if (operation.isDone) {
			Destroy (this.gameObject);
		}
	}
}
