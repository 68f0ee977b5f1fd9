// Stand-in for NGUI (UI toolkit): UIWidget, the base of every drawn UI element (size, depth, tint).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 20;
	public int depth;
	public Color color = Color.white;
}
