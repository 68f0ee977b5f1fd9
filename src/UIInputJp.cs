/*
 * Opens the touch keyboard for one NGUI label. Once the keyboard reports done, it copies the typed
 * text back, masked with asterisks in secure mode. TouchScreenKey must run before Update reads the
 * keyboard.
 */
using UnityEngine;

public class UIInputJp : MonoBehaviour {
	private TouchScreenKeyboard keyboard;
	public bool secure;
	public string inputtedName;
	public UILabel inputLabel;
	private bool inputKey = false;
	private string maskedText;

	// Use this for initialization
	void Start () {
	
	}
	
	public void TouchScreenKey(){
		if(!secure){
			keyboard = TouchScreenKeyboard.Open(inputtedName, TouchScreenKeyboardType.Default);
		    keyboard.text = inputLabel.text;
		}else{
			// The arguments after the type turn on autocorrection, turn off multiline and turn on
			// secure entry; entry starts from the stored text, not the masked label.
			keyboard = TouchScreenKeyboard.Open(inputtedName, TouchScreenKeyboardType.Default, true, false, true);
			keyboard.text = inputtedName;
		}
		inputKey = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(inputKey && keyboard.done){
			inputtedName = keyboard.text;
			if(!secure){
				inputLabel.text = inputtedName;
			}else{
				maskedText = string.Empty;
				// One asterisk per character, so "abc" shows as "***".
				for(int i = inputtedName.Length; i > 0; i--){
					maskedText = maskedText + "*";
				}
				inputLabel.text = maskedText;
			}
			inputKey = false;
		}
	}
}
