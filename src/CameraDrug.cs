/*
 * Turns swipes into an orbit of rotatetarget around targetObj, with yaw held to -45..45 degrees
 * and pitch held to the inspector limits. The rotated pose is applied only while the cameraDrag
 * option is on, but the angles still accumulate when it is off. While no touch is active, the
 * target eases toward targetObj.
 */
using UnityEngine;

public class CameraDrug : MonoBehaviour {

	TouchController touchController;

	public bool touch;

	public Transform rotatetarget;
	public Transform targetObj;

	public float distance;
	public float dy;

	private float x = 0.0f;
	private float y = 0.0f;

	public float xspeed = 2.0f;
	public float yspeed = 2.0f;

	public float yMinLimit = -40f;
	public float yMaxLimit = 10f;

	Vector3 velocity = Vector3.zero;

	void Start() {
		touchController = GetComponent<TouchController>();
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
				// With the default speed of 2, a 5-pixel swipe changes the angle by 5 * 2 * 0.1 =
				// 1 degree.
				x += touch.deltaPosition.x * xspeed * 0.1f;
				y -= touch.deltaPosition.y * yspeed * 0.1f;

				x = ClampAngle(x, -45f, 45f );
				y = ClampAngle(y, yMinLimit, yMaxLimit);

				Quaternion rotation = Quaternion.Euler(y, x, 0);
				Vector3 position = rotation * new Vector3( 0.0f, dy, -distance ) + targetObj.position;

				//カメラ操作が有効なら追従処理を行う
				if(MonoSingleton<OptionSetting>.instance.cameraDrag) {
					rotatetarget.rotation = rotation;
					rotatetarget.position = position;
				}
				break;
				
				// タッチオフ
			case TouchPhase.Ended:
				this.touch = false;
				break;
			}
		}

		if(!touch){
			// Velocity is kept in a field so the easing continues smoothly from one frame to the
			// next.
			rotatetarget.transform.position = Vector3.SmoothDamp(rotatetarget.transform.position, targetObj.position, ref velocity,0.98f);
		}
	}
	
	/// <summary>
	/// 回転角度を調整する
	/// </summary>
	private float ClampAngle(float angle, float min, float max) {
		// Only one 360 wrap is applied before clamping, so for x, 50 becomes 45 and -60 becomes
		// -45.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		
		return Mathf.Clamp (angle, min, max);
	}
}
