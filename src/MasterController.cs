/*
 * A persistent singleton that runs game startup. It loads saved play data and a server data bundle
 * into the stage, level and hold lists, then picks a startup path from the saved version key. That
 * path fetches user info from the server and routes the title scene's TitleTopController through
 * install, update, login or agreement screens. Start launches Initialize(0), which may start
 * GetUserInfo; on success GetUserInfo starts Initialize(1) to check the flags initial_load_flag,
 * user_info and agreement_flag again. These flags and userInfo.userType are the state shared by
 * the coroutines and by the button handlers that UI events call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

public class MasterController : MonoSingleton<MasterController>
{
	//---------------------------------------
	//オブジェクト
	//---------------------------------------
	//デバックモード
	public bool debug;
	public bool pause;

	//URL_Server
	public string url_initial_data = "http://www.game-data.example/data_store/climbershigh/initial_data.php";
	public string url_get_user_info = "https://www.game-data.example/data_store/climbershigh/get_user_info.php";
	public string url_update_user_info = "https://www.game-data.example/data_store/climbershigh/update_user_info.php";
	public string url_signup = "https://www.game-data.example/data_store/climbershigh/signup.php";
	public string url_reset_password = "https://www.game-data.example/data_store/climbershigh/reset_password.php";
	public string url_images = "http://www.game-data.example/data_store/climbershigh/images/";

	//ユーザ用
	//プレイヤID
	public string playerID;
	//プレイヤー名
	public string playerName;
	public string exid;
	public string iv;

	//プレイヤーのスペック
	//機重を0にする(デバック用)
	public bool freeStamina;
	//落下距離によるダメージを消す
	public bool fallFree;

	//---------------------------------------
	//管理用
	//---------------------------------------
	//現在のスタータス
	public SceneStatus sceneStatus;
	//クリアしたステージのID
	public StageID stageId;
	//クリアしたステージのLevel
	public int stageLevel;
	//ユーザーデータ
	public UserInfo userInfo;
	//ステージ情報
	//ルートの構成を行う
	//stage_list Json受け取りして作る
	public List<StageIndex> stage_list;
	//ルート情報
	//level_list Json受け取りして作る
	public List<StageLevel> level_list;
	//ホールド配置情報
	//Hold_list Json受け取りして作る
	public List<Hold> Hold_list;
	//プラットフォーム
	public DeviceInfo device;
	
	/// <summary>
	/// When false, each Initialize pass shows the title alert and waits five seconds before going
	/// on.
	/// </summary>
	public bool alert_message;

	/// <summary>
	/// Set only after the initial download parses; Initialize skips LoadInitialData once it is
	/// true, so the lists are filled only once.
	/// </summary>
	public bool initial_load_flag;

	/// <summary>
	/// True once the server confirms the user with a user_check of 1, or the initial data carries a
	/// user_info list; while false, the current-version path fetches user info.
	/// </summary>
	public bool user_info;

	/// <summary>
	/// Set by an agreement value of 1 in server data, or by CallAgreementCheck; while false, the
	/// current-version path shows the agreement screen.
	/// </summary>
	public bool agreement_flag;

	//ユーザー情報の取得
	//ユーザー登録の有無
	//ユーザ規約同意の確認
	//GameDataの取得
	//ステージ規約の取得
	//ホールド情報の取得
	//プレイヤーIDが存在するかどうかでログイン処理
	public string alert;
	/// <summary>
	/// Text fields that JsonParse fills from keys of the same name found anywhere in the initial
	/// data.
	/// </summary>
	public string news;
	public string termsAgreement;
	public string privacyPolicy;

	private void Awake ()
	{
		// Caps rendering at 30 frames per second for the whole app.
		Application.targetFrameRate = 30;

		DeviceCheck ();
	}

	public override void OnInitialize ()
	{
		// Keeps this controller and its loaded lists alive across scene loads, so later scenes
		// read the same data.
		DontDestroyOnLoad (this);
		
		Debug.Log ("Start");

		// Fresh containers: the loaders only append to these lists, so the lists must exist before
		// LoadInitialData runs.
		userInfo = new UserInfo ();
		stage_list = new List<StageIndex> ();
		level_list = new List<StageLevel> ();
		Hold_list = new List<Hold> ();

		// Debug mode wipes all saved prefs and writes a 2.22 profile. Initialize then takes the
		// update path: 2.22 is below 2.25, giving USER_TYPE.UPDATE and UpdateInitialScene with the
		// seeded exid, iv and name.
		if (debug) {
			PlayerPrefs.DeleteAll ();
			userInfo.version = 2.22f;
			PlayerPrefs.SetFloat ("version", 2.22f);

			PlayerPrefs.SetString ("playerName", "Guest64168");
			PlayerPrefs.SetString ("userid", "YOUR_USER_ID");
			PlayerPrefs.SetString ("exid", "YOUR_EXID");
			PlayerPrefs.SetString ("iv", "YOUR_IV");
			PlayerPrefs.Save ();
		}

		
	}

    public override void OnFinalize()
    {
    }

	// Use this for initialization
	void Start ()
	{
		//デバック用、ローカライズ
		UiLocalize[] uiLocalize;
		// FindObjectsOfType returns only active objects, so inactive UiLocalize components are not
		// refreshed here.
		uiLocalize = (UiLocalize[])FindObjectsOfType (typeof(UiLocalize));
		foreach (UiLocalize localize in uiLocalize) {
			localize.UpdateLanguage ();
		}
		// Starts the startup sequence; the argument is only written to the log.
		StartCoroutine (Initialize (0));
	}

	/// <summary>
	/// A startup pass checks language, data and alert, then the version and flags. It ends by
	/// handing off to a TitleTopController scene routine or to GetUserInfo. A successful
	/// GetUserInfo starts a new pass, which then reaches the agreement check or
	/// DefaultInitialScene.
	/// </summary>
	public IEnumerator Initialize (int id)
	{
		Debug.Log ("Initialize:" + id);

		//言語初期化
		if (!PlayerPrefs.HasKey ("defaultLanguage")) {
			LanguageInitialze ();
		}

		//データの読み込み
		if (!instance.initial_load_flag) {
			// Yielding waits for the download; on a network error the flag stays false and the
			// next pass tries again.
			yield return StartCoroutine (LoadInitialData ());
		}

		//ユーザー情報の取得
		//アラートの表示
		if (!instance.alert_message) {
			// Needs a GameObject named SceneController with a TitleTopController in the current
			// scene, because GameObject.Find returns null when no active object has that name.
			GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallAlert ();
			yield return new WaitForSeconds (5.0f);
		}

		//version2.25上げたユーザーかどうか
		if (!PlayerPrefs.HasKey ("version")) {
			Debug.Log ("新規インストール - Version2.25 new install Data create");
			// No saved version key means a fresh install, which goes through StartInitialScene.
			userInfo.userType = UserInfo.USER_TYPE.INSTALL;
			//初期化処理
			yield return StartCoroutine (GameObject.Find ("SceneController").GetComponent<TitleTopController> ().StartInitialScene ());
		} else {
			userInfo.version = PlayerPrefs.GetFloat ("version");
		
			// Saved versions below 2.25 migrate through UpdateInitialScene using the older exid,
			// iv and playerName prefs, and the pass ends there.
			if (userInfo.version < 2.25f) {
				Debug.Log ("アップデート-> Version2.22/2.24 edition update data transfer");
				userInfo.userType = UserInfo.USER_TYPE.UPDATE;
				yield return StartCoroutine (GameObject.Find ("SceneController").GetComponent<TitleTopController> ().UpdateInitialScene (PlayerPrefs.GetString ("exid"), PlayerPrefs.GetString ("iv"), PlayerPrefs.GetString ("playerName")));
				yield break;
			}


			Debug.Log ("最新版-> Version2.25 Latest edition - get userinfo ");
			userInfo.userType = UserInfo.USER_TYPE.V_225;//new Version
			//ログイン時に同時に処理
			if (!MonoSingleton<MasterController>.instance.user_info) {
				yield return StartCoroutine (MonoSingleton<MasterController>.instance.GetUserInfo (0));
				yield break;
			}
			
			//初回起動時にしか来ない部署
			//規約の同意
			if (!MonoSingleton<MasterController>.instance.agreement_flag) {
				GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallAgreement ();
				yield break;
			}

			// The user_info and agreement_flag cases returned above, so this only tests whether
			// the initial download succeeded; if it failed, the pass ends without switching
			// scenes.
			if (MonoSingleton<MasterController>.instance.initial_load_flag && MonoSingleton<MasterController>.instance.user_info && MonoSingleton<MasterController>.instance.agreement_flag) {
					//版権規約を同意した場合はスキップ
				GameObject.Find ("SceneController").GetComponent<TitleTopController> ().DefaultInitialScene ();
			}
		}

		Debug.Log ("Initialize - completed");
	}

	/// <summary>
	/// Restores local play data, then posts the access code and parses the JSON reply into the
	/// stage, level and hold lists and the text fields.
	/// </summary>
	public IEnumerator LoadInitialData ()
	{
		Debug.Log ("LoadInitialData");

		yield return StartCoroutine (LoadPlayData ());
		

		// Waits for Unity's caching system to be ready before starting the request.
		while (!Caching.ready) {//Cashingがセットアップされていない場合
			yield return null;			
		}	
	
		WWWForm form = new WWWForm ();
		form.AddField ("access_code", "YOUR_ACCESS_CODE");
	
		// WWW with a form sends a POST; the loop below polls once per frame until the request
		// completes.
		WWW www = new WWW (url_initial_data, form);
	
		//通信完了まで待機
		while (!www.isDone) {
			yield return null;
		}

		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (www.error);
		} else {
			JsonParse (0, Json.Deserialize (www.text) as Dictionary<string,object>);
			// Set only on success, so a failed download leaves the lists empty and lets the next
			// Initialize pass try again.
			instance.initial_load_flag = true;
		}

	}

	/// <summary>
	/// Restores saved progress and wallet; PlayerPrefs.GetInt returns 0 for a missing key, so a new
	/// install starts with zero money and items.
	/// </summary>
	public IEnumerator LoadPlayData ()
	{
		//保存済みのクリア記録・ベストタイム・オプション
		PlayData.instance.LoadPlaydata ();
		//データのロード
		PlayData.instance.playMoney = PlayerPrefs.GetInt ("wallet");
		
		//アイテムデータのロード
		//アイテムリストとの兼ね合いから整理番号が逆		
		PlayData.instance.inventory [1] = PlayerPrefs.GetInt ("inventoryItem1");
		// Together with the line above, saved keys and slots are swapped in pairs: inventoryItem1
		// goes to slot 1, inventoryItem2 to slot 0, inventoryItem3 to slot 3 and inventoryItem4 to
		// slot 2.
		PlayData.instance.inventory [0] = PlayerPrefs.GetInt ("inventoryItem2");
		PlayData.instance.inventory [3] = PlayerPrefs.GetInt ("inventoryItem3");
		PlayData.instance.inventory [2] = PlayerPrefs.GetInt ("inventoryItem4");
	
		yield return null;
	}

	/// <summary>
	/// Posts a guid and password to the user-info endpoint. Id 0 takes them from saved prefs, id 1
	/// from the login form, and any other id sends only the access code. On success it updates the
	/// flags and userInfo and starts a new Initialize pass; on failure it shows messages and opens
	/// the login screen.
	/// </summary>
	public IEnumerator GetUserInfo (int id)
	{
		Debug.Log ("GetUserInfo");

		WWWForm form = new WWWForm ();
		form.AddField ("access_code", "YOUR_ACCESS_CODE");

		if (id == 0) {					// ログイン画面から来た場合
			userInfo.userType = UserInfo.USER_TYPE.V_225;
			userInfo.guid = PlayerPrefs.GetString ("guid");
			userInfo.userPass = PlayerPrefs.GetString ("userPass");

			form.AddField ("guid", userInfo.guid);
			form.AddField ("userPass", userInfo.userPass);

		} else if (id == 1) {			// 情報編集画面から来た場合

			userInfo.userType = UserInfo.USER_TYPE.V_225;

			TitleTopController titleCon = GameObject.Find ("SceneController").GetComponent<TitleTopController> ();
			// Form entries 3 and 4 hold the typed guid and password; they are kept in userInfo so
			// they can be saved after a successful reply.
			userInfo.guid = titleCon.acc [3].inputtedName;
			userInfo.userPass = titleCon.acc [4].inputtedName;
			form.AddField ("guid", titleCon.acc [3].inputtedName);
			form.AddField ("userPass", titleCon.acc [4].inputtedName);
		}
		
		while (!Caching.ready) {//Cashingがセットアップされていない場合
			yield return null;			
		}
		
		WWW www = new WWW (url_get_user_info, form);

		//通信完了まで待機
		while (!www.isDone) {
			yield return null;
		}

		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (www.error);
			//通信エラー：再取得を繰り返さず、ログイン画面へ
			GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallResponse ("USERINFO", www.error);
			// Keeps the error message on screen for four seconds before switching to the login
			// view.
			yield return new WaitForSeconds (4.0f);
			GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallLogin ();
			yield break;
		} else {

			Debug.Log (www.text);

			Dictionary<string,object> dictToParse;
			dictToParse = Json.Deserialize (www.text) as Dictionary<string,object>;
			
			foreach (KeyValuePair<string,object> pair in dictToParse) {

				if (pair.Key == "user_check") {
					Debug.Log ("user_check");

					// The server sends the check as a string; int.Parse throws if it is not
					// numeric, and only 1 counts as a known user.
					int check = int.Parse ((string)pair.Value);	//確認
					if (check == 1) {
						instance.user_info = true;

						GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallResponse ("GET USERINFO...", string.Empty);
						yield return new WaitForSeconds (2.0f);

					} else {
						Debug.Log ("user_info not found error!");
						// Marks the failed lookup so that CallAgreementCheck later routes this
						// user to character creation.
						instance.userInfo.userType = UserInfo.USER_TYPE.USERINFO_ERROR;

						GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallResponse ("USERINFO", "呼び出しに失敗");
						yield return new WaitForSeconds (4.0f);

						GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallResponse ("新規登録を行うか", "ログインしてください");
						yield return new WaitForSeconds (4.0f);

						GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallLogin ();
						// Ends without starting Initialize, leaving the flow with the login
						// screen.
						yield break;
					}
				}

				if (pair.Key == "user_info") {
					Debug.Log ("user_info");

					// With several entries, agreement is set if any entry has 1, and the name
					// comes from the last entry.
					foreach (IDictionary data in (IList)(pair.Value)) {
							int agreement = int.Parse (data ["agreement"] as string);

						if (agreement == 1) {	//同義フラグが立っている場合
							instance.agreement_flag = true;
						}
						userInfo.userName = data ["name"] as string;
					}
				}
			}
			// Only a form login saves credentials and version 2.25, so the next launch takes the
			// current-version path and logs in from saved prefs.
			if (id == 1) {	//ログインした情報を保存
				PlayerPrefs.SetFloat ("version", 2.25f);
				PlayerPrefs.SetString ("guid", userInfo.guid);
				PlayerPrefs.SetString ("userName", userInfo.userName);
				PlayerPrefs.SetString ("userPass", userInfo.userPass);
				PlayerPrefs.Save ();
			}
		}
		// Started, not awaited: when called from Initialize, that pass has already ended with
		// yield break, so this new pass carries the startup on.
		StartCoroutine (Initialize (1));
	}

	/// <summary>
	/// Agreement button handler. It records consent, then sends the user to the next screen for
	/// their userType; the types are distinct, so at most one branch runs. Install and lookup-error
	/// users go to character creation, older-version users to password reset, and current users to
	/// CheckAgreement.
	/// </summary>
	public void CallAgreementCheck ()
	{
		Debug.Log ("CallAgreementCheck 同意ボタンを押した後の処理");

		instance.agreement_flag = true;
		if (userInfo.userType == UserInfo.USER_TYPE.INSTALL) {		//新規ユーザーの場合
			GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallAddCharacrer (string.Empty, string.Empty);
		}

		if (userInfo.userType == UserInfo.USER_TYPE.UPDATE) {		//pref2.2/2.4ユーザーの場合
			GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallResetPassword (string.Empty);
		}

		if (userInfo.userType == UserInfo.USER_TYPE.V_225) {		//新規インストールで終わっている場合
			StartCoroutine (GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CheckAgreement ());
		}

		if (userInfo.userType == UserInfo.USER_TYPE.USERINFO_ERROR) {
			GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallAddCharacrer (string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// These handlers forward UI events to the title scene's TitleTopController, found under the
	/// name SceneController.
	/// </summary>
	public void CallAgreement ()
	{
		GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallAgreement ();
	}

	public void CallTermsAgreement ()
	{
		GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallTermsAgreement ();
	}

	public void CallPrivacyPolicies ()
	{
		GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallPrivacyPolicies ();
	}

	public void BackAgreement ()
	{
		GameObject.Find ("SceneController").GetComponent<TitleTopController> ().CallAgreementCheck ();
	}

	public void Resistration ()
	{
		StartCoroutine (GameObject.Find ("SceneController").GetComponent<TitleTopController> ().Resistration ());
	}

	public void ResetAccount ()
	{
		StartCoroutine (GameObject.Find ("SceneController").GetComponent<TitleTopController> ().ResetAccount ());
	}

	public void LoginCheck ()
	{
		// Login button: runs GetUserInfo with the typed credentials, which are saved only if the
		// server confirms the user.
		StartCoroutine (MonoSingleton<MasterController>.instance.GetUserInfo (1));
	}

	////////////////////////////////////////////////////////////////////////
	//Jsonのデータ読み込み処理
	//Jsonで取得した情報をレベル配列に対して割り振っていく。
	void JsonParse (int level, Dictionary<string, object> dictToParse)
	{
		// Walks the reply recursively: a nested object under any key other than stage_index is
		// descended into, with level growing by one per depth and not otherwise read. Every other
		// value is matched by key, so a key appearing at several depths is handled each time.
		if (dictToParse != null) {										//パースするもの（dictToParse）つまりJsonデータ
			foreach (KeyValuePair<string,object> pair in dictToParse) {	//個々のJsonデータを配列に入れる。stage_index
				if (pair.Key != "stage_index" && pair.Value is Dictionary<string, object>) {
					JsonParse (level + 1, pair.Value as Dictionary<string, object>);
				} else {
					//規約処理
					if (pair.Key == "user_info") {
						// A user_info list in the initial data also marks the user as fetched, so
						// Initialize later skips GetUserInfo.
						foreach (IDictionary data in (IList)(pair.Value)) {
							int agreement = int.Parse (data ["agreement"] as string);
							if (agreement == 1) {						//同義フラグが立っている場合
								instance.agreement_flag = true;
							}
							userInfo.userName = data ["name"] as string;
							instance.user_info = true;	
	
						}
						
					}
					//規約テキスト
					if (pair.Key == "termsAgreement") {		
						//利用規約
						termsAgreement = pair.Value.ToString ();
					}
					if (pair.Key == "privacyPolicy") {		
						//プライバシーポリシー
						privacyPolicy = pair.Value.ToString ();
					}
					if (pair.Key == "news") {
						news = pair.Value.ToString ();
					}
					
					if (pair.Key == "alert") {
						alert = pair.Value.ToString ();
					}

					//ステージインデックスの読み込み	
					if (pair.Key == "stage_index") {
						// Each loader appends to its list without clearing it; initial_load_flag
						// limits this to one successful download.
						StageIndexLoad ((IList)(pair.Value));
					}
					//ステージレベルの読み込み
					if (pair.Key == "stage_level") {
						StageLevelLoad ((IList)(pair.Value));
					}
					//ホールドインデックスの読み込み
					if (pair.Key == "hold_index") {
						HoldIndexLoad ((IList)(pair.Value));
					}

					if (pair.Key == "user_info") {
						print ((IList)(pair.Value));
					}
					
				}
			}
		}
	}

		
	////////////////////////////////////////////////////////////////////////
	//Jsonに合わせて変更
	//ステージの番号のみ
	void StageIndexLoad (IList data)
	{
		Debug.Log ("StageIndexLoad");

		//折り返してループ
		foreach (IDictionary entry in data) {
			StageIndex addStageIndex;
			addStageIndex = new StageIndex ();

			// Numeric fields arrive as strings and go through int.Parse, which throws on
			// non-numeric text.
			addStageIndex.flag = int.Parse ((string)entry ["stage_flag"]);
			addStageIndex.stageId = int.Parse ((string)entry ["stage_id"]);
			addStageIndex.stageName = new string[(int)Language.cnt];
			addStageIndex.discription = new string[(int)Language.cnt];

			addStageIndex.iconTexturePath = (string)entry ["stage_asset_name"];
			addStageIndex.iconSpriteName = (string)entry ["stage_sprite_name"];
			addStageIndex.bundleName = (string)entry ["stage_bundle_name"];
			IList stage_name = ((IList)entry ["stage_name"]);
			IList stage_discription = ((IList)entry ["stage_discription"]);
			// The name and description lists need at least Language.cnt entries, one per language
			// in enum order; a shorter list makes the indexing throw.
			for (int i = 0; i < (int)Language.cnt; i++) {
				addStageIndex.stageName [i] = (string)stage_name [i];
				addStageIndex.discription [i] = (string)stage_discription [i];
			}
			stage_list.Add (addStageIndex);	//新規ステージインデックスを作る
		}
	}

	void StageLevelLoad (IList data)
	{
		foreach (IDictionary entry in data) {
			StageLevel addStageLevel;
			addStageLevel = new StageLevel ();

			// A level's flag always starts at 0 here; only stage entries take a flag from the
			// server.
			addStageLevel.flag = 0;
			addStageLevel.stageId = int.Parse ((string)entry ["stage_id"]);
			addStageLevel.levelId = int.Parse ((string)entry ["level_id"]);
			addStageLevel.name = new string[(int)Language.cnt];											//ステージルート名							
			addStageLevel.discription = new string[(int)Language.cnt];

			addStageLevel.reward = int.Parse (entry ["reward"] as string);

			IList title = ((IList)entry ["title"]);
			IList discription = ((IList)entry ["discription"]);
			for (int i = 0; i < (int)Language.cnt; i++) {
				addStageLevel.name [i] = (string)title [i];
				addStageLevel.discription [i] = (string)discription [i];
			}

			//配列を一つ１料
			level_list.Add (addStageLevel);
		}
	}

	void HoldIndexLoad (IList data)
	{
		//折り返してループ
		foreach (IDictionary entry in data) {
			Hold addholdIndex;
			addholdIndex = new Hold ();

			addholdIndex.id = int.Parse (entry ["hold_id"] as string);
			addholdIndex.stageId = int.Parse (entry ["stage_id"] as string);
			// The level number is read from the stage_level key.
			addholdIndex.levelId = int.Parse (entry ["stage_level"] as string);
			addholdIndex.type = int.Parse (entry ["hold_type"] as string);
			IList position = entry ["position"] as IList;
			// Invariant culture makes a value like "1.5" parse the same on devices whose locale
			// uses a comma as decimal separator; each list needs three string components.
			addholdIndex.position = new Vector3 (float.Parse ((string)position [0], CultureInfo.InvariantCulture), float.Parse ((string)position [1], CultureInfo.InvariantCulture), float.Parse ((string)position [2], CultureInfo.InvariantCulture));
			IList rotation = entry ["rotation"] as IList;
			addholdIndex.rotation = new Vector3 (float.Parse ((string)rotation [0], CultureInfo.InvariantCulture), float.Parse ((string)rotation [1], CultureInfo.InvariantCulture), float.Parse ((string)rotation [2], CultureInfo.InvariantCulture));

			Hold_list.Add (addholdIndex);
		}
	}



	//	----------------------------------------------------------
	//プラットフォームチェック処理
	//	----------------------------------------------------------
	void DeviceCheck ()
	{			
		// The device type is always set to Android.
		device = DeviceInfo.android;
	}


	void LanguageInitialze ()
	{
		// Runs once per install: after the defaultLanguage key is written, later launches keep the
		// saved choice.
		if (!PlayerPrefs.HasKey ("defaultLanguage")) {

			switch (Application.systemLanguage) {
			case SystemLanguage.Japanese:			//日本語	-	日本
				// Each case changes country and language only when the current country differs
				// from the one chosen for the system language.
				if (MonoSingleton<OptionSetting>.instance.country != Country.Japanese) {
					MonoSingleton<OptionSetting>.instance.country = Country.Japanese;
					MonoSingleton<OptionSetting>.instance.language = Language.Japanese;
				}
				break;
			case SystemLanguage.English:			//英語
				// An English system keeps an existing USA setting and otherwise picks England.
				if (MonoSingleton<OptionSetting>.instance.country != Country.England && MonoSingleton<OptionSetting>.instance.country != Country.Usa) {
					MonoSingleton<OptionSetting>.instance.country = Country.England;
					MonoSingleton<OptionSetting>.instance.language = Language.English;
				}
				break;
			case SystemLanguage.French:				//フランス語	-	フランス
				if (MonoSingleton<OptionSetting>.instance.country != Country.France) {
					MonoSingleton<OptionSetting>.instance.country = Country.France;
					MonoSingleton<OptionSetting>.instance.language = Language.France;
				}
				break;
			case SystemLanguage.German:				//ドイツ語	-	ドイツ
				if (MonoSingleton<OptionSetting>.instance.country != Country.Germany) {
					MonoSingleton<OptionSetting>.instance.country = Country.Germany;
					MonoSingleton<OptionSetting>.instance.language = Language.Germany;
				}
				break;
			case SystemLanguage.Italian:			//イタリア語	-	イタリア
				if (MonoSingleton<OptionSetting>.instance.country != Country.Italy) {
					MonoSingleton<OptionSetting>.instance.country = Country.Italy;
					MonoSingleton<OptionSetting>.instance.language = Language.Italy;
				}
				break;
			case SystemLanguage.Spanish:			//スペイン語	-	スペイン
				if (MonoSingleton<OptionSetting>.instance.country != Country.Spain) {
					MonoSingleton<OptionSetting>.instance.country = Country.Spain;
					MonoSingleton<OptionSetting>.instance.language = Language.Spain;
				}
				break;
			case SystemLanguage.Russian:			//ロシア語	-	ロシア
				if (MonoSingleton<OptionSetting>.instance.country != Country.Rusia) {
					MonoSingleton<OptionSetting>.instance.country = Country.Rusia;
					MonoSingleton<OptionSetting>.instance.language = Language.Russia;
				}
				break;
			case SystemLanguage.Chinese:			//中国語	-	中国
				if (MonoSingleton<OptionSetting>.instance.country != Country.China) {
					MonoSingleton<OptionSetting>.instance.country = Country.China;
					MonoSingleton<OptionSetting>.instance.language = Language.China;
				}
				break;

			case SystemLanguage.Korean:				//朝鮮語	-	朝鮮
				if (MonoSingleton<OptionSetting>.instance.country != Country.Korea) {
					MonoSingleton<OptionSetting>.instance.country = Country.Korea;
					MonoSingleton<OptionSetting>.instance.language = Language.Korea;
				}
				break;
			// Unknown and unlisted system languages fall back to USA with English.
			case SystemLanguage.Unknown:			//不明			
				MonoSingleton<OptionSetting>.instance.country = Country.Usa;
				MonoSingleton<OptionSetting>.instance.language = Language.English;
				break;
			default:								//その他			//選択言語はアメリカ
				MonoSingleton<OptionSetting>.instance.country = Country.Usa;
				MonoSingleton<OptionSetting>.instance.language = Language.English;
				break;
			}

			// Saves the choice as enum integers; the defaultLanguage marker stops this from
			// running again.
			PlayerPrefs.SetInt ("defaultLanguage", 1);
			PlayerPrefs.SetInt ("language", (int)MonoSingleton<OptionSetting>.instance.language);
			PlayerPrefs.SetInt ("country", (int)MonoSingleton<OptionSetting>.instance.country);
			PlayerPrefs.Save ();
		}
	}

	//デバックモードの切り替え
	public void DebugStart ()
	{
		// Toggles debug mode: turning it on adds a Debugger object, and turning it off destroys
		// the object found by that name.
		if (!debug) {
			debug = true;
			GameObject debugger = new GameObject ("Debugger");
			debugger.AddComponent<Debugger> ();
		} else {
			debug = false;
			Destroy (GameObject.Find ("Debugger").gameObject);
		}
	}
}
