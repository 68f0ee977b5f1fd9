/*
 * Shows the player's money once in Start; later changes do not appear until the component starts
 * again.
 */
using UnityEngine;

public class MoneyDisplay : MonoBehaviour {
	
	public UILabel moneyDisplay;

	// Use this for initialization
	void Start () {
		moneyDisplay = GetComponent<UILabel>();
		moneyDisplay.text = MonoSingleton<PlayData>.instance.playMoney.ToString();
	}
}
