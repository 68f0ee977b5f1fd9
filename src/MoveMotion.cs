/*
 * Tilts the body IK target from the device accelerometer. The reading is smoothed each frame, and
 * while the game is not paused and the gyro option is on, its x axis drives a roll about local z.
 */
using UnityEngine;

public class MoveMotion : MonoBehaviour {
	
	public float speed = 10f;
	public bool motion;
	public Transform bodyRotation;
	
	void Start () {
		bodyRotation = GameObject.Find ("InterfaceIK(Body)/IKtarget").gameObject.transform;
	}

	private Vector3 acc;
	
	void Update () {
		// Moving 20% of the way toward each new reading smooths out jitter.
		acc = Vector3.Lerp(acc, Input.acceleration, 0.2f);
		var y = -acc.z * 60 - 20;
		var z = -acc.x * 60;
		
		y = ClampAngle(y, -20f, 30f);

		if(!MonoSingleton<MasterController>.instance.pause){
			if(MonoSingleton<OptionSetting>.instance.gyroSencer){
				bodyRotation.localRotation = Quaternion.Slerp (bodyRotation.localRotation, Quaternion.Euler (new Vector3 (0, 0, z)), Time.deltaTime * speed);
			}
		}
	}


	private float ClampAngle(float angle, float from, float to)
	{
		// Folds angles above 180, clamps them, then maps negatives into 0 to 360: -50 with the
		// range -20 to 30 becomes -20, then 340.
		if (angle > 180f) angle = 360f - angle;
		angle = Mathf.Clamp(angle, from, to);
		if (angle < 0f) angle = 360f + angle;
		return angle;
	}
}
