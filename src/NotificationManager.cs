/*
 * Keeps one persistent object that schedules Android local notifications when the app is paused
 * and reacts to the notification the app was launched from. Pausing schedules seven daily
 * cash-bonus notifications (ids 1 to 7) and, when energy is below 15, an energy-refill one (id 8),
 * then stores the pause time under "NowDate"; resuming cancels them all. Awake asks for the
 * launching notification id, and OnNotificationIdLoaded turns it into a reward popup or an energy
 * refill. "NowDate" is the shared timestamp, written on first start, on pause and on quit.
 */
using UnityEngine;
using System;

public class NotificationManager : MonoBehaviour {

	/// <summary>
	/// Static, so it survives scene loads; only the first instance keeps it set and stays alive.
	/// </summary>
	public static bool isLoaded = false;
	public DateTime CurrentTime, PreviousTime;
	DateTime OldDate;
	DateTime currentDate;
	TimeSpan Difference;
	void checkDay() {
		if (!PlayerPrefs.HasKey("NowDate"))
		{
			PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
		}
		currentDate = System.DateTime.Now;
		
		// NowDate holds DateTime.ToBinary as a decimal string, and FromBinary turns it back into a
		// date.
		DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NowDate")));
		print("oldDate: " + oldDate);
		Difference = currentDate.Subtract(oldDate);
		print ("Difference: "+Difference.Days);

		

	}

	void Awake () {

		
		if(!isLoaded){
			DontDestroyOnLoad(gameObject);
			isLoaded = true;
			
		}else{
			// Duplicate copies are destroyed and neither subscribe nor ask for the launch id again.
			Destroy(this.gameObject);
			return;
		} 
		// The handler is attached before the id is requested, so it is in place when the result
		// arrives.
		SA_Singleton<AndroidNotificationManager>.instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		SA_Singleton<AndroidNotificationManager>.instance.LocadAppLaunchNotificationId();
	}

	void OnNotificationIdLoaded(int notificationid) {
		// Ids 1 to 7 pay id × 200 cash, e.g. id 3 gives 600 and the popup action "addcash600"; the
		// notification is then cancelled.
		if (notificationid>0 && notificationid <8 )
		{
			
			GameObject popup = Instantiate (FindObjectOfType <GameController> ().popup);
			popup.name = "DailyBonus";
			popup.gameObject.transform.SetParent(FindObjectOfType <GameController> ().gameObject.transform,false);
			popup.GetComponent<PopUp>().setPopUp ("Daily Bonus", "You got a daily bonus of "+(notificationid*200)+" Cash.\nCome back tomorrow for more...", "COLLECT REWARD", "addcash"+((notificationid*200)));    
			SA_Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(notificationid,true);
			
			
		}

		if (notificationid==8) {
			EnergyFullNotification ();
			SA_Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(notificationid,true);
		}
		// For a negative id, energy is refilled to 15 if more than 900 seconds (15 minutes) have
		// passed since NowDate and energy is below 15, matching the 900-second delay of
		// notification 8.
		if (notificationid<0)
		{
			currentDate = System.DateTime.Now;
			
			DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NowDate")));
			print("oldDate: " + oldDate);
			Difference = currentDate.Subtract(oldDate);
			if ((Difference.TotalSeconds > 900) && PlayerPrefs.GetInt ("curr_energy") < 15) {
				
				PlayerPrefs.SetInt("curr_energy", 15);
				FindObjectOfType<GameController>().UpdateEnergy(0);
				GameObject popup = Instantiate (FindObjectOfType <GameController> ().popup);
				popup.gameObject.transform.SetParent(FindObjectOfType <GameController> ().gameObject.transform,false);
				popup.GetComponent<PopUp>().setPopUp ("Energy FULL", "Enjoy your hunt again.", "OK", "ok");


			}
			
			
		}
	}

	public void EnergyFullNotification(){
		
		// Energy is set straight to 15 rather than added to; UpdateEnergy is then called with 0.
		PlayerPrefs.SetInt("curr_energy", 15);
		FindObjectOfType<GameController>().UpdateEnergy(0);
		GameObject popup = Instantiate (FindObjectOfType <GameController> ().popup);
		popup.gameObject.transform.SetParent(FindObjectOfType <GameController> ().gameObject.transform,false);
		popup.GetComponent<PopUp>().setPopUp ("Energy FULL", "Enjoy your hunt again.", "OK", "ok");
		
		
	}
	
	/// <summary>
	/// Writes NowDate on first run so later reads of it have a value to parse.
	/// </summary>
	void Start () {
		if (!PlayerPrefs.HasKey("NowDate"))
		{
			PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
		}
	
	}

	public void LaunchNotification() {

		// The last argument is the delay in seconds: 86400 is one day, so notification n fires
		// after n days and offers n × 200 cash, the same amount OnNotificationIdLoaded grants for
		// id n.
		AndroidNotificationBuilder notification1 = new AndroidNotificationBuilder(1, Application.productName, "Free 200 Cash Bonus! Claim your Reward!", 86400);
		AndroidNotificationBuilder notification2 = new AndroidNotificationBuilder(2, Application.productName, "Free 400 Cash Bonus! Claim your Reward!", 2*86400);
		AndroidNotificationBuilder notification3 = new AndroidNotificationBuilder(3, Application.productName, "Free 600 Cash Bonus! Claim your Reward!", 3*86400);
		AndroidNotificationBuilder notification4 = new AndroidNotificationBuilder(4, Application.productName, "Free 800 Cash Bonus! Claim your Reward!", 4*86400);
		AndroidNotificationBuilder notification5 = new AndroidNotificationBuilder(5, Application.productName, "Free 1000 Cash Bonus! Claim your Reward!", 5*86400);
		AndroidNotificationBuilder notification6 = new AndroidNotificationBuilder(6, Application.productName, "Free 1200 Cash Bonus! Claim your Reward!", 6*86400);
		AndroidNotificationBuilder notification7 = new AndroidNotificationBuilder(7, Application.productName, "Free 1400 Cash Bonus! Claim your Reward!", 7*86400);

		notification1.SetIconName("notification_icon_name");
		notification1.SetSoundName("sound_notify");
		notification1.SetVibration(true);
		
		notification2.SetIconName("notification_icon_name");
		notification2.SetSoundName("sound_notify");
		notification2.SetVibration(true);
		
		notification3.SetIconName("notification_icon_name");
		notification3.SetSoundName("sound_notify");
		notification3.SetVibration(true);
		
		notification4.SetIconName("notification_icon_name");
		notification4.SetSoundName("sound_notify");
		notification4.SetVibration(true);
		
		notification5.SetIconName("notification_icon_name");
		notification5.SetSoundName("sound_notify");
		notification5.SetVibration(true);
		
		notification6.SetIconName("notification_icon_name");
		notification6.SetSoundName("sound_notify");
		notification6.SetVibration(true);
		
		notification7.SetIconName("notification_icon_name");
		notification7.SetSoundName("sound_notify");
		notification7.SetVibration(true);


		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification1);
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification2);
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification3);
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification4);
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification5);
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification6);
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification7);

		// The energy notification is added only below the cap of 15 and fires 900 seconds after
		// the pause.
		if (PlayerPrefs.GetInt ("curr_energy") < 15) {
			AndroidNotificationBuilder notification8 = new AndroidNotificationBuilder(8, "Energy Filled!", "Your Energy is refilled! Come back for hunting", 900);
			notification8.SetIconName("notification_icon_name");
			notification8.SetSoundName("sound_notify");
			notification8.SetVibration(true);
			SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification8);
		}



	}

	void OnApplicationPause(bool pause) {
		Debug.Log("Paused");
		if (pause) {
			LaunchNotification ();
			// The pause time is stored so the 900-second energy check on a later launch measures
			// from this pause.
			PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
		}
		else
			SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications ();
		

	
	}

	void OnApplicationQuit() {
		// Quitting also records the time, for the energy check on the next launch.
		PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
		
	}
}
