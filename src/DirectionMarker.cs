/*
 * Turns this marker each frame so it points from the player toward the goal as both appear on
 * screen, using objects found by name once in Start.
 */
using UnityEngine;

public class DirectionMarker : MonoBehaviour {

	private Camera uiCamera;
	public Transform playerPosition;
	public Transform goalPosition;

	void Start () {
		uiCamera = Camera.main;
		playerPosition = GameObject.Find("PlayerAvatar").transform;	
		goalPosition = GameObject.Find("Goal(Clone)").transform;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 playerScreen = uiCamera.WorldToScreenPoint (playerPosition.position);
		Vector3 goalScreen = uiCamera.WorldToScreenPoint (goalPosition.position);
		// Angle of the screen-space vector from player to goal: a goal straight to the right gives
		// 0 degrees, one straight above gives 90.
		float myAng = Mathf.Atan2 (goalScreen.y - playerScreen.y, goalScreen.x - playerScreen.x);
		float myDeg = myAng * Mathf.Rad2Deg;
				
		// Moves Atan2's range of -180 to 180 into 0 to 360, so -90 (goal straight below) becomes
		// 270.
		if (myDeg < 0.0f) {
			myDeg = 360.0f + myDeg;			
		}

		Vector3 fwd = playerPosition.TransformDirection (Vector3.forward);		
		Vector3 tarDir = new Vector3 (playerScreen.x, playerScreen.y, 0.0f) - new Vector3 (goalScreen.x, goalScreen.y, 0.0f); 
		float angleFromForward = Vector3.Angle (fwd, tarDir);
			
		// The offset of minus or plus 90 depends on whether the player's forward axis and the
		// goal-to-player screen vector lie within 90 degrees of each other.
		if (Mathf.Abs (angleFromForward) <= 90.0f) {
			transform.localEulerAngles = new Vector3 (0, 0, myDeg - 90.0f);	
		} else {
			transform.localEulerAngles = new Vector3 (0, 0, myDeg + 90.0f);
		}	
	}
}
