// Stand-in for NGUI (UI toolkit): UIButtonMessage, a button that sends one method to one target when clicked.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) {
			return;
		}
		// No target: the message goes to this button's own object, as NGUI does.
		GameObject receiver = (target != null) ? target : gameObject;
		// The button passes itself; methods without a parameter are called without it.
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
