/*
 * For leg parts, finds the matching toe target at Start. While ikActive, turns the child named
 * IKtarget to face it every frame; other parts keep the inspector's insideTarget.
 */
using UnityEngine;

public class IKdirectionController : MonoBehaviour {

	public Transform insideTarget;
	public GameObject ikPoint;
	public BodyParts bodyParts;
	public bool ikActive;
	
	void Start () {

		if(bodyParts == BodyParts.LegLeft){
			insideTarget = GameObject.Find("ToeTargetLeft").transform;
		}
		if(bodyParts == BodyParts.LegRight){
			insideTarget = GameObject.Find("ToeTargetRight").transform;
		}
		ikPoint = gameObject.transform.FindChild ("IKtarget").gameObject;
	}

	void Update () {
		if(ikActive)
			ikPoint.transform.LookAt (insideTarget);
	}
}
