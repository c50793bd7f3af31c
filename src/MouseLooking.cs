/*
 * Turns the object by touch drag as a look control: the first touch left of 80% of the screen
 * width steers yaw and pitch, scaled by the saved "sens" sensitivity and frame time. Each frame
 * the rotation is rebuilt from the starting local rotation, so the accumulated angles rotationX
 * and rotationY fully define the view. Input is ignored while the game is over or paused. Stun
 * sets a pitch offset that decays back to zero over following frames.
 */
using UnityEngine;

public class MouseLooking : MonoBehaviour
{
	
	public float sensitivityX = 1f;
	public float sensitivityY = 1f;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	public float delayMouse = 1.0f;
	
	private float rotationX = 0F;
	private float rotationY = 0F;
	private float rotationXtemp = 0F;
	private float rotationYtemp = 0F;
	
	private Quaternion originalRotation;
	private float stunY;
	private Vector2 controllerPositionTemp ;
	private Vector2 controllerPositionNext ;
	public Texture2D tex;
	private Rect bounds;
	private int width;
	GamePlayController gpc;
	void Awake(){
		
		bounds = new Rect (0, 0, Screen.width / 6, Screen.height);
		if (!PlayerPrefs.HasKey("sens"))
		{
			// The default of 0.4 is written only when no value is saved; Start reads it back into
			// both axes.
			PlayerPrefs.SetFloat ("sens",0.4f);
		}


		Debug.Log("Mouse looking called");
	}

	void Start ()
	{

		if (GetComponent<Rigidbody>())
		{

			GetComponent<Rigidbody>().freezeRotation = true;

		}
		
		originalRotation = transform.localRotation;
		print ("Sensy"+PlayerPrefs.GetFloat ("sens"));
		sensitivityX =  PlayerPrefs.GetFloat ("sens");
		sensitivityY = PlayerPrefs.GetFloat ("sens");
		gpc = FindObjectOfType<GamePlayController> ();
	}

	void Update ()
	{
		if (GamePlayController.isOver || gpc.getPauseStatus()) {
			return;
		}
		// Pitch sensitivity always follows yaw, so setting sensitivityX alone changes both.
		sensitivityY = sensitivityX;
		// stunY loses one twentieth of itself per frame, e.g. 10 becomes 9.5, then 9.025, easing
		// toward 0.
		stunY += (-stunY)/20.0f;
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch(i).position.x< Screen.width*0.8f)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					// Y is flipped to top-down screen coordinates; on Began only the anchor is
					// reset, so first contact causes no jump.
					controllerPositionNext = new Vector2( 
					                                     Input.GetTouch(i).position.x,
					                                     Screen.height - Input.GetTouch(i).position.y);
					controllerPositionTemp = controllerPositionNext;
					
				}
				else {
					
					controllerPositionNext = new Vector2( 
					                                     Input.GetTouch(i).position.x,
					                                     Screen.height - Input.GetTouch(i).position.y);
					Vector2 controllerPositionCurrent = controllerPositionNext - controllerPositionTemp;	
					rotationX = rotationXtemp + controllerPositionCurrent.x * sensitivityX * Time.deltaTime;
					rotationY = rotationYtemp + (- controllerPositionCurrent.y) * sensitivityY * Time.deltaTime;
					
					// The anchor moves halfway to the finger each frame, so with a still finger
					// the remaining offset halves per frame and turning eases out.
					controllerPositionTemp = Vector2.Lerp (controllerPositionTemp,
					                                      controllerPositionNext,
					                                      0.5f);
				}
				// Only the first touch in the steering area is used each frame.
				break;
				
				
				
				
				
			}
		}
		// Yaw reaching ±360 resets both the angle and its stored copy to 0, so the next frame
		// continues from there.
		if (rotationX >= 360)
		{
			rotationX = 0;
			rotationXtemp = 0;
		}
		if (rotationX <= -360)
		{
			rotationX = 0;
			rotationXtemp = 0;
		}
		rotationX = ClampAngle (rotationX, minimumX, maximumX);
		rotationY = ClampAngle (rotationY, minimumY, maximumY);
		
		Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
		Quaternion yQuaternion = Quaternion.AngleAxis (rotationY + stunY, Vector3.left);
		transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		rotationXtemp = rotationX;
		rotationYtemp = rotationY;
	}

	
	void Stun (float val)
	{
		stunY = val;
	}
	
	
	private static float ClampAngle (float angle, float min, float max)
	{
		
		
		if (angle < -360F)
			
			angle += 360F;
		
		
		if (angle > 360F)
			
			angle -= 360F;
		
		return Mathf.Clamp (angle, min, max);
	}
}
