/*
 * Drives a profile button that shows the signed-in Google Play player or a disconnected
 * placeholder, and either opens the leaderboards or starts a sign-in when pressed. Connection
 * events from GooglePlayConnection update the name text and icon, and the saved "player_score" is
 * submitted on connect and again before the leaderboard UI opens. actionType is the shared state:
 * Update rewrites it every frame from the connection state, and actionOfProfile reads it to pick
 * one of the two actions. The account is saved to PlayerPrefs on connect so a later sign-in can
 * pass it back to Connect.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardManager : MonoBehaviour {

	public Image UserIcon;
	public Text UserName;
	public Texture2D defaultTexture;
	Texture2D texture;
	public GameController GC;
	/// <summary>
	/// Holds "connect" or "profile"; Update overwrites it each frame from the connection state, so
	/// a value set in a handler lasts at most until the next frame.
	/// </summary>
	string actionType = "connect";
	const string LEADERBOARD_NAME = "leaderboard_leaderborad";
	// Initialize at the starting of the Script
	void OnEnable()
	{
		// Removed first, so re-enabling the object does not add a second handler
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		//Listening Googlplayer Events
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

	}

	// Use this for initialization
	void Start () {

		GC = FindObjectOfType<GameController>();
		// The events only report changes, so the current state is applied once here to set the
		// first name and icon.
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		} else {
			OnPlayerDisconnected();
		}


	}
	//Unsubscribe from all events at the object destroy
	void OnDestroy()
	{

		// The events are static, so the handlers are removed here to stop calls into a destroyed
		// object.
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
	}

	// Update is called once per frame
	void Update () {

		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			actionType = "profile";
		} else {
			actionType = "connect";
		}

	}
	public void showLeaderBoardsUI() {

		SA_Singleton<GooglePlayManager>.Instance.SubmitScore(LEADERBOARD_NAME, 
			PlayerPrefs.GetInt ("player_score"));

		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI ();
	}

	//Attach onto the on Disconnection //
	private void OnPlayerDisconnected() {
		UserName.text = "Player Disconnected";
		UserIcon.overrideSprite = null;
		UserIcon.material.mainTexture = defaultTexture;
		actionType = "connect";
		Debug.Log("Connection Failed");
	}
	//Attach onto the on succesfull Connection //
	private void OnPlayerConnected() {
		actionType = "profile";
		PlayerPrefs.SetString("PlayerGPS", SA_Singleton<GooglePlayManager>.Instance.currentAccount);
		UserName.text = SA_Singleton<GooglePlayManager>.Instance.player.name;
		// With no icon, the sprite and material texture keep whatever they held before.
		if(SA_Singleton<GooglePlayManager>.instance.player.icon != null) {
			texture = SA_Singleton<GooglePlayManager>.Instance.player.icon;
			UserIcon.overrideSprite =
				Sprite.Create (texture,
				               new Rect (0, 0,texture.width,texture.height),
				               new Vector2 (0.5f, 0.5f),
				               100);
			UserIcon.material.mainTexture = SA_Singleton<GooglePlayManager>.Instance.player.icon;
		}
		SA_Singleton<GooglePlayManager>.Instance.SubmitScore(LEADERBOARD_NAME, PlayerPrefs.GetInt ("player_score"));
		Debug.Log("Connection Succeeded");
	}
	//Attach on the Connection Failed //
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			Debug.Log("Connected!");
		} else {
			Debug.Log("C0nnection failed with code: " + result.code);
			// The popup is built from the GameController's prefab and parented under its object;
			// false keeps the prefab's local layout instead of its world position.
			GameObject popup = Instantiate (GC.popup);
			popup.GetComponent<PopUp>().setPopUp ("Login Failed", "Internet Connection Failed to Login", "OK", "ok");    
			popup.transform.SetParent(GC.gameObject.transform,false);
		}
	}
	//on Profile clicked Function //
	public void actionOfProfile() {

		if(actionType.Equals("profile")) {
			showLeaderBoardsUI();
		} else if(actionType.Equals("connect")) {
			UserName.text = "Connecting...";
			// A saved account is reused only if it contains "@"; otherwise Connect runs with no
			// account argument.
			if(PlayerPrefs.HasKey("PlayerGPS") && PlayerPrefs.GetString("PlayerGPS").Contains("@")) {
				SA_Singleton<GooglePlayConnection>.Instance.Connect(PlayerPrefs.GetString("PlayerGPS"));

			} else {
				SA_Singleton<GooglePlayConnection>.Instance.Connect();

			}
		}
		print(actionType);
	}
}
