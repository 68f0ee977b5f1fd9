/*
 * Tracks whether the left-arm and right-arm grip sensors are both inside this trigger, and calls
 * SceneController.GameGoal when an entry leaves both flags set. Enters and exits are ignored while
 * MasterController reports a pause.
 */
using UnityEngine;

public class GoalCheck : MonoBehaviour
{
	public bool leftArm;
	public bool rightArm;
	
	void OnTriggerEnter (Collider collider)
	{
		if (!MasterController.instance.pause) {
			if (collider.gameObject.tag == "GripSensor") {
				// Leg sensors match no case, but they still reach the both-arms check below.
				switch (collider.gameObject.GetComponent<GripSensor> ().bodyParts) {

				case BodyParts.ArmLeft:
					leftArm = true;
					break;
	
				case BodyParts.ArmRight:	
					rightArm = true;
					break;
	
				}
	
				if (leftArm && rightArm) {	
					GameObject.Find ("SceneController").GetComponent<SceneController> ().GameGoal ();
				}
			}
		}
	}

	void OnTriggerExit (Collider collider)
	{
		if (!MasterController.instance.pause) {
			if (collider.gameObject.tag == "GripSensor") {
				switch (collider.gameObject.GetComponent<GripSensor> ().bodyParts) {

				case BodyParts.ArmLeft:
					leftArm = false;
					break;

				case BodyParts.ArmRight:	
					rightArm = false;
					break;

				}
			}
		}		
	}
}
