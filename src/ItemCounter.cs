/*
 * Shows the count of one item type as "x" plus the number, for example "x3", read by the enum's
 * integer index; it changes only when UpdateCounter is called.
 */
using UnityEngine;

public class ItemCounter : MonoBehaviour {
    public Item itemType;
		
	private UILabel label;
	
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		label.text = "x" + MonoSingleton<PlayData>.instance.inventory[(int)itemType].ToString();
	}

	public void UpdateCounter(){
		label.text = "x" + MonoSingleton<PlayData>.instance.inventory[(int)itemType].ToString();
	}
}
