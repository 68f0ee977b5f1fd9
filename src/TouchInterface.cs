/*
 * Spawns a touch icon for one body part. While this object is not being dragged, it is pinned to
 * the point where a ray from the IK target hits a surface on layerMask (layer 11 by default).
 */
using UnityEngine;

[SelectionBase]
[AddComponentMenu("PELVELIX/Touch Interface")]
public class TouchInterface : MonoBehaviour
{
	public GameObject ikTarget;
	public BodyParts bodyParts;

	public bool isDrag = true;
	
	public Vector3 offset = Vector3.zero;
	public LayerMask layerMask = (1<<11);


	Vector3 removePos;



	void Start()
	{
		GameObject touchIcon = Instantiate(Resources.Load("TouchIcon", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
		touchIcon.name = "TouchIcon(" + bodyParts.ToString() + ")";
		touchIcon.transform.parent = GameObject.Find("Panel(MainScreen)").transform;
		touchIcon.transform.localScale = Vector3.one;
		GameObject.Find("Gui").GetComponent<GuiController>().SetTouchIcon((int) bodyParts, touchIcon);

		touchIcon.GetComponent<TouchIcon>().Init(this.gameObject, bodyParts);
		RemovePosition();
		isDrag = false;
	}



	void Update()
	{
		//動かさない設定の場合
		if(!isDrag) 
		{
			RemovePosition();
			gameObject.transform.position = removePos;
		}
	}



	public void RemovePosition()
	{
		Vector3 orig = ikTarget.transform.position + offset;
		// The ray starts 10 units back along z from ikTarget plus offset and reaches 50 units
		// along this object's forward direction. With no hit, removePos keeps its previous value,
		// which is Vector3.zero at first.
		orig.z = orig.z - 10;

		RaycastHit hit;
		if(Physics.Raycast(orig, gameObject.transform.forward, out hit, 50, layerMask))
		{
			removePos = hit.point;
		}
	}
}
