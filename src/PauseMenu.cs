/*
 * Pause panel that links a sensitivity slider to MouseLooking and handles the resume, replay and
 * main-menu buttons. OnEnable loads the current sensitivity into the slider and saves it, and
 * setValue writes both axes and the "sens" pref. Each button press ends by destroying the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {



	public AudioClip click;
	public Slider SensitivitySlider;
	public MouseLooking Mouse;


	// Use this for initialization
	void OnEnable () {
		Mouse = FindObjectOfType<MouseLooking>();
		SensitivitySlider.value = Mouse.sensitivityX;
		PlayerPrefs.SetFloat ("sens", SensitivitySlider.value);
		
	}
	
	/// <summary>
	/// Both axes are set, though MouseLooking copies X into Y each frame anyway.
	/// </summary>
	public void setValue(float value) {
		Mouse.sensitivityX = value;
		Mouse.sensitivityY = value;
		PlayerPrefs.SetFloat ("sens", value);
		
		
	}
	public void ClickButton(string name)
	{


		if (PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			GetComponent<AudioSource>().PlayOneShot(click);
		}

		if (name.Equals("resume"))
		{
			FindObjectOfType<GamePlayController> ().setPauseStatus (false);
			Time.timeScale = 1.0f;
		}
		
		else if (name.Equals("replay"))
		{
			// Time scale is restored before pauseButtonsAction runs for replay and main.
			Time.timeScale = 1.0f;
			FindObjectOfType <GamePlayController> ().pauseButtonsAction ("replay");

		}
		else if (name.Equals("main"))
		{
			Time.timeScale = 1.0f;
			FindObjectOfType <GamePlayController> ().pauseButtonsAction ("main");
		}

		Destroy(this.gameObject);
	}

}
