// Stand-in for NGUI (UI toolkit): UIRoot, the root of a UI hierarchy and its virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
