/*
 * Drives a four-limb stamina and grip display from the player controller's state. Start finds the
 * controller and the top-screen gauges and labels by scene object name. Update refills every gauge
 * each frame unless the game is paused. Touch gauges appear only after outside code registers them
 * through SetGauge, and the labels change only when GripStateChange is called. Every array here
 * uses slot 0 to 3 for left arm, right arm, left leg and right leg, and Start must run first
 * because it creates the arrays the other methods use.
 */
using UnityEngine;

public class UiGripState : MonoBehaviour
{
	PlayerController playerController;

	//스테미나 게이지.
	UISprite[] topStaminaGauge;	
	UISprite[] touchStaminaGauge;	

	//손발 위치 표시 문자열.
	public UILabel[] topGripStatus;

	//색 설정.
	public Color[] stateColor;

	//초기 설정.
	void Start()
	{
		// If no object has this exact name, Find gives null and GetComponent throws, so these
		// names must match the scene.
		playerController = GameObject.Find("PlayerController").GetComponent<PlayerController>();
	   
		topStaminaGauge = new UISprite[4];
		topStaminaGauge[0] = GameObject.Find("Gauge(TopArmLeft)").GetComponent<UISprite>();
	    topStaminaGauge[1] = GameObject.Find("Gauge(TopArmRight)").GetComponent<UISprite>();
    	topStaminaGauge[2] = GameObject.Find("Gauge(TopLegLeft)").GetComponent<UISprite>();
	    topStaminaGauge[3] = GameObject.Find("Gauge(TopLegRight)").GetComponent<UISprite>();

		// Every slot starts null and is filled only by SetGauge, which fails if it is called
		// before Start has created this array.
		touchStaminaGauge = new UISprite[4];

		// Replaces any labels assigned in the inspector, so the scene lookups below decide what is
		// shown.
		topGripStatus = new UILabel[4];
		topGripStatus[0] = GameObject.Find("Label(TopArmLeft)").GetComponent<UILabel>();
	    topGripStatus[1] = GameObject.Find("Label(TopArmRight)").GetComponent<UILabel>();
    	topGripStatus[2] = GameObject.Find("Label(TopLegLeft)").GetComponent<UILabel>();
	    topGripStatus[3] = GameObject.Find("Label(TopLegRight)").GetComponent<UILabel>();

		// Also overwrites inspector colors with three at 0.7 alpha: green, red and white.
		stateColor = new Color[3];
		stateColor[0] = new Color(0.18f, 0.82f, 0.27f, 0.7f); 
	   	stateColor[1] = new Color(1.0f, 0.0f, 0.0f, 0.7f);
	   	stateColor[2] = new Color(1.0f, 1.0f, 1.0f, 0.7f);
	}

	//게이지 할당.
	public void SetGauge(BodyParts partsType, UISprite sprite)
	{
		// BodyParts.Body and None match no case, so those calls change nothing.
		switch(partsType)
		{
		case BodyParts.ArmLeft:  touchStaminaGauge[0] = sprite; break;
		case BodyParts.ArmRight: touchStaminaGauge[1] = sprite; break;
	   	case BodyParts.LegLeft:  touchStaminaGauge[2] = sprite; break;
	   	case BodyParts.LegRight: touchStaminaGauge[3] = sprite; break;
		}
	}	


	//그립 상태 표시 변경.
	public void GripStateChange()
	{
		// Each label takes the grip state with the same index, so gripState must keep the left
		// arm, right arm, left leg, right leg order.
		topGripStatus[0].text = playerController.gripState[0].ToString();
		topGripStatus[1].text = playerController.gripState[1].ToString();
	   	topGripStatus[2].text = playerController.gripState[2].ToString();
	   	topGripStatus[3].text = playerController.gripState[3].ToString();
	}


	//표시 갱신
   	void Update()
  	{	
	  // Gauges follow stamina while playing; while paused they keep their last fill.
	  if(MonoSingleton<MasterController>.instance.pause == false)
	   {
		   //스태미아를 0~1로 변환한다. (100으로 나눈다.)
		   topStaminaGauge[0].fillAmount = playerController.stamina[0] / 100f;
	       // For example, a stamina of 45 gives a fillAmount of 0.45.
	       topStaminaGauge[1].fillAmount = playerController.stamina[1] / 100f;
	       topStaminaGauge[2].fillAmount = playerController.stamina[2] / 100f;
	       topStaminaGauge[3].fillAmount = playerController.stamina[3] / 100f;

		   //터치 위치가 있는 경우는 그쪽도 갱신하는.
	       if(touchStaminaGauge[0] != null)
		       touchStaminaGauge[0].fillAmount = playerController.stamina[0] / 100f;
	       // A touch gauge reads the same stamina index as the top gauge for that limb, so both
	       // show the same fill.
	       if(touchStaminaGauge[1] != null)
		       touchStaminaGauge[1].fillAmount = playerController.stamina[1] / 100f;
	       if(touchStaminaGauge[2] != null)
		       touchStaminaGauge[2].fillAmount = playerController.stamina[2] / 100f;
	       if(touchStaminaGauge[3] != null)
		       touchStaminaGauge[3].fillAmount = playerController.stamina[3] / 100f;
	  }
	}
}
