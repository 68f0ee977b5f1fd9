/*
 * Binds a trigger collider to one of the avatar's hand or toe bones and reports contact with
 * objects tagged Hold or CheckPoint to PlayerController as a grip or a release. A grip also shows
 * a popup and plays a sound. Start picks the bone and an index from bodyParts, then creates the
 * popup under the main screen panel. Update keeps this object on the bone each frame.
 */
using UnityEngine;

public class GripSensor : MonoBehaviour {

	private PlayerController playerController;
	public Transform targetIKpoint;
	public BodyParts bodyParts;
	/// <summary>
	/// Index into PlayerController.gripState: left arm 0, right arm 1, left leg 2, right leg 3.
	/// </summary>
	public int subscript;
	private GameObject gripPop;
	public SoundEffect se;

	void Start () {
		playerController = GameObject.Find("PlayerController").GetComponent<PlayerController>();
		Transform mainScreen = GameObject.Find("Panel(MainScreen)").transform;
		se = gameObject.AddComponent<SoundEffect>();
		se.SetAudioSource(SeType.SeGrip);

		// bodyParts must be one of these four values, because the popup and the bone are only set
		// here and are used unconditionally below.
		switch(bodyParts){
		case BodyParts.ArmLeft:
			subscript = 0;
			targetIKpoint = GameObject.Find("DEF-hand_L").transform;
			CreateGripPopup();
			break;
		case BodyParts.ArmRight:
			subscript = 1;
			targetIKpoint = GameObject.Find("DEF-hand_R").transform;
			CreateGripPopup();
			break;
		case BodyParts.LegLeft:
			subscript = 2;
			targetIKpoint = GameObject.Find("DEF-toe_L").transform;
			CreateGripPopup();
			break;
		case BodyParts.LegRight:
			subscript = 3;
			targetIKpoint = GameObject.Find("DEF-toe_R").transform;
			CreateGripPopup();
			break;
		}

		gripPop.GetComponent<PopupGrip>().bodyparts = bodyParts;
		transform.parent = targetIKpoint;
		// Setting parent keeps the world transform, so the local scale is reset to one under the
		// panel.
		gripPop.transform.parent = mainScreen;
		gripPop.transform.localScale = Vector3.one;
	}

	// グリップ表示用ポップアップを生成
	private void CreateGripPopup(){
		gripPop = Instantiate(Resources.Load("Popup(Grip)", typeof(GameObject))) as GameObject;
		gripPop.GetComponent<PopupGrip>().target = gameObject.transform;
	}

	void Update () {
		transform.position = targetIKpoint.transform.position;
		transform.rotation = targetIKpoint.transform.rotation;
	}

	void OnTriggerEnter(Collider col){
		if(!MonoSingleton<MasterController>.instance.pause && playerController.gripState[subscript] != PartsHoldState.Rest){
			if(col.gameObject.tag == "Hold" || col.gameObject.tag == "CheckPoint"){
				playerController.SetGrip(bodyParts, true, col.gameObject);
				gripPop.SendMessage("Popup", PartsHoldState.Grip);
				se.PlayClip();
			}
		}
	}

	void OnTriggerExit(Collider col){
		// Unlike entry, the Rest state is not checked here, so any exit from a tagged collider
		// releases the limb.
		if(!MonoSingleton<MasterController>.instance.pause){
			if(col.gameObject.tag == "Hold" || col.gameObject.tag == "CheckPoint"){
				playerController.SetGrip(bodyParts, false, null);
				gripPop.SendMessage("Popup", PartsHoldState.Release);
			}
		}
	}
}
