/*
 * Keeps a UI icon over a body part and sets up that part's gauge. TouchInterface instantiates the
 * icon and calls Init, which stores the followed object and the body part and sets the icon
 * sprite's offset and tilt. Init runs before Start, so Start sees the chosen bodyParts, keeps only
 * the matching gauge child, destroys the others and hands the kept one to the GuiController. Each
 * frame, Update projects the target's world position through the main camera to the screen, then
 * back through the NGUI camera.
 */
using UnityEngine;

[SelectionBase]
public class TouchIcon : MonoBehaviour
{
	private Camera mainCamera;
	private Camera nguiCamera;

	public GameObject target;
	public BodyParts bodyParts;



	void Awake()
	{
		// Awake runs during Instantiate, so both cameras are cached before TouchInterface calls
		// Init.
		mainCamera = Camera.main.camera;
		nguiCamera = GameObject.Find("NguiCamera").camera;
	}



	void Start()
	{
		GuiController gui = GameObject.Find("Gui").GetComponent<GuiController>();
		switch(bodyParts)
		{
		// The body icon keeps only its Gauge(Body) child and registers nothing with the
		// GuiController, unlike the four limbs.
		case BodyParts.Body:
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").gameObject);
			break;
		case BodyParts.ArmLeft:
			// Each limb registers its gauge with SetGauge and stores its sprite in gripSprite, at
			// index 0 for the left arm, 1 for the right arm, 2 for the left leg and 3 for the
			// right leg. It also raises that sprite's depth to 3.
			gui.SetGauge(BodyParts.ArmLeft, transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(Body)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").gameObject);
			transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").GetComponent<UISprite>().depth = 3;
			gui.gripSprite[0] = transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").GetComponent<UISprite>();
			break;
		case BodyParts.ArmRight:
			gui.SetGauge(BodyParts.ArmRight, transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(Body)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").gameObject);
			transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").GetComponent<UISprite>().depth = 3;
			gui.gripSprite[1] = transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").GetComponent<UISprite>();
			break;
		case BodyParts.LegLeft:
			gui.SetGauge(BodyParts.LegLeft, transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(Body)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").gameObject);
			transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").GetComponent<UISprite>().depth = 3;
			gui.gripSprite[2] = transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").GetComponent<UISprite>();
			break;
		case BodyParts.LegRight:
			gui.SetGauge(BodyParts.LegRight, transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(Body)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandL)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(HandR)").gameObject);
			Destroy(transform.FindChild("Sprite(TouchIcon)/Gauge(FootL)").gameObject);
			transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").GetComponent<UISprite>().depth = 3;
			gui.gripSprite[3] = transform.FindChild("Sprite(TouchIcon)/Gauge(FootR)").GetComponent<UISprite>();
			break;
		}
	}



	void Update()
	{
		Vector3 pos = mainCamera.WorldToScreenPoint(target.transform.position);
		// Depth from the main camera is dropped, so the point converts through the NGUI camera at
		// distance 0 and only the screen x and y carry over.
		pos.z = 0;
		transform.position = nguiCamera.ScreenToWorldPoint(pos);
	}



	public void Init(GameObject _target, BodyParts _bodyParts)
	{
		target = _target;
		bodyParts = _bodyParts;

		Transform trans = transform.FindChild("Sprite(TouchIcon)").transform;
		// The sprite's local offset comes from GameData.touchOffset, indexed by the body part's
		// enum value. The switch then tilts the sprite: 90 degrees for the body, -45 for the left
		// limbs and 45 for the right limbs.
		trans.transform.localPosition = GameData.touchOffset[(int)bodyParts];
		switch(bodyParts)
		{
		case BodyParts.Body:	trans.transform.localEulerAngles = new Vector3(0f,0f,90f);	break;
		case BodyParts.ArmLeft:	trans.transform.localEulerAngles = new Vector3(0f,0f,-45f);	break;
		case BodyParts.ArmRight:trans.transform.localEulerAngles = new Vector3(0f,0f,45f);	break;
		case BodyParts.LegLeft:	trans.transform.localEulerAngles = new Vector3(0f,0f,-45f);	break;
		case BodyParts.LegRight:trans.transform.localEulerAngles = new Vector3(0f,0f,45f);	break;
		}
	}
}
