/*
 * Keeps this UI element over the goal each frame by projecting the goal's world position to the
 * screen through the main camera, then back into the NGUI camera's world space.
 */
using UnityEngine;

public class GoalMarker : MonoBehaviour
{
		public GameObject goal;
		public Camera mainCamera;
		private Camera nguiCamera;

		void Start ()
		{
				mainCamera = Camera.main.camera;
				nguiCamera = GameObject.Find ("NguiCamera").camera;
				goal = GameObject.Find ("Goal(Clone)").gameObject;
		}
		
		void Update ()
		{
				Vector3 pos = mainCamera.WorldToScreenPoint (goal.transform.position);
				Vector3 screenPos = new Vector3 (pos.x, pos.y, 0.0f);
				transform.position = nguiCamera.ScreenToWorldPoint (screenPos);
		}
}
