/*
 * Draws a row of debug buttons with immediate-mode GUI while MasterController's debug flag is on.
 * Each button flips a MasterController setting, calls PlayData or the ranking bridge, or toggles
 * the collider overlay. The device name and screen size labels are drawn every frame whether or
 * not that flag is set. OnInitialize marks the singleton with DontDestroyOnLoad, so it stays
 * across scene loads.
 */
using UnityEngine;
using Kayac.Lobi.SDK;
public class Debugger : MonoSingleton<Debugger> {
	public bool interfaceView;

	public GameObject[] touchInterface;
	public GameObject[] colliders;
	
	// Use this for initialization
	void Start () {
		// ColliderView writes into this array, so Start must run before the first Collider press.
		colliders = new GameObject[5];
	}

	/// <summary>
	/// The first call finds the five touch objects by name and puts a scaled sphere at each one's
	/// origin. Each sphere's SphereCollider is removed, so it only marks the spot. The next call
	/// destroys the spheres and clears the slots.
	/// </summary>
	private void ColliderView(){
		if(!interfaceView){
			interfaceView = true;
			touchInterface = new GameObject[5];
			touchInterface[0] = GameObject.Find("InterfaceTouch(body)");
			touchInterface[1] = GameObject.Find("InterfaceTouch(ArmLeft)");
			touchInterface[2] = GameObject.Find("InterfaceTouch(ArmRight)");
			touchInterface[3] = GameObject.Find("InterfaceTouch(LegLeft)");	
			touchInterface[4] = GameObject.Find("InterfaceTouch(LegRight)");
			for(int i = 0 ; i < 5 ; i++){
				colliders[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				colliders[i].gameObject.layer = 9;
				colliders[i].gameObject.tag = "TouchCollider";
				colliders[i].transform.parent = touchInterface[i].transform;
				colliders[i].transform.localPosition = Vector3.zero;
				colliders[i].transform.localScale = new Vector3(0.9f,0.9f,0.9f);
				Destroy(colliders[i].GetComponent<SphereCollider>());		
			}
		}else{
			interfaceView = false;
			for(int i = 0 ; i < 5 ; i++){
				Destroy(colliders[i]);
				colliders[i] = null;
			}
		}
	}

	// ステミナ減らないデバッグ
	private void StaminaFree(){
		MonoSingleton<MasterController>.instance.freeStamina = !MonoSingleton<MasterController>.instance.freeStamina;
	}

	private void FallFree(){
		MonoSingleton<MasterController>.instance.fallFree = !MonoSingleton<MasterController>.instance.fallFree;
	}
	
	private void ChangeDevice(){
		// Steps to the next DeviceInfo value and wraps to 0 after iPadMiniUnknown: a device of 2
		// becomes 3, and iPadMiniUnknown becomes 0.
		int deviceCnt = (int)MonoSingleton<MasterController>.instance.device;
		deviceCnt ++;
		MonoSingleton<MasterController>.instance.device = (MonoSingleton<MasterController>.instance.device != DeviceInfo.iPadMiniUnknown)? (DeviceInfo)deviceCnt : 0;
	}

	
	// 端末内ログインデータのリセット
	private void DataReset(){
		MonoSingleton<PlayData>.instance.DataReset();
	}	
	
	// ログインデータの手動セーブ
	private void DataSave(){
		MonoSingleton<PlayData>.instance.SavePlaydata();
	}	
	
	private void RankUpdate(){
		// The object name and callback method name are passed as strings, matching
		// SendRankingCallback below, which logs the message it receives.
		LobiRankingAPIBridge.SendRanking (this.name, "SendRankingCallback",  "climershigh_time",  100);
	}
	
	private void SendRankingCallback(string message){
		Debug.Log("SendRankingCallback");
		Debug.Log(message);
	}

	void OnGUI(){
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(10,110,50,50),"Collider")) {
			ColliderView();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(70,110,50,50)," Stamina")) {
			StaminaFree();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(130,110,50,50),"Fall")) {
			FallFree();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(190,110,50,50),"Device")) {
			ChangeDevice();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(250,110,50,50),"Data\nReset")) {
			DataReset();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(310,110,50,50),"Data\nSave")) {
			DataSave();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(370,110,50,50),"Rank\nUpdate")) {
			RankUpdate();
		}
		//top
		if(MonoSingleton<MasterController>.instance.debug && GUI.Button(new Rect(430,110,50,50),"Reset\nScore")) {
			MonoSingleton<PlayData>.instance.ResetScoreDate();
		}
		GUI.Label(new Rect(10,180,600,100),"Device:" + MonoSingleton<MasterController>.instance.device.ToString());
		GUI.Label(new Rect(10,200,600,100),"screen:" + Screen.height + " * " + Screen.width);
	}

	public override void OnInitialize () {
		DontDestroyOnLoad(this);
	}

	public override void OnFinalize () {
	}
}
