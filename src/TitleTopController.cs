/*
 * Drives the title screen's account panels. It caches ten panel roots and five text inputs, then
 * shows one panel at a time and fills it with text held by MasterController. The registration,
 * password reset and agreement flows are coroutines that post a WWWForm to a MasterController URL
 * and poll until it finishes. Registration and reset pass the JSON reply to JsonParse, which
 * writes signupStatus, the error strings and the guid into fields and into MasterController's
 * userInfo. After a fixed wait, each of these flows reads signupStatus to choose the next panel;
 * on success it stores credentials in PlayerPrefs and restarts MasterController.Initialize(1).
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using MiniJSON;

public class TitleTopController : MonoBehaviour {
	/// <summary>
	/// Sent as the access_code field of each of the three forms this class posts.
	/// </summary>
	private const string AccessCode = "YOUR_ACCESS_CODE";
	private Transform root;
	public GameObject anchorAlert;
	public GameObject anchorAgreement;
	public GameObject anchorTermsAgreement;
	public GameObject anchorPrivacyPolicies;
	public GameObject anchorAddCharacter;
	public GameObject anchorLogin;
	public GameObject anchorAccount;
	public GameObject anchorTitleMenu;
	public GameObject anchorResponse;
	public GameObject anchorResetPassword;
	/// <summary>
	/// Filled in Start by path: 0 and 1 are the signup name and password, 2 is the new password on
	/// the reset panel, and 3 and 4 are the login GUID and password. The typed text is read through
	/// inputtedName.
	/// </summary>
	public UIInputJp[] acc;
	/// <summary>
	/// Becomes 1 when a reply's signup key reports success. It is reset to 0 at the start of each
	/// request and read after the wait to pick the next panel.
	/// </summary>
	private int signupStatus;
	/// <summary>
	/// Filled from the reply's nameError key, or with the transport error text when the
	/// Resistration request fails; CallAddCharacrer shows it under the name input.
	/// </summary>
	private string nameError;
	/// <summary>
	/// Filled from the reply's passError key and also from resetError; shown under the password
	/// input by CallAddCharacrer and CallResetPassword.
	/// </summary>
	private string passError;
	private string resetError;

	//アカウント作成画面名入力名前パスワード
	private void Start () {
		// These are fixed child paths: if a node under UI Root is renamed, FindChild returns null
		// and the chained GetComponent or gameObject call throws.
		root = GameObject.Find("UI Root").transform;
		acc = new UIInputJp[5];
		acc[0] = root.FindChild("Anchor(AddCharacter)/Sprite(InputName)").GetComponent<UIInputJp>();
		acc[1] = root.FindChild("Anchor(AddCharacter)/Sprite(InputPassword)").GetComponent<UIInputJp>();
		acc[2] = root.FindChild("Anchor(ResetPassword)/Sprite(ResetPassword)").GetComponent<UIInputJp>();
		acc[3] = root.FindChild("Anchor(Login)/Sprite(InputGUID)").GetComponent<UIInputJp>();
		acc[4] = root.FindChild("Anchor(Login)/Sprite(InputPassword)").GetComponent<UIInputJp>();

		anchorAlert = root.FindChild("Anchor(Alert)").gameObject;
		anchorAgreement = root.FindChild("Anchor(Agreement)").gameObject;
		anchorTermsAgreement = root.FindChild("Anchor(TermsAgreement)").gameObject;
		anchorPrivacyPolicies = root.FindChild("Anchor(PrivacyPolicies)").gameObject;
		anchorAddCharacter = root.FindChild("Anchor(AddCharacter)").gameObject;
		anchorLogin = root.FindChild("Anchor(Login)").gameObject;
		anchorResetPassword = root.FindChild("Anchor(ResetPassword)").gameObject;
		anchorAccount = root.FindChild("Anchor(Account)").gameObject;
		anchorTitleMenu = root.FindChild("Anchor(TitleMenu)").gameObject;
		anchorResponse = root.FindChild("Anchor(Response)").gameObject;
		
		// Every panel starts hidden; nothing shows until one of the Call methods or a flow
		// activates a panel.
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);	
	}

	/// <summary>
	/// Shows the agreement panel; being a coroutine lets callers start it with StartCoroutine, and
	/// it ends after one frame.
	/// </summary>
	public IEnumerator StartInitialScene () {
		Debug.Log("StartInitialScene");
		CallAgreement();
		yield return null;
	}

	//アカウント新規登録リクエスト
	public IEnumerator Resistration (){
		Debug.Log("Resistration:");
		// Cleared first so that a success from an earlier request cannot send this one to
		// ResultResistration.
		signupStatus = 0;
		// The panel shows the progress text with the typed name, and the typed password on the
		// next line.
		CallResponse("ユーザー情報を作成中です\n"+acc[0].inputtedName, acc[1].inputtedName);
		// Yields one frame so the response panel is drawn before the request starts.
		yield return null;

		WWWForm form = new WWWForm();
		
		form.AddField("access_code" , AccessCode);
		form.AddField("name" , acc[0].inputtedName);
		form.AddField("pass" , acc[1].inputtedName);
		WWW www = new WWW(MonoSingleton<MasterController>.instance.url_signup,form);	
		
		while (!www.isDone) {
			yield return null;
		}

		// A transport error keeps signupStatus at 0 and puts the error text into nameError, so the
		// signup panel comes back with it under the name field.
		if( !string.IsNullOrEmpty( www.error ) ){
			Debug.Log(www.error);
			signupStatus = 0;
			nameError = www.error;
		}else{
			// If the reply deserializes to something other than a dictionary, the as cast gives
			// null and JsonParse skips it, so signupStatus stays 0.
			JsonParse(0,Json.Deserialize( www.text ) as Dictionary<string, object>);	
		}
		yield return null;
		//3秒間待ち、登録が完了していない場合はアカウント作成画面に戻る
		int cnt = 0;
		while(true){
			if(cnt == 3){
				if(signupStatus == 1){
					StartCoroutine(ResultResistration());
				}else{
					// Returns to the signup panel, refilling it with the typed text and showing
					// the error fields.
					CallAddCharacrer(nameError,passError);	
				}
				yield break;
			}
			cnt++;
			yield return new WaitForSeconds(1f);
		}
	}
	//アカウント新規登録リクエスト結果
	public IEnumerator ResultResistration () {
		Debug.Log("ResultResistration");
		UILabel label = anchorResponse.transform.FindChild("Label(Response)").GetComponent<UILabel>();
		label.text = "ユーザー登録が完了しました。";
		PlayerPrefs.SetFloat("version",2.25f);
		// The guid comes from userInfo, which JsonParse filled from the reply's guid key; the name
		// and password are the typed values.
		PlayerPrefs.SetString("guid",MonoSingleton<MasterController>.instance.userInfo.guid);
		PlayerPrefs.SetString("userName",acc[0].inputtedName);
		PlayerPrefs.SetString("userPass",acc[1].inputtedName);
		PlayerPrefs.Save();
		// Keeps the confirmation on screen for three seconds before MasterController reinitializes
		// with argument 1.
		yield return new WaitForSeconds(3f);
		Debug.Log("Reboot - Start");
		StartCoroutine(MonoSingleton<MasterController>.instance.Initialize(1));
	}


	//最初からの画面の起動(AssetBundleデータが最新で、ログイン情報もある状態)
	public IEnumerator UpdateInitialScene(string guid,string iv,string name) {
		Debug.Log("UpdateInitialScene");
		CallAgreement();
		yield return null;
	}

	//最初からの画面の起動(AssetBundleデータが最新で認証情報もない状態)
	public void  DefaultInitialScene(){
		Debug.Log("DefaultInitialScene");
		StartCoroutine(OpenStartMenu());
	}

	//ユーザー登録
	public void CallAddCharacrer (string nameError,string passError) {
		Debug.Log("CallAddCharacrer");
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(true);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
		// GameObject.Find only finds active objects, which is why the signup panel is activated
		// above before these labels are looked up.
		UILabel label1 = GameObject.Find("Sprite(InputName)/Label(UserName)").GetComponent<UILabel>();
		UILabel label2 = GameObject.Find("Sprite(InputPassword)/Label(UserName)").GetComponent<UILabel>();
		// Puts the typed text back into the visible labels, so after a failure the user sees what
		// they entered.
		label1.text = acc[0].inputtedName;
		label2.text = acc[1].inputtedName;
		UILabel errorLabel1 = GameObject.Find("Sprite(InputName)/Label(Error)").GetComponent<UILabel>();
		UILabel errorLabel2 = GameObject.Find("Sprite(InputPassword)/Label(Error)").GetComponent<UILabel>();
		errorLabel1.text = nameError;
		errorLabel2.text = passError;
	}
	//パスワード再設定画面表示
	public void CallResetPassword ( string error ) {
		Debug.Log("CallAdCallResetPassword");
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(true);
		anchorAccount.SetActive(false);
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
		// The panel is activated first so that Find can reach these labels; the user name comes
		// from the playerName preference, which ResetAccount also sends.
		UILabel label1 = GameObject.Find("Sprite(UserName)/Label(UserName)").GetComponent<UILabel>();
		label1.text = PlayerPrefs.GetString("playerName");
		UILabel label2 = GameObject.Find("Sprite(ResetPassword)/Label(UserName)").GetComponent<UILabel>();
		label2.text = acc[2].inputtedName;
		UILabel errorLabel = GameObject.Find("Sprite(ResetPassword)/Label(Error)").GetComponent<UILabel>();
		// Shows the passError field, which JsonParse fills from either passError or resetError in
		// the reply.
		errorLabel.text = passError;
	}

	
	//利用規約・プライバシーポリシーに同意する場合は確認日を更新
	public IEnumerator CheckAgreement () {
		Debug.Log("CheckAgreement:同意事項に確認日を更新する");
		while(!Caching.ready){
			yield return null;
		}
		WWWForm form = new WWWForm();
		form.AddField("access_code",AccessCode);
		form.AddField("guid",MonoSingleton<MasterController>.instance.userInfo.guid);
		form.AddField("update" , "0");
		WWW www = new WWW(MonoSingleton<MasterController>.instance.url_update_user_info,form);		
		while (!www.isDone) {
			yield return null;
		}
		if( !string.IsNullOrEmpty( www.error ) ){
			Debug.Log(www.error);
		}else{
			Debug.Log(www.text);
			Dictionary<string,object> dict = Json.Deserialize( www.text ) as Dictionary<string,object>;
			foreach(KeyValuePair<string, object> obj in dict){
			}
			// initial_load_flag is set only when the request succeeded.
			MonoSingleton<MasterController>.instance.initial_load_flag = true;
		}
		// Runs on both outcomes: the response panel is shown and MasterController restarts with
		// Initialize(1), whether or not the update went through.
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(true);
		yield return null;
		StartCoroutine(MonoSingleton<MasterController>.instance.Initialize(1));
	}

	//パスワード再設定リクエスト
	public IEnumerator ResetAccount () {
		Debug.Log("ResetPassword:");
		signupStatus = 0;
		CallResponse("USERINFO","取得中");
		yield return null;

		WWWForm form = new WWWForm();

		form.AddField("access_code" , AccessCode);
		// The new password goes into userInfo before sending, so ResultResetAccount can save it
		// after a success.
		MonoSingleton<MasterController>.instance.userInfo.userPass = acc[2].inputtedName;
		form.AddField("pass" , acc[2].inputtedName);
		// Each optional field is sent only when its preference key exists; playerName is also
		// copied into userInfo.userName so it can be saved later.
		if(PlayerPrefs.HasKey("playerName")){
			form.AddField("playerName" , PlayerPrefs.GetString("playerName"));
			MonoSingleton<MasterController>.instance.userInfo.userName = PlayerPrefs.GetString("playerName");
		}
		if(PlayerPrefs.HasKey("userid")){
			form.AddField("userid" , PlayerPrefs.GetString("userid"));
		}
		if(PlayerPrefs.HasKey("exid")){
			form.AddField("exid" , PlayerPrefs.GetString("exid"));
		}
		if(PlayerPrefs.HasKey("iv")){
			form.AddField("iv" , PlayerPrefs.GetString("iv"));
		}		
		WWW www = new WWW(MonoSingleton<MasterController>.instance.url_reset_password,form);
		

		while (!www.isDone) {
			yield return null;
		}
		if( !string.IsNullOrEmpty( www.error ) ){
			Debug.Log(www.error);
		}else{
			JsonParse(0,Json.Deserialize( www.text ) as Dictionary<string, object>);	
		}
		// Waits three seconds after the reply before deciding, leaving the response panel on
		// screen.
		yield return new WaitForSeconds(3f);
		// On success the new credentials are saved and a confirmation shows for three seconds,
		// then MasterController restarts.
		if(signupStatus == 1){
			ResultResetAccount();
			yield return new WaitForSeconds(3f);
			StartCoroutine(MonoSingleton<MasterController>.instance.Initialize(1));
		}else{
			// On failure, two messages show for four seconds each before the login panel; the
			// controller used here is fetched from the SceneController object.
			GameObject.Find("SceneController").GetComponent<TitleTopController>().CallResponse("USERINFO","呼び出しに失敗しました");	
			yield return new WaitForSeconds(4f);
			GameObject.Find("SceneController").GetComponent<TitleTopController>().CallResponse("新規登録を行うか","ログインしてください");	
			yield return new WaitForSeconds(4f);
			GameObject.Find("SceneController").GetComponent<TitleTopController>().CallLogin();	
		}
	}
	//パスワード再設定リクエスト結果
	public void ResultResetAccount () {
		UILabel label = anchorResponse.transform.FindChild("Label(Response)").GetComponent<UILabel>();
		label.text = "パスワードの再設定が\n完了しました。";
		PlayerPrefs.SetFloat("version",2.25f);
		PlayerPrefs.SetString("guid",MonoSingleton<MasterController>.instance.userInfo.guid);
		PlayerPrefs.SetString("userName",MonoSingleton<MasterController>.instance.userInfo.userName);
		PlayerPrefs.SetString("userPass",MonoSingleton<MasterController>.instance.userInfo.userPass);
		PlayerPrefs.Save();
	}

	//IDでログイン画面表示
	public void CallLogin (){
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(true);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
	}

	//JSON値セット
	void JsonParse( int level, Dictionary<string, object> dictToParse ) {
			if( dictToParse != null ) {
				foreach( var pair in dictToParse ) {
						if( pair.Value is Dictionary<string, object> ) {
							JsonParse( level + 1, pair.Value as Dictionary<string, object> );
						} else {
							// signup is read with int.Parse on the value's text, so a value that
							// is not an integer throws FormatException and stops the calling
							// coroutine.
							if(pair.Key == "signup")
							{
								//ユーザー登録状態
								signupStatus = int.Parse(pair.Value.ToString());

								//新規ユーザー登録処理完了

								if(signupStatus == 1){
									// Each of the three user types handled here gets version 2.25;
									// only INSTALL also copies the typed signup name and password
									// into userInfo.
									if(MonoSingleton<MasterController>.instance.userInfo.userType == UserInfo.USER_TYPE.INSTALL){
										MonoSingleton<MasterController>.instance.userInfo.version = 2.25f;
										MonoSingleton<MasterController>.instance.userInfo.userName = acc[0].inputtedName;
										MonoSingleton<MasterController>.instance.userInfo.userPass = acc[1].inputtedName;
									}
									if(MonoSingleton<MasterController>.instance.userInfo.userType == UserInfo.USER_TYPE.UPDATE){
										MonoSingleton<MasterController>.instance.userInfo.version = 2.25f;
										Debug.Log("UPDATE");
									}
									if(MonoSingleton<MasterController>.instance.userInfo.userType == UserInfo.USER_TYPE.USERINFO_ERROR){
										MonoSingleton<MasterController>.instance.userInfo.version = 2.25f;
									}
								}
							}	
							// This guid is what ResultResistration and ResultResetAccount later
							// save to PlayerPrefs.
							if(pair.Key == "guid")	{
								MonoSingleton<MasterController>.instance.userInfo.guid = pair.Value.ToString();
							}
							if(pair.Key == "nameError")
								nameError = pair.Value.ToString();
							if(pair.Key == "passError")
								passError = pair.Value.ToString();
							// resetError is stored in passError, the field that CallResetPassword
							// shows.
							if(pair.Key == "resetError")
								passError = pair.Value.ToString();
						}
				}
			}
	}

	// レスポンス表示
	public void CallResponse (string text1,string text2) {
		// Like every panel method here, it activates one panel and hides the rest; the two texts
		// are joined by a newline into the single response label.
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(true);
		UILabel label = anchorResponse.transform.FindChild("Label(Response)").GetComponent<UILabel>();
		label.text = text1 + "\n" + text2;
	}

	// 最初からの起動
	public IEnumerator OpenStartMenu () {
		// Yields one frame before switching panels and loading the news.
		yield return null;
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(true);	
		anchorResponse.SetActive(false);
		GetNews();
	}

	// TOPニュース表示
	public void GetNews(){
		UILabel label = anchorTitleMenu.transform.FindChild("Scroll View/Label(News)").GetComponent<UILabel>();
		label.text = MonoSingleton<MasterController>.instance.news;
		ResizeHeight(label,MonoSingleton<MasterController>.instance.news,label.transform);
		// After ResizeHeight sets the label height, the label is moved to a fixed local position.
		label.gameObject.transform.localPosition = new Vector3(-274,756,0);
	}

	// 利用規約などをアクションなしで表示
	public void CallAlert () {
		// Unlike the other panel methods, this one also sets MasterController's alert_message
		// flag.
		Debug.Log("CallAlert");
		MonoSingleton<MasterController>.instance.alert_message = true;
		anchorAlert.SetActive(true);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);	
		GetAlert();
	}
	private void GetAlert(){
		UILabel label = anchorAlert.transform.FindChild("Scroll View/Label(Alert)").GetComponent<UILabel>();
		label.text = MonoSingleton<MasterController>.instance.alert;
		ResizeHeight(label,MonoSingleton<MasterController>.instance.alert,label.transform);
	}

	public void CallAgreement () {
		Debug.Log("CallAgreement");
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(true);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
	}
	/// <summary>
	/// Shows the same panel as CallAgreement.
	/// </summary>
	public void CallAgreementCheck () {
		Debug.Log("CallAgreementCheck");
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(true);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
	}
	public void CallTermsAgreement () {
		Debug.Log("CallTermsAgreement");
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(true);
		anchorPrivacyPolicies.SetActive(false);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
		GetTermsAgreement();
	}
	public void GetTermsAgreement(){
			Debug.Log("→ 利用規約同意画面を表示");
			UILabel label = anchorTermsAgreement.transform.FindChild("Scroll View/Label(TermsAgreement)").GetComponent<UILabel>();
			label.text = MonoSingleton<MasterController>.instance.termsAgreement;
			ResizeHeight(label,MonoSingleton<MasterController>.instance.termsAgreement,label.transform);
	}

	//プライバシーポリシー表示
		public void CallPrivacyPolicies () {
		Debug.Log("CallPrivacyPolicies");
		anchorAlert.SetActive(false);
		anchorAgreement.SetActive(false);
		anchorTermsAgreement.SetActive(false);
		anchorPrivacyPolicies.SetActive(true);
		anchorAddCharacter.SetActive(false);
		anchorLogin.SetActive(false);
		anchorResetPassword.SetActive(false);
		anchorAccount.SetActive(false);	
		anchorTitleMenu.SetActive(false);	
		anchorResponse.SetActive(false);
		GetPrivacyPolicies();
	}
	public void GetPrivacyPolicies(){
		UILabel label = anchorPrivacyPolicies.transform.FindChild("Scroll View/Label(PrivacyPolicies)").GetComponent<UILabel>();
		label.text = MonoSingleton<MasterController>.instance.privacyPolicy;
		ResizeHeight(label,MonoSingleton<MasterController>.instance.privacyPolicy,label.transform);
	}



	//メソッド：高さの再調整
	private void ResizeHeight(UILabel label,string _text,Transform target){
		UILabel uiLabel = target.GetComponent<UILabel>();
		BoxCollider box = uiLabel.transform.gameObject.GetComponent<BoxCollider>();
		int lineSplit = 1;
		int wordCnt = 0;
		// Characters per line, by integer division: width 600, fontSize 28 and spacingX 2 give 600
		// / 30 = 20.
		int wordMaxW = uiLabel.width/(uiLabel.fontSize + uiLabel.spacingX);
		// Each newline, and each run of wordMaxW other characters, starts a new line. With
		// wordMaxW 20, 45 plain characters hit 20 and 40, so lineSplit goes 1, 2, 3.
		for(int i = 0; i < _text.Length; i++){
			if(_text[i] != '\n'){
				wordCnt++;
				if(wordCnt >= wordMaxW){
					wordCnt = 0;
					lineSplit++;
				}
			}else{
				wordCnt = 0;
				lineSplit++;
			}
		}
		// Height is line pitch times line count: with fontSize 28 and spacingY 4, three lines give
		// 32 × 3 = 96.
		uiLabel.height = ( uiLabel.fontSize + uiLabel.spacingY )* lineSplit;
		// The collider takes the new size and is centred half a width right and half a height down
		// from the label's origin, so it covers a block extending down and right; the halves use
		// integer division.
		box.size = new Vector3(uiLabel.width,uiLabel.height,1);
		box.center = new Vector3(uiLabel.width/2,-uiLabel.height/2,1);
	}
}
