/*
 * Runs the item shop: it shows each item's owned count and price, deducts money and adds the item
 * on purchase, and saves through PlayData. Label indexes 0 to 3 match inventory slots, Item values
 * and rows of GameData.ItemData, whose column 1 is the price. A failed purchase opens a message
 * window and sets freeze until WindowConfirm closes it.
 */
using UnityEngine;

public class StoreController : MonoBehaviour {
	private GameObject messageWindow;
	private UILabel labelMessage;
	public bool freeze;

	public UILabel[] labelData;
	public UILabel moneyDisplay;
	public SceneStatus sceneStatus;
	//--------------------------------------------------------------
	void Awake () {
		// Without a MasterController this scene loads build index 0 instead; otherwise it
		// registers its scene status with the controller.
		if( MasterController.instance == null ) {
			Application.LoadLevel( 0 );
		}
		else {
			MasterController.instance.sceneStatus = sceneStatus;
		}
	}
	//--------------------------------------------------------------
	void Start () {
		// GameObject.Find only finds active objects, so the window is looked up before it is
		// hidden.
		labelMessage = GameObject.Find("Label(Message)").GetComponent<UILabel>();
		labelMessage.text = string.Empty;
		messageWindow = GameObject.Find("MessageWindow");
		messageWindow.SetActive(false);
		
		labelData = new UILabel[4];
		labelData[0] = GameObject.Find("UI Root/Camera/Button(Belay)/Label(Data)").GetComponent<UILabel>();
		labelData[1] = GameObject.Find("UI Root/Camera/Button(Rope)/Label(Data)").GetComponent<UILabel>();
		labelData[2] = GameObject.Find("UI Root/Camera/Button(Choco)/Label(Data)").GetComponent<UILabel>();
		labelData[3] = GameObject.Find("UI Root/Camera/Button(Drink)/Label(Data)").GetComponent<UILabel>();
		// Each label shows a fixed weight text, the owned count and the price from ItemData column
		// 1.
		labelData[0].text = "0.1 kg" + "\nx" + PlayData.instance.inventory[0] + "\n" + GameData.ItemData[0,1];
		labelData[1].text = "2.5 kg" + "\nx" + PlayData.instance.inventory[1] + "\n" + GameData.ItemData[1,1];
		labelData[2].text = "0.1 kg" + "\nx" + PlayData.instance.inventory[2] + "\n" + GameData.ItemData[2,1];
		labelData[3].text = "0.3 kg" + "\nx" + PlayData.instance.inventory[3] + "\n" + GameData.ItemData[3,1];
		
		// The money label's text is first set in BuyCommit, after a purchase.
		moneyDisplay = GameObject.Find("Label(Money)").GetComponent<UILabel>();
	}
	//--------------------------------------------------------------
	public void OnClickBuy( Item itemType )
	{
		// Exact money is enough: 500 buying a 500 item leaves 0. The item's enum value picks both
		// the price row and the inventory slot.
		if( PlayData.instance.playMoney >= GameData.ItemData[(int)itemType,1] ) {
			PlayData.instance.playMoney -= GameData.ItemData[(int)itemType,1];
			PlayData.instance.inventory[(int)itemType]++;
			BuyCommit();
		}
		else {
			// freeze stays true until WindowConfirm, and the message text is chosen by the current
			// language.
			freeze = true;
			messageWindow.SetActive(true);
			labelMessage.text = TextTable.text[16, (int)OptionSetting.instance.language].ToString() ;	// お金が足りません
		}
	}
	//--------------------------------------------------------------
	public void BuyCommit()
	{
		Debug.Log("BuyCommit");
		// Rebuilds all four labels from PlayData and then saves, which also writes options and
		// scores.
		moneyDisplay.text = PlayData.instance.playMoney.ToString();
		labelData[0].text = "0.1 kg" + "\nx" + PlayData.instance.inventory[0] + "\n" + GameData.ItemData[0,1];
		labelData[1].text = "2.5 kg" + "\nx" + PlayData.instance.inventory[1] + "\n" + GameData.ItemData[1,1];
		labelData[2].text = "0.1 kg" + "\nx" + PlayData.instance.inventory[2] + "\n" + GameData.ItemData[2,1];
		labelData[3].text = "0.3 kg" + "\nx" + PlayData.instance.inventory[3] + "\n" + GameData.ItemData[3,1];
		PlayData.instance.SavePlaydata();
	}
	//--------------------------------------------------------------
	public void WindowConfirm()
	{
		// Hides the message window and clears freeze.
		freeze = false;
		messageWindow.SetActive(false);
	}

	//--------------------------------------------------------------
}
