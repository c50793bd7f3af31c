using UnityEngine;
using UnityEngine.UI;



public class Loading : MonoBehaviour {

	public Image bar;
	AsyncOperation a;
	bool isAdd = false;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Must be called before the first Update, since Update reads the operation without a null
	/// check.
	/// </summary>
	public void levelName(string level) {
		a = Application.LoadLevelAsync (level);

	}

	// Update is called once per frame
	void Update () {

		bar.fillAmount = a.progress;
		// Interstitial is shown once, when loading passes halfway; isAdd stops a repeat on later
		// frames.
		if (a.progress > 0.5f && !isAdd) {
			isAdd = true;
			AllAds allAds = FindObjectOfType <AllAds> ();
			allAds.ShowInterstitialAd ();
		}
		if (a.isDone) {
			Destroy (this.gameObject);
		}
	}
}
