/*
 * Runs in the editor and in play mode, and raises the UIRoot's manual height whenever the screen
 * is proportionally taller than manualWidth by manualHeight.
 */
#define NGUI
using UnityEngine;

[ExecuteInEditMode]
public class NGUIUtilScalableUIRoot : MonoBehaviour
{
		private UIRoot uiRoot_;
		public int manualWidth = 320;
		public int manualHeight = 240;

		void Awake ()
		{
				uiRoot_ = GetComponent<UIRoot> ();
		}

		void Update ()
		{
				if (uiRoot_ && manualWidth > 0 && manualHeight > 0) {
						int calcHeight = manualHeight;
						// With 320 by 240, a 1024x768 screen gives exactly 1 and keeps 240, while
						// a 960x1280 screen gives about 1.78 and sets 426.
						float manualRatio = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);

						if (manualRatio > 1.0f)
								calcHeight = (int)(calcHeight * manualRatio);

						if (uiRoot_.manualHeight != calcHeight) {
								uiRoot_.manualHeight = calcHeight;
						}
				}
		}
}
