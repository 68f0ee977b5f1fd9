using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it be clipped to only show what's visible within the specified screen area.
/// This can be extremely useful if you want it to show within some UI panel, for example.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	private Camera  mCam;
	
	void Start()
    {
		mCam = camera;
		
		if (sourceCamera == null)
            sourceCamera = Camera.main;
	}
	
	void LateUpdate()
    {
		if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Normalized viewport rect. Its y comes from bottomRight because screen y grows
            // upward. For example, corners at (100,500) and (300,200) on a 1000x800 screen give x
            // 0.1, y 0.25, w 0.2, h 0.375.
            Rect viewportRect = new Rect(topLeftScreen.x/Screen.width, bottomRightScreen.y/Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width , (topLeftScreen.y-bottomRightScreen.y)/Screen.height);
            // Orthographic half-height scales with that height fraction, so the example with
            // fullSize 1 gives 0.375.
            float screenHeight = fullSize * (viewportRect.height);
			if(viewportRect != mCam.rect)
				mCam.rect = viewportRect;

			if(mCam.orthographicSize != screenHeight)
				mCam.orthographicSize = screenHeight;
		}
    }
}
