// Stand-in for NGUI (UI toolkit): UISprite, an atlas sprite widget (no atlas here, just its name and fill).
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
