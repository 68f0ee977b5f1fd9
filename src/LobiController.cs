/*
 * Handles player registration on the title screen. A returning player with a stored exid and iv is
 * signed up to the Lobi SDK at once, while a new player sees the account window and first gets an
 * ID encoded by a web service. The SDK answers through SignupWithBaseNameCallbackGetName, whose
 * parsed reply updates the player name and, on success, posts a confirmation request. Identity
 * values are kept both in PlayerPrefs and in the MasterController singleton, which the coroutines
 * read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;

public class LobiController : MonoBehaviour {

	public GameObject mainWindow;
	GameObject resisterWindow;
	UILabel userNameLabel;
	public UILabel[] discription;
	public string baseText;

	public string userBaseName = "Guest";

	void Start (){
		// GameObject.Find only returns active objects, so these windows and the label must be
		// active at scene start; the account window is hidden right after.
		mainWindow = GameObject.Find("Anchor(TitleMenu)");
		resisterWindow = GameObject.Find("Anchor(Account)");
		userNameLabel = GameObject.Find("Label(UserName)").GetComponent<UILabel>();

		//ユーザーネーム変更画面の非表示
		resisterWindow.SetActive(false);
		//ユーザID取得
		if (PlayerPrefs.HasKey("exid") && PlayerPrefs.HasKey("iv")){
			// Both exid and iv must exist; they and the stored name are passed along with this
			// GameObject's name and the callback method's name, so the SDK's reply reaches
			// SignupWithBaseNameCallbackGetName.
			MonoSingleton<MasterController>.instance.playerName = PlayerPrefs.GetString("playerName");
			MonoSingleton<MasterController>.instance.exid = PlayerPrefs.GetString("exid");
			MonoSingleton<MasterController>.instance.iv = PlayerPrefs.GetString("iv");
			//UI表示
			userNameLabel.text = PlayerPrefs.GetString("playerName");
			//ユーザーの登録
			LobiCoreAPIBridge.SignupWithBaseName(name, "SignupWithBaseNameCallbackGetName", MonoSingleton<MasterController>.instance.playerName, MonoSingleton<MasterController>.instance.exid, MonoSingleton<MasterController>.instance.iv);
		} else {
			print("is Not(\"exid\")");
			//メインメニュー設定
			mainWindow.SetActive(false);
			// The base name stands in as playerName until the SDK reply supplies the registered
			// one.
			resisterWindow.SetActive(true);
			//	ユーザ名の登録
			MonoSingleton<MasterController>.instance.playerName = userBaseName;
			//EncryptionUUID
			StartCoroutine("EncryptionUUID");
		}
	}

	IEnumerator EncryptionUUID(){
		print("EncryptionUUID");
		// A stored userid is reused; a new GUID is only saved to PlayerPrefs once the server
		// answers 0000, so a failed request leads to another new GUID on the next launch.
		if(PlayerPrefs.HasKey("userid")){
			MonoSingleton<MasterController>.instance.playerID = PlayerPrefs.GetString("userid");
		} else {
			Guid guid = Guid.NewGuid();
			MonoSingleton<MasterController>.instance.playerID = guid.ToString();
		}
		WWWForm form = new WWWForm();//	初期化
		string url =  "https://api.example/script/encode/encode.php";//	Webアドレス
		//	フォームデータ
		form.AddField("userName", MonoSingleton<MasterController>.instance.playerName);
		form.AddField("userid", MonoSingleton<MasterController>.instance.playerID);
		
		WWW www = new WWW(url,form);//	WWWオブジェクトのインスタンス
		yield return www;//	レスポンス待ち

		//	エラー判定
		if(!string.IsNullOrEmpty(www.error)){
			Debug.LogError(string.Format("Fail Whale!\n{0}" , www.error));
			yield break;
		}

		string json = www.text;

		// The response must be a JSON array of objects, each with a result code; only 0000 and
		// 0001 are acted on, and any other code is ignored.
		var resultList = (MiniJSON.Json.Deserialize(json) as System.Collections.IList);
		foreach(System.Collections.IDictionary reply in resultList) {
			string result = (string)reply["result"];

			switch(result){
				case "0000":
					MonoSingleton<MasterController>.instance.iv = (string)reply["iv"];
					MonoSingleton<MasterController>.instance.exid = (string)reply["exid"];
					
					// All four keys are saved before signing up, so the next launch takes the
					// returning-player branch in Start.
					PlayerPrefs.SetString("playerName", MonoSingleton<MasterController>.instance.playerName);
					PlayerPrefs.SetString("userid", MonoSingleton<MasterController>.instance.playerID);
					PlayerPrefs.SetString("exid", MonoSingleton<MasterController>.instance.exid);
					PlayerPrefs.SetString("iv", MonoSingleton<MasterController>.instance.iv);
					PlayerPrefs.Save();
					LobiCoreAPIBridge.SignupWithBaseName(name, "SignupWithBaseNameCallbackGetName", 
					                                     MonoSingleton<MasterController>.instance.playerName,
					                                     MonoSingleton<MasterController>.instance.exid, 
					                                     MonoSingleton<MasterController>.instance.iv);
					break;
				case "0001":
					print(">>Encryption Error 0001");
					break;
			}
		}
	}
		//SignupWithBaseName のコールバックメソッド(暗号化前のユーザー名で登録)
	public void SignupWithBaseNameCallbackGetName(string message){
		Debug.Log ("SignupWithBaseNameCallbackGetName:" + message);
		LobiSignUpParse(0,MiniJSON.Json.Deserialize(message) as Dictionary<string, object>);
	}
	//ユーザー登録処理
	void LobiSignUpParse(int level, Dictionary<string, object> dictToParse) {
		// Walks the reply recursively. Level 0 is the top object, so a name key is taken only from
		// an object nested one level down, while status_code is matched at any depth. Values are
		// compared as text, and arrays are not descended into.
		if (dictToParse != null) {
			foreach (var kvp in dictToParse) {
				if (kvp.Value is Dictionary<string, object>) {
					LobiSignUpParse(level+1, kvp.Value as Dictionary<string, object>);
				} else{
					if(kvp.Key == "name" && level == 1){
						MonoSingleton<MasterController>.instance.playerName = kvp.Value.ToString();
						PlayerPrefs.SetString("playerName", MonoSingleton<MasterController>.instance.playerName);
						PlayerPrefs.Save();
						userNameLabel.text = MonoSingleton<MasterController>.instance.playerName;
					}
					if(kvp.Key == "ex_id" && level == 1){
					}
					if(kvp.Key == "status_code"){
						switch(kvp.Value.ToString()){
						// Only status 0 starts ConfirmSignupName; the error codes are only logged.
						case "0":
							print ("Signup :Success");
							StartCoroutine("ConfirmSignupName");
							break;
						case "100":
							print ("Signup :NETWORK_ERROR");
							break;
						case "101":
							print ("Signup :RESPONSE_ERROR");
							break;
						case "102":
							print ("Signup :FATAL_ERROR");
							break;
						}
					}
				}
			}
		}
	}

	IEnumerator ConfirmSignupName(){
		print("ConfirmSignupName :(userid)" + PlayerPrefs.GetString("userid"));
		print("ConfirmSignupName :(playerName)" + PlayerPrefs.GetString("playerName"));
		print("ConfirmSignupName :(ExID)" + PlayerPrefs.GetString("exid"));
		print("ConfirmSignupName :(Iv)" + PlayerPrefs.GetString("iv"));
		
		WWWForm form = new WWWForm();//	初期化
		string url =  "https://api.example/script/encode/confirm.php";//	Webアドレス
		//	フォームデータ
		form.AddField("userName", MonoSingleton<MasterController>.instance.playerName);
		// The userid is read back from PlayerPrefs, which EncryptionUUID wrote before sign-up; the
		// response body is not read.
		form.AddField("userid", PlayerPrefs.GetString("userid"));

		WWW www = new WWW(url,form);//	WWWオブジェクトのインスタンス
		yield return www;//	レスポンス待ち
		
		//	エラー判定
		if(!string.IsNullOrEmpty(www.error)){
			Debug.LogError(string.Format("Fail Whale!\n{0}" , www.error));
			yield break;
		}
	}

	public void ChangeNameWindow(){
		// Loads the scene at build index 6 with Application.LoadLevel, leaving this scene.
		Application.LoadLevel ( 6 );
	}

	public void ChangeNameWindowClose(){
		mainWindow.SetActive(true);
		resisterWindow.SetActive(false);
	}

	public void PresentRankingView(){
		// The ranking view opens only once the SDK core reports ready; otherwise the call does
		// nothing.
		if(LobiCoreBridge.IsReady()){
			LobiRankingBridge.PresentRanking();
		}
	}
	
	// *************************************
	// Callbacks
	// *************************************
	void UpdateUserNameCallback (string message){
		Debug.Log("UpdateUserNameCallback");
		Debug.Log(message);
	}

	void SendRankingCallback (string message){
		Debug.Log("SendRankingCallback");
		Debug.Log(message);
	}
	
	void GetRankingCallback (string message){
		Debug.Log("GetRankingCallback");
		Debug.Log(message);
	}
	
	void GetRankingListCallback (string message){
		Debug.Log("GetRankingListCallback");
		Debug.Log(message);
	}
	
	/// <summary>
	/// playerName is kept, but without exid and iv the next Start treats the player as new, making
	/// a new GUID and asking for new values.
	/// </summary>
	void DeleteKey(){
		PlayerPrefs.DeleteKey("userid");
		PlayerPrefs.DeleteKey("exid");
		PlayerPrefs.DeleteKey("iv");
	}
}
