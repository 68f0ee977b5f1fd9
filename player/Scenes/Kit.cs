// Scene-building helpers for the player's scene table: plain objects, NGUI labels, sprites and buttons.
using UnityEngine;

namespace Player
{
	public static class Kit
	{
		public static GameObject Obj (string name, GameObject parent = null)
		{
			GameObject o = new GameObject (name);
			if (parent != null)
				o.transform.parent = parent.transform;
			return o;
		}

		public static GameObject Obj (string name, GameObject parent, Vector3 localPosition)
		{
			GameObject o = Obj (name, parent);
			o.transform.localPosition = localPosition;
			return o;
		}

		public static UILabel Label (string name, GameObject parent, string text = "")
		{
			UILabel label = Obj (name, parent).AddComponent<UILabel> ();
			label.text = text;
			return label;
		}

		public static UISprite Sprite (string name, GameObject parent, string spriteName = "")
		{
			UISprite sprite = Obj (name, parent).AddComponent<UISprite> ();
			sprite.spriteName = spriteName;
			return sprite;
		}

		/// <summary>A button carrying one ButtonType, as the scenes' ButtonController buttons do.</summary>
		public static GameObject Button (string name, GameObject parent, ButtonType type)
		{
			GameObject o = Obj (name, parent);
			o.AddComponent<ButtonController> ().buttonType = type;
			return o;
		}

		/// <summary>An NGUI-style button that sends one method to one target.</summary>
		public static GameObject Message (string name, GameObject parent, GameObject target, string functionName)
		{
			GameObject o = Obj (name, parent);
			UIButtonMessage message = o.AddComponent<UIButtonMessage> ();
			message.target = target;
			message.functionName = functionName;
			return o;
		}

		/// <summary>A label whose text UiLocalize takes from TextTable's row textId.</summary>
		public static UILabel Localized (string name, GameObject parent, int textId)
		{
			UILabel label = Label (name, parent);
			label.gameObject.AddComponent<UiLocalize> ().textId = textId;
			return label;
		}

		/// <summary>"UI Root" with UIRoot and its scaler, and the NGUI camera under it.</summary>
		public static GameObject UiRoot (out GameObject camera, string cameraName = "Camera")
		{
			GameObject root = Obj ("UI Root");
			root.AddComponent<UIRoot> ();
			root.AddComponent<NGUIUtilScalableUIRoot> ();
			camera = Obj (cameraName, root);
			Camera cam = camera.AddComponent<Camera> ();
			cam.orthographic = true;
			cam.orthographicSize = 1;
			return root;
		}
	}
}
