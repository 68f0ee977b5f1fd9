/*
 * Drives the options screen. On Start it finds each option's list panel and icon by name, hides
 * the panels and shows icons that match the shared OptionSetting values. Each option has a button
 * that opens its list and handlers that write the choice to OptionSetting, update the icon and
 * close the list. A buttonActive gate keeps a list from opening while another is open. Choosing a
 * country also refreshes all labels and feeds a hidden counter that toggles MasterController debug
 * mode.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {

	//データ保存用変数
	public SceneStatus sceneStatus;

	//ボタン選択フラグ
	bool buttonActive;

	//言語
	public GameObject languageListPanel;
	public UISprite iconLanguage;

	//モーション
	public GameObject motionListPanel;
	public UISprite iconMotion;

	//カメラドラック
	public GameObject cameraListPanel;
	public UISprite iconCameraDrug;

	//BGM
	public GameObject bgmListPanel;
	public UISprite iconBgm;

	//SE
	public GameObject seListPanel;
	public UISprite iconSe;


	/// <summary>
	/// Labels collected at Start; only these receive UpdateLanguage when a country is picked, so
	/// labels created later are not refreshed.
	/// </summary>
	public UILabel[] uiLabels;
	/// <summary>
	/// Counts Japan picks while debug is off, or Spain picks while it is on; reaching seven toggles
	/// debug mode and resets the count.
	/// </summary>
	public int debugStarter;

	// Use this for initialization
	void Awake () {

		// Without a MasterController instance, scene 0 is loaded instead and nothing else on this
		// screen is set up.
		if (MonoSingleton<MasterController>.instance == null) {
			Application.LoadLevel (0);
			return;
		}

		MonoSingleton<MasterController>.instance.sceneStatus = sceneStatus;

	}
	void Start ()
	{
		buttonActive = true;

		debugStarter = 0;

		uiLabels = (UILabel[])FindObjectsOfType (typeof(UILabel));

		//利用言語
		languageListPanel = GameObject.Find ("LanguageList");
		// GameObject.Find only finds active objects, so each panel must start active in the scene;
		// it is hidden right after being found.
		languageListPanel.SetActive (false);
		iconLanguage = GameObject.Find ("Icon(Language)").GetComponent<UISprite> ();
		
		// A country without a case here leaves the icon's sprite as it was set in the scene.
		switch (MonoSingleton<OptionSetting>.instance.country) {
		case Country.Japanese:
			iconLanguage.spriteName = "Flag_jp";
			break;
		case Country.Spain:
			iconLanguage.spriteName = "Flag_es";
			
			break;
		case Country.Italy:
			iconLanguage.spriteName = "Flag_it";
			
			break;
		case Country.Germany:
			iconLanguage.spriteName = "Flag_de";
			
			break;
		case Country.France:
			iconLanguage.spriteName = "Flag_fr";
			
			break;
		case Country.England:
			iconLanguage.spriteName = "Flag_gb";
			
			break;
		case Country.Usa:
			iconLanguage.spriteName = "Flag_us";
			
			break;
		case Country.Rusia:
			iconLanguage.spriteName = "Flag_ru";
			
			break;
		case Country.China:
			iconLanguage.spriteName = "Flag_cn";
			
			break;
		case Country.Korea:
			iconLanguage.spriteName = "Flag_kr";
			
			break;

		}

		//モーション
		motionListPanel = GameObject.Find ("MotionList");
		motionListPanel.SetActive (false);
		iconMotion = GameObject.Find ("Icon(Motion)").GetComponent<UISprite> ();
		iconMotion.spriteName = MonoSingleton<OptionSetting>.instance.gyroSencer ? "Icon_MotionOn" : "Icon_MotionOff";

		//カメラドラック
		cameraListPanel = GameObject.Find ("CameraDragList");
		cameraListPanel.SetActive (false);
		iconCameraDrug = GameObject.Find ("Icon(Camera)").GetComponent<UISprite> ();
		iconCameraDrug.spriteName = MonoSingleton<OptionSetting>.instance.cameraDrag ? "Icon_CameraOn" : "Icon_CameraOff";

		//BGM
		bgmListPanel = GameObject.Find ("BgmList");
		bgmListPanel.SetActive (false);
		iconBgm = GameObject.Find ("Icon(Bgm)").GetComponent<UISprite> ();
		iconBgm.spriteName = MonoSingleton<OptionSetting>.instance.switchBgm ? "Icon_BgmOn" : "Icon_BgmOff";

		//SE
		seListPanel = GameObject.Find ("SeList");
		seListPanel.SetActive (false);
		iconSe = GameObject.Find ("Icon(Se)").GetComponent<UISprite> ();
		iconSe.spriteName = MonoSingleton<OptionSetting>.instance.switchSE ? "Icon_SeOn" : "Icon_SeOff";

	}

	//言語
	public void LanguageSelect ()
	{
		// Opens the list only when no list is open; the selection handlers reopen the gate.
		if (buttonActive) {
			buttonActive = false;
			languageListPanel.SetActive (true);
		}

	}

	public void LanguageSelected (Country country)
	{
		buttonActive = true;
		languageListPanel.SetActive (false);

		switch (country) {
		case Country.Japanese:
			iconLanguage.spriteName = "Flag_jp";
			//	隠しコマンドの追加
			if (!MonoSingleton<MasterController>.instance.debug) {
				// Trace: with debug off, the seventh Japan pick brings the count to 7 and calls
				// DebugStart, turning debug on. From then on only Spain picks count, toward
				// turning it off.
				debugStarter ++;
			}
			//デバックスタート
			if (!MonoSingleton<MasterController>.instance.debug && debugStarter >= 7) {
				debugStarter = 0;
				MonoSingleton<MasterController>.instance.DebugStart ();
			}
			break;
		case Country.Spain:
			iconLanguage.spriteName = "Flag_es";
			//	隠しコマンドの追加
			if (MonoSingleton<MasterController>.instance.debug) {
				debugStarter ++;
			}
			//デバックストップ
			if (MonoSingleton<MasterController>.instance.debug && debugStarter >= 7) {
				debugStarter = 0;
				MonoSingleton<MasterController>.instance.DebugStart ();
			}
			break;
		case Country.Italy:
			iconLanguage.spriteName = "Flag_it";
			break;
		case Country.Germany:
			iconLanguage.spriteName = "Flag_de";
			break;
		case Country.France:
			iconLanguage.spriteName = "Flag_fr";
			break;
		case Country.England:
			iconLanguage.spriteName = "Flag_gb";
			break;
		case Country.Usa:
			iconLanguage.spriteName = "Flag_us";
			break;
		case Country.Rusia:
			iconLanguage.spriteName = "Flag_ru";
			break;
		case Country.China:
			iconLanguage.spriteName = "Flag_cn";
			break;
		case Country.Korea:
			iconLanguage.spriteName = "Flag_kr";
			break;	
		}

		foreach (UILabel label in uiLabels) {
			// DontRequireReceiver lets labels without an UpdateLanguage method be skipped without
			// an error.
			label.SendMessage ("UpdateLanguage",SendMessageOptions.DontRequireReceiver);
		}

	}

	//モーション
	public void MotionSelect ()
	{
		if (buttonActive) {
			buttonActive = false;
			motionListPanel.SetActive (true);
		}
	}

	public void MotionSelectedOn ()
	{
		buttonActive = true;
		iconMotion.spriteName = "Icon_MotionOn";
		// Writes straight to the shared OptionSetting singleton, which survives scene loads.
		MonoSingleton<OptionSetting>.instance.gyroSencer = true;
		motionListPanel.SetActive (false);
	
	}

	public void MotionSelectedOff ()
	{
		buttonActive = true;
		iconMotion.spriteName = "Icon_MotionOff";
		MonoSingleton<OptionSetting>.instance.gyroSencer = false;
		motionListPanel.SetActive (false);
	}

	//カメラドラック
	public void CameraSelect ()
	{
		if (buttonActive) {
			buttonActive = false;
			cameraListPanel.SetActive (true);
		}
	}

	public void CameraSelectedOn ()
	{
		buttonActive = true;
		iconCameraDrug.spriteName = "Icon_CameraOn";
		MonoSingleton<OptionSetting>.instance.cameraDrag = true;
		cameraListPanel.SetActive (false);
	}

	public void CameraSelectedOff ()
	{
		buttonActive = true;
		iconCameraDrug.spriteName = "Icon_CameraOff";
		MonoSingleton<OptionSetting>.instance.cameraDrag = false;
		cameraListPanel.SetActive (false);
	}

	//BGM
	public void BgmSelect ()
	{
		if (buttonActive) {
			buttonActive = false;
			bgmListPanel.SetActive (true);
		}
	}

	public void BgmSelectedOn ()
	{
		buttonActive = true;
		iconBgm.spriteName = "Icon_BgmOn";
		MonoSingleton<OptionSetting>.instance.switchBgm = true;
		bgmListPanel.SetActive (false);
	}

	public void BgmSelectedOff ()
	{
		buttonActive = true;
		iconBgm.spriteName = "Icon_BgmOff";
		MonoSingleton<OptionSetting>.instance.switchBgm = false;
		bgmListPanel.SetActive (false);
	}

	//SE
	public void SeSelect ()
	{
		if (buttonActive) {
			buttonActive = false;
			seListPanel.SetActive (true);
		}
	}

	public void SeSelectedOn ()
	{
		buttonActive = true;
		iconSe.spriteName = "Icon_SeOn";
		MonoSingleton<OptionSetting>.instance.switchSE = true;
		seListPanel.SetActive (false);
	}

	public void SeSelectedOff ()
	{
		buttonActive = true;
		iconSe.spriteName = "Icon_SeOff";
		MonoSingleton<OptionSetting>.instance.switchSE = false;
		seListPanel.SetActive (false);
	}
}
