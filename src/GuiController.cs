/*
 * Drives the stage HUD. Start looks up labels, gauges and windows by their scene names and hides
 * the message windows. After that, LateUpdate copies the TimeKeeper timer and the PlayerController
 * stamina and load values into them every frame unless the game is paused. Touch icons and the
 * per-part touch gauges arrive later through SetTouchIcon and SetGauge. GameStart runs the
 * CountDown coroutine, which ends by calling SceneController.GameStart, while GameGoal and
 * GameCheckout lead to the result window through GameResult. Pause reads MasterController's pause
 * flag, so that flag must already hold the new state when Pause is called.
 */
using UnityEngine;
using System.Collections;

public class GuiController : MonoBehaviour
{
	/// <summary>
	/// These are found by name in Start. Their arrays are read by index 0 to 3 as left arm, right
	/// arm, left leg and right leg, matching the gauge names looked up below.
	/// </summary>
	private PlayerController playerController;
	private SceneController sceneController;
	private TimeKeeper timeKeeper;

	#region UI Object
	private GameObject[] guage;
	/// <summary>
	/// There are five slots, filled only through SetTouchIcon. Every show or hide helper touches
	/// all five, so each slot must be set before GameStart, Pause, GameGoal or GameCheckout run.
	/// </summary>
	private GameObject[] touchIcon;
	private GameObject[] sideButton;
	private GameObject[] underButton;

	/// <summary>
	/// This field is public, but Start replaces it with four empty slots. GripStateUpdate therefore
	/// needs them filled after Start, in left arm, right arm, left leg, right leg order.
	/// </summary>
	public UISprite[] gripSprite;
	/// <summary>
	/// These are filled only through SetGauge. LateUpdate writes to all four, so each body part
	/// must be registered first.
	/// </summary>
	private UISprite[] touchStaminaGauge;
	private UISprite[] topStaminaGauge;
	private UILabel[] topGripStatus;
	private UISprite[] loadGuage;
	#endregion
	#region Button Objects	
	/// <summary>
	/// Slots hold the center message window, the map window, the result window and the pause
	/// window, in that order.
	/// </summary>
	private GameObject[] messageWindow;
	private GameObject alertWindow;
	private UILabel alertLabel;

	private GameObject underButtonGroup;
	#endregion
	private UILabel timer;

	public UILabel centerMessageLabel;
	/// <summary>
	/// Start overwrites any Inspector value. GripStateUpdate uses slot 0 for a held grip and slot 2
	/// for a released one.
	/// </summary>
	public Color[] stateColor;

	/// <summary>
	/// This is true while the map window is open. MapView flips it and picks its branch from it.
	/// </summary>
	private bool mapPreview;


	// Use this for initialization
	void Start ()
	{
		// GameObject.Find returns null for a missing object, so a renamed scene object makes these
		// GetComponent calls throw.
		playerController = GameObject.Find ("PlayerController").GetComponent<PlayerController> ();
		sceneController = GameObject.Find ("SceneController").GetComponent<SceneController> ();
		timeKeeper = GameObject.Find ("SceneController").GetComponent<TimeKeeper> ();

		stateColor = new Color[3];
		stateColor [0] = new Color (0.18f, 0.82f, 0.27f, 0.7f);
		stateColor [1] = new Color (1.0f, 0.0f, 0.0f, 0.7f);
		stateColor [2] = new Color (1.0f, 1.0f, 1.0f, 0.7f);

		// These arrays are created here, so any SetTouchIcon, SetGauge or gripSprite assignment
		// made before Start runs is lost.
		gripSprite = new UISprite[4];
		touchIcon = new GameObject[5];
		touchStaminaGauge = new UISprite[4];

		sideButton = new GameObject[3];
		// Only slot 1 is ever assigned. Every later sideButton access uses that pause button.
		sideButton [1] = GameObject.Find ("SideButton(Pause)");
		sideButton [1].SetActive (false);


		timer = GameObject.Find ("Label(Timer)").GetComponent<UILabel> ();
		// The tutorial stage has no timer display; LateUpdate also skips the timer text there.
		if (MasterController.instance.stageId == StageID.TutorilaStage) {
			timer.gameObject.SetActive (false);	
		}
		#region TopGages
		topStaminaGauge = new UISprite[4];
		topStaminaGauge [0] = GameObject.Find ("Gauge(ArmLeftTop)").GetComponent<UISprite> ();
		topStaminaGauge [1] = GameObject.Find ("Gauge(ArmRightTop)").GetComponent<UISprite> ();
		topStaminaGauge [2] = GameObject.Find ("Gauge(LegLeftTop)").GetComponent<UISprite> ();
		topStaminaGauge [3] = GameObject.Find ("Gauge(LegRightTop)").GetComponent<UISprite> ();

		topGripStatus = new UILabel[4];
		topGripStatus [0] = GameObject.Find ("Label(ArmLeftTop)").GetComponent<UILabel> ();
		topGripStatus [1] = GameObject.Find ("Label(ArmRightTop)").GetComponent<UILabel> ();
		topGripStatus [2] = GameObject.Find ("Label(LegLeftTop)").GetComponent<UILabel> ();
		topGripStatus [3] = GameObject.Find ("Label(LegRightTop)").GetComponent<UILabel> ();
		#endregion
	
		#region TouchGages
		loadGuage = new UISprite[4];
		loadGuage [0] = GameObject.Find ("Guage(LoadArmLeft)").GetComponent<UISprite> ();
		loadGuage [1] = GameObject.Find ("Guage(LoadArmRight)").GetComponent<UISprite> ();
		loadGuage [2] = GameObject.Find ("Guage(LoadLegLeft)").GetComponent<UISprite> ();
		loadGuage [3] = GameObject.Find ("Guage(LoadLegRight)").GetComponent<UISprite> ();
		#endregion
		#region MessageWindow
		centerMessageLabel = GameObject.Find("Label(CenterMessage)").GetComponent<UILabel> ();

		messageWindow = new GameObject[4];
		messageWindow [0] = GameObject.Find ("Window(CenterMessage)");
		messageWindow [1] = GameObject.Find ("Window(Map)");
		messageWindow [2] = GameObject.Find ("Window(ResultAdenpt)");
		messageWindow [3] = GameObject.Find ("Window(Pause)");

		// GameObject.Find cannot return inactive objects, so every window is found above before
		// being hidden here.
		messageWindow [0].SetActive (false);
		messageWindow [1].SetActive (false);
		messageWindow [2].SetActive (false);
		messageWindow [3].SetActive (false);
		
		alertWindow = GameObject.Find("AlertWindow");
		alertLabel = GameObject.Find ("Label(AlertMessage)").GetComponent<UILabel> ();
		// The alert window is hidden only after its label has been found, for the same reason.
		alertWindow.SetActive(false);
		#endregion
		#region UnderButtons
		underButtonGroup = GameObject.Find ("UnderButtonGroup");
		#endregion
	}

	/// <summary>
	/// Set the touch icon.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void SetTouchIcon (int id, GameObject obj)
	{
		// The id must be 0 to 4. A larger value throws, because Start sizes the array to five.
		touchIcon [id] = obj;
	}

	/// <summary>
	/// Set the gauge.
	/// </summary>
	/// <param name="partsType">Parts type.</param>
	/// <param name="sprite">Sprite.</param>
	public void SetGauge (BodyParts partsType, GameObject sprite)
	{
		// Any other BodyParts value is ignored and registers nothing.
		switch (partsType) {
		case BodyParts.ArmLeft:
			touchStaminaGauge [0] = sprite.GetComponent<UISprite> ();
			break;

		case BodyParts.ArmRight:
			touchStaminaGauge [1] = sprite.GetComponent<UISprite> ();
			break;

		case BodyParts.LegLeft:
			touchStaminaGauge [2] = sprite.GetComponent<UISprite> ();
			break;

		case BodyParts.LegRight:
			touchStaminaGauge [3] = sprite.GetComponent<UISprite> ();
			break;
		}
	}

	/// <summary>
	/// Grips the state change.
	/// Update top bar status
	/// </summary>
	public void GripStateChange ()
	{
		// Each label shows the ToString text of the matching grip state, left arm first.
		topGripStatus [0].text = playerController.gripState [0].ToString ();
		topGripStatus [1].text = playerController.gripState [1].ToString ();
		topGripStatus [2].text = playerController.gripState [2].ToString ();
		topGripStatus [3].text = playerController.gripState [3].ToString ();
	}
	public void GripStateUpdate(BodyParts partsType,bool state){
		switch (partsType) {
		case BodyParts.ArmLeft:
			// A true state colours the sprite with stateColor[0]; false restores stateColor[2].
			gripSprite[0].color = (state)?stateColor [0]:stateColor [2];
			break;
			
		case BodyParts.ArmRight:
			gripSprite[1].color = (state)?stateColor [0]:stateColor [2];
			break;
			
		case BodyParts.LegLeft:
			gripSprite[2].color = (state)?stateColor [0]:stateColor [2];
			break;
			
		case BodyParts.LegRight:
			gripSprite[3].color = (state)?stateColor [0]:stateColor [2];
			break;
		}
	}
	void LateUpdate ()
	{
		// While paused, the timer and all gauges keep the values from the last unpaused frame.
		if (MasterController.instance.pause) {
			return;
		}

		if (MasterController.instance.stageId != StageID.TutorilaStage) {
			// This gives hours, minutes, seconds and hundredths. For example, a timer of 3725.5
			// gives floor(1.03)=1, floor(62.09 % 60)=2, floor(5.5)=5 and 0.5*100=50, shown as
			// 01:02:05:50.
			timer.text = string.Format ("{0:00}:{1:00}:{2:00}:{3:00}",
			                        System.Math.Floor (timeKeeper.timer / 3600),
			                        System.Math.Floor (timeKeeper.timer / 60 % 60), 
			                        System.Math.Floor (timeKeeper.timer % 60), 
			                        (timeKeeper.timer % 1) * 100);
		}

        // Stamina is divided by 100 to give a fill fraction, so a stamina of 100 fills the gauge
        // completely.
        topStaminaGauge [0].fillAmount = playerController.stamina [0] / 100;
        topStaminaGauge [1].fillAmount = playerController.stamina [1] / 100;
        topStaminaGauge [2].fillAmount = playerController.stamina [2] / 100;
        topStaminaGauge [3].fillAmount = playerController.stamina [3] / 100;

        touchStaminaGauge [0].fillAmount = playerController.stamina [0] / 100;
        touchStaminaGauge [1].fillAmount = playerController.stamina [1] / 100;
        touchStaminaGauge [2].fillAmount = playerController.stamina [2] / 100;
        touchStaminaGauge [3].fillAmount = playerController.stamina [3] / 100;
			
        // Load balance is used as the fill fraction without scaling.
        loadGuage [0].fillAmount = playerController.loadBalance [0];
        loadGuage [1].fillAmount = playerController.loadBalance [1];
        loadGuage [2].fillAmount = playerController.loadBalance [2];
        loadGuage [3].fillAmount = playerController.loadBalance [3];
	}

	/// <summary>
	/// Games the start.
	/// </summary>
	public void GameStart ()
	{
		// Touch input and the under buttons stay hidden during the countdown; CountDown turns them
		// back on.
		touchIcon [0].SetActive (false);
		touchIcon [1].SetActive (false);
		touchIcon [2].SetActive (false);
		touchIcon [3].SetActive (false);
		touchIcon [4].SetActive (false);
		underButtonGroup.SetActive (false);
		// The coroutine is started by its name as a string, so renaming CountDown breaks this
		// start without any compile error.
		StartCoroutine ("CountDown");
	}

	/// <summary>
	/// Games the goal.
	/// </summary>
	public void GameGoal ()
	{		
		// This shows the clear message, hides the controls and switches to the result window two
		// seconds later.
		messageWindow [0].SetActive (true);
		centerMessageLabel.text = "Stage Clear";
		sideButton [1].SetActive (false);
		touchIcon [0].SetActive (false);
		touchIcon [1].SetActive (false);
		touchIcon [2].SetActive (false);
		touchIcon [3].SetActive (false);
		touchIcon [4].SetActive (false);
		underButtonGroup.SetActive (false);
		StartCoroutine ("GameResult");
	}

	/// <summary>
	/// Games the checkout.
	/// </summary>
	public void GameCheckout ()
	{
		// This does the same as GameGoal with a different message, but it leaves the under buttons
		// in their current state.
		messageWindow [0].SetActive (true);
		centerMessageLabel.text = "Check out";
		sideButton [1].SetActive (false);
		touchIcon [0].SetActive (false);
		touchIcon [1].SetActive (false);
		touchIcon [2].SetActive (false);
		touchIcon [3].SetActive (false);
		touchIcon [4].SetActive (false);
		StartCoroutine ("GameResult");
	}

	/// <summary>
	/// Games the result.
	/// </summary>
	/// <returns>The result.</returns>
	public IEnumerator GameResult ()
	{
		// The wait is for two seconds. Afterwards every message window except the result window is
		// hidden, and the result window is refreshed.
		yield return new WaitForSeconds (2.0f);
		centerMessageLabel.text = string.Empty;
		messageWindow [0].SetActive (false);
		messageWindow [1].SetActive (false);
		messageWindow [3].SetActive (false);
		messageWindow [2].SetActive (true);
		messageWindow [2].GetComponent<ResultViewController> ().UpdateResult ();	
	}

	/// <summary>
	/// Gos the pause.
	/// </summary>
	public void Pause ()
	{
		// Pausing shows the center and pause windows and hides all controls. Resuming hides those
		// windows and shows the controls again.
		if (MasterController.instance.pause) {
			messageWindow [0].SetActive (true);
			centerMessageLabel.text = "Pause";
			messageWindow [3].SetActive (true);
			sideButton [1].SetActive (false);
			touchIcon [0].SetActive (false);
			touchIcon [1].SetActive (false);
			touchIcon [2].SetActive (false);
			touchIcon [3].SetActive (false);
			touchIcon [4].SetActive (false);
			underButtonGroup.SetActive (false);		
		} else {
			centerMessageLabel.text = string.Empty;
			messageWindow [0].SetActive (false);
			messageWindow [3].SetActive (false);
			sideButton [1].SetActive (true);
			touchIcon [0].SetActive (true);
			touchIcon [1].SetActive (true);
			touchIcon [2].SetActive (true);
			touchIcon [3].SetActive (true);
			touchIcon [4].SetActive (true);
			underButtonGroup.SetActive (true);
		}
	}

	/// <summary>
	/// These two methods switch only the five touch icons and leave the buttons and windows as they
	/// are.
	/// </summary>
	public void TouchControllerDisable(){
		touchIcon [0].SetActive (false);
		touchIcon [1].SetActive (false);
		touchIcon [2].SetActive (false);
		touchIcon [3].SetActive (false);
		touchIcon [4].SetActive (false);
	}
	public void TouchControllerActive(){
		touchIcon [0].SetActive (true);
		touchIcon [1].SetActive (true);
		touchIcon [2].SetActive (true);
		touchIcon [3].SetActive (true);
		touchIcon [4].SetActive (true);
	}

	/// <summary>
	/// Counts down.
	/// </summary>
	/// <returns>The down.</returns>
	IEnumerator CountDown ()
	{
		// The countdown shows 3, 2 and 1 one second apart before START appears.
		if (MasterController.instance.debug) {
			print ("CountDown");
		}
		messageWindow [0].SetActive (true);
		centerMessageLabel.text = "3";
		yield return new WaitForSeconds (1.0f);
		centerMessageLabel.text = "2";
		yield return new WaitForSeconds (1.0f);
		centerMessageLabel.text = "1";
		yield return new WaitForSeconds (1.0f);
		centerMessageLabel.text = "START!";
		// The game starts and touch input is enabled in the same frame that START appears.
		sceneController.GameStart ();
		touchIcon [0].SetActive (true);
		touchIcon [1].SetActive (true);
		touchIcon [2].SetActive (true);
		touchIcon [3].SetActive (true);
		touchIcon [4].SetActive (true);
		underButtonGroup.SetActive (true);
		sideButton [1].SetActive (true);
		// START stays on screen for half a second before the center window is hidden.
		yield return new WaitForSeconds (0.5f);
		messageWindow [0].SetActive (false);

	}

	/// <summary>
	/// Shows the map.
	/// </summary>
	public void MapView ()
	{
		// Opening and closing the map both call SceneController.GamePause; only mapPreview decides
		// which way the windows and buttons switch.
		if (!mapPreview) {
			mapPreview = true;
			GameObject.Find ("SceneController").GetComponent<SceneController> ().GamePause ();
			sideButton [1].SetActive (false);
			messageWindow [1].SetActive (true);
			messageWindow [0].SetActive (false);
			messageWindow [2].SetActive (false);
			messageWindow [3].SetActive (false);
			underButtonGroup.SetActive (false);
		} else {
			mapPreview = false;
			GameObject.Find ("SceneController").GetComponent<SceneController> ().GamePause ();
			sideButton [1].SetActive (true);
			messageWindow [1].SetActive (false);
			messageWindow [0].SetActive (false);
			messageWindow [2].SetActive (false);
			messageWindow [3].SetActive (false);
			underButtonGroup.SetActive (true);
		}
	}

	/// <summary>
	/// This shows the alert window with a fixed message, which stays up until CloseAlert runs.
	/// </summary>
	public void NotEnough(){
		alertWindow.SetActive(true);
		alertLabel.text = "アイテムの数が足りない";
	}
	public void CloseAlert(){
		alertLabel.text = string.Empty;
		alertWindow.SetActive(false);
	}
}
