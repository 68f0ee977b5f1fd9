/*
 * Adds this trigger's point value to ScoreKeeper the first time a collider tagged GripSensor
 * enters it.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{

	public bool check;
	public int checkPointId;
	public int point;

	void OnTriggerEnter (Collider col)
	{
		if (!check) {
			if (col.gameObject.tag == "GripSensor") {
				GameObject.Find ("SceneController").GetComponent<ScoreKeeper> ().ApplyScore (point);
				// This is set only after scoring, so later entries add nothing.
				check = true;
			}
		}
	}
}
