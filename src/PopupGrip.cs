/*
 * Shows a hold-state label next to one body part. Start places the label child according to the
 * limb. Popup sets its text from a PartsHoldState unless the game is paused. Update moves it each
 * frame to follow the target's screen position.
 */
using UnityEngine;

public class PopupGrip : MonoBehaviour {
	private Camera mainCamera;
	private UILabel labelGrip;
	public Transform target;
	public BodyParts bodyparts;

	public float destroy_alpha;
	public float mStart;
	public float duration = 2f;
	
	void Awake () {
		mainCamera = Camera.main.camera;
		// Zeroed here, so the inspector default of 2 never survives Awake.
		duration = 0f;
		labelGrip = transform.FindChild("Label(Grip)").GetComponent<UILabel>();
		labelGrip.text = string.Empty;
		labelGrip.depth = 3;
	}
	
	void Start () {
		// Left limbs push the label left and right limbs push it right, with legs farther out than
		// arms; any other part keeps the label's existing position.
		switch(bodyparts){
			case BodyParts.ArmLeft:
				labelGrip.transform.localPosition = new Vector3(-42, 42, 0);
				break;
			case BodyParts.ArmRight:
				labelGrip.transform.localPosition = new Vector3(42, 42, 0);
				break;
			case BodyParts.LegLeft:
				labelGrip.transform.localPosition = new Vector3(-62, 42, 0);
				break;
			case BodyParts.LegRight:
				labelGrip.transform.localPosition = new Vector3(62, 42, 0);
				break;
		}
	}

	public void Popup (PartsHoldState state)
	{
        if (!MonoSingleton<MasterController>.instance.pause)
        {
            labelGrip.text = state.ToString();
        }
	}

    void Update()
    {
        // Screen coordinates start at the bottom-left corner, so subtracting half the screen size
        // centers them: x 600 on a 1000-wide screen gives 100.
        Vector3 targetScreenPos = mainCamera.WorldToScreenPoint(target.transform.position);
        float posX = targetScreenPos.x;
        float posY = targetScreenPos.y;
        if (MonoSingleton<MasterController>.instance.device == DeviceInfo.iPadMiniRetina)
        {
            //iPad mini retinaだけ1.5f倍だけ出力されなので2で割るはした値にする
            transform.localPosition = new Vector3((posX - Screen.width / 2) / 2, (posY - Screen.height / 2) / 2, 2);
        }
        else
        {
            transform.localPosition = new Vector3(posX - Screen.width / 2, posY - Screen.height / 2, 2);
        }
    }
}
