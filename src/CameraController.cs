/*
 * Orbits the camera pivot around the player from swipes, and eases the pivot back toward the
 * player while no finger is down. Update reads touch phases to build a yaw x and a pitch y, then
 * places the pivot at a fixed offset rotated by those angles. All of this is skipped while the
 * TouchController reports a drag or the game is paused.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	TouchController touchController;

	public Transform player;
	public Transform cameraPivot;

	public bool touch;
	public bool resetPosition;

	Vector3 velocity = Vector3.zero;
	
	float x = 0.0f;
	float y = 0.0f;

	float xspeed = 100.0f;
	float yspeed = 100.0f;

	float distance = 10.0f;

	public float speed = 1.0f;

	Transform rotatetarget;
	Transform targetObj;

	float dy = 1f;

	float yMinLimit = -20f;
	float yMaxLimit = 80f;

	void Start () {
		touchController = GetComponent<TouchController>();
			
		rotatetarget = cameraPivot;
		targetObj = player;
	}

	void Update () {

		if(touchController.isDrag) { return; }

		//ポーズ時はカメラ処理を行わない
		if(MonoSingleton<MasterController>.instance.pause) { return; }

		for (int i = 0; i < Input.touchCount; ++i) {
			Touch touch = Input.GetTouch(i);

			switch (touch.phase) {
				// タッチ
			case TouchPhase.Began:
				this.touch = true;
				break;
				
				// スワイプ
			case TouchPhase.Moved:
				// With xspeed 100, a 5-pixel swipe adds 5 * 100 * 0.1 = 50 degrees of yaw;
				// vertical motion is subtracted, so an upward swipe lowers the pitch.
				x += touch.deltaPosition.x * xspeed * 0.1f;
				y -= touch.deltaPosition.y * yspeed * 0.1f;

				y = ClampAngle(y, yMinLimit, yMaxLimit);

				Quaternion rotation = Quaternion.Euler(y, x, 0);
				Vector3 position = rotation * new Vector3( 0.0f, dy, -distance ) + targetObj.position;

				rotatetarget.rotation = rotation;
				rotatetarget.position = position;
				break;

				// タッチオフ
			case TouchPhase.Ended:
				this.touch = false;
				break;
			}
		}

		// Runs every frame, so the pivot keeps the last swipe angles even with no touches this
		// frame.
		rotatetarget.position = Quaternion.Euler(y, x, 0) * new Vector3(0f, dy, -distance) + targetObj.position;

		if(!touch){
			cameraPivot.transform.position = Vector3.SmoothDamp(cameraPivot.transform.position, player.position, ref velocity,0.98f);

			if(resetPosition){
				// Slerp at 0.9 keeps 90% of the pivot's current rotation, so each frame it turns a
				// tenth of the way toward the player's rotation.
				cameraPivot.rotation = Quaternion.Slerp(player.rotation, cameraPivot.transform.rotation, 0.9f);
			}
		}
	}
	
	/// <summary>
	/// 回転角度を調整する
	/// </summary>
	private float ClampAngle(float angle, float from, float to)
	{
		// The angle is mapped into -180..180 before clamping and back into 0..360 after, so 350
		// stays 350 (via -10), 100 becomes 80 and -30 becomes 340 (via -20).
		if (angle > 180)	
		{
			angle = angle - 360;
		}
		angle = Mathf.Clamp(angle, from, to);
		if (angle < 0)
		{
			angle = 360 + angle;
		}
		return angle;
	}
}
