// Stand-in for NGUI (UI toolkit): UILabel, a text widget.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	public int spacingX;
	public int spacingY;
}
