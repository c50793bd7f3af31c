/*
 * Season picker for levels: autumn is unlocked by default, while spring and snow start locked,
 * each stored as "locked" or "unlocked" under its own PlayerPrefs key. Selecting an unlocked
 * season fills a missions record with fixed weather figures, shows them in the UI and saves the
 * choice as "CurrentSeason". A locked season opens a purchase popup instead and does not change
 * the selection. Locked buttons are greyed out once in Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelSelection : MonoBehaviour {
	GameController GC;
	PlayModes PM;
	public AudioClip clicksound;
	[System.Serializable]
	public class missions {
		public Sprite image {
			get;
			set;
		}
		
		public int fog {
			get;
			set;
		}
		
		public int humidity {
			get;
			set;
		}
		
		public int temperature {
			get;
			set;
		}
		
		public int visibilty {
			get;
			set;
		}
		
	}
	missions SpringSeason,SnowSeason,AutumnSeason;
	public Button snow, spring;
	public string Season;
	public Sprite springImage,snowImage,autumnImage;
	public Image seasonImage;
	public Text temperatureText,fogText,humidityText,visibilityText;
	char degree = '°';
	/// <summary>
	/// Builds only the record for the given season, which setLevelUI then reads, so the two must be
	/// called with the same name in this order. An unknown name builds nothing and changes no UI,
	/// but is still saved as CurrentSeason.
	/// </summary>
	void setValues(string season) {
		Season=season;
		if (season.Equals ("spring")) {
			SpringSeason = new missions();
			SpringSeason.fog=10;
			SpringSeason.humidity=40;
			SpringSeason.visibilty=5;
			SpringSeason.temperature=25;
			SpringSeason.image=springImage;
		} 
		else if (season.Equals ("snow")) {
			SnowSeason = new missions();
			SnowSeason.fog=30;
			SnowSeason.humidity=65;
			SnowSeason.visibilty=2;
			SnowSeason.temperature=-17;
			SnowSeason.image=snowImage;
		}
		else if (season.Equals ("autumn")) {
			AutumnSeason = new missions();
			AutumnSeason.fog=3;
			AutumnSeason.humidity=20;
			AutumnSeason.visibilty=10;
			AutumnSeason.temperature=30;
			AutumnSeason.image=autumnImage;
		}
		setLevelUI (season);
		PlayerPrefs.SetString ("CurrentSeason", Season);
		
	}
	
	void setLevelUI(string season) {
		if (season.Equals ("spring")) {
			seasonImage.sprite=SpringSeason.image;
			// Example: snow gives "-17" + "°" + " C", shown as "-17° C".
			temperatureText.text=SpringSeason.temperature.ToString()+degree.ToString()+" C";
			visibilityText.text=SpringSeason.visibilty.ToString()+" KM";
			fogText.text=SpringSeason.fog.ToString()+" %";
			humidityText.text=SpringSeason.humidity.ToString()+" %";
		}
		else if (season.Equals ("snow")) {
			seasonImage.sprite=SnowSeason.image;
			temperatureText.text=SnowSeason.temperature.ToString()+degree.ToString()+" C";
			visibilityText.text=SnowSeason.visibilty.ToString()+" KM";
			fogText.text=SnowSeason.fog.ToString()+" %";
			humidityText.text=SnowSeason.humidity.ToString()+" %";
		}
		else if(season.Equals("autumn")){
			seasonImage.sprite=AutumnSeason.image;
			temperatureText.text=AutumnSeason.temperature.ToString()+degree.ToString()+" C";
			visibilityText.text=AutumnSeason.visibilty.ToString()+" KM";
			fogText.text=AutumnSeason.fog.ToString()+" %";
			humidityText.text=AutumnSeason.humidity.ToString()+" %";
		}
	}
	// Use this for initialization
	void Start () {
		GC = FindObjectOfType<GameController> ();
		PM = FindObjectOfType<PlayModes> ();

		// Autumn is shown first, before the lock keys exist, because it is applied without any
		// lock check.
		setValues ("autumn");
		// HasKey guards keep a season unlocked earlier from being reset to "locked" on each
		// launch.
		if (!PlayerPrefs.HasKey("autumn"))
		{
			PlayerPrefs.SetString("autumn","unlocked");
		}
		if (!PlayerPrefs.HasKey("spring"))
		{
			PlayerPrefs.SetString("spring","locked");
		}
		if (!PlayerPrefs.HasKey("snow"))
		{
			PlayerPrefs.SetString("snow","locked");
		}
		
		if (PlayerPrefs.GetString("snow").Equals("locked"))
		{
			snow.image.color = Color.gray;
		}
		
		if (PlayerPrefs.GetString("spring").Equals("locked"))
		{
			spring.image.color = Color.gray;
		}
		print (PlayerPrefs.GetString ("snow"));
	}
	
	void sounds(AudioClip aud)
	{
		// Plays clicksound only when the "Sounds" pref is exactly the string "True".
		if (PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			GetComponent<AudioSource>().PlayOneShot(clicksound);
		}
	}
	public void selectSeason(string name) {
		sounds (clicksound);
		if (name == "spring") {
			if (PlayerPrefs.GetString (name).Equals ("locked")) {
				GameObject popup = Instantiate (GC.popup);
				// The last string is the action name the popup acts on; nothing here unlocks the
				// season or takes gold.
				popup.GetComponent<PopUp>().setPopUp ("Season Locked", "Do you want to purchase using 200 Gold?", "PURCHASE", "purchaseSeasonSpring");    
				popup.gameObject.transform.SetParent(GC.gameObject.transform,false);
			}
			else if (PlayerPrefs.GetString (name).Equals ("unlocked")) {
				setValues(name);
			}
		}
		else if (name=="snow") {
			if (PlayerPrefs.GetString (name).Equals ("locked")) {
				GameObject popup = Instantiate (GC.popup);
				popup.GetComponent<PopUp>().setPopUp ("Season Locked", "Do you want to purchase using 200 Gold?", "PURCHASE", "purchaseSeasonSnow");    
				popup.gameObject.transform.SetParent(GC.gameObject.transform,false);
			}
			else if (PlayerPrefs.GetString (name).Equals ("unlocked")) {
				setValues(name);
			}
		}
		else if (name=="autumn") {
			// Autumn is applied without reading its lock key.
			setValues (name);
		}
		
		
	}
}
