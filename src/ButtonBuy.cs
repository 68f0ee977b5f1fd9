/*
 * Forwards a click to the scene's StoreController as a purchase of itemType, unless the store is
 * frozen.
 */
using UnityEngine;

public class ButtonBuy : MonoBehaviour {
	public Item itemType;
	private StoreController storeController;

	public void Start () {
		storeController = GameObject.Find("StoreController").GetComponent<StoreController>();
	}

	public void OnClick () {
		if(!storeController.freeze){
			storeController.OnClickBuy(itemType);
		}
	}
}
