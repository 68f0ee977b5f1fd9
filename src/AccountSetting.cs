/*
 * Runs an account-settings screen with three actions: resending cleared stage times to Lobi
 * rankings, resetting local clear data, and renaming the user. Each action opens one shared
 * confirm box, and its label and close button report progress or errors. Ranking sends finish
 * through per-stage callbacks, and each one sets its own slot in reUpdate. The resend counts as
 * finished once all eight slots are true. A rename reply is scanned for its status code; on
 * success the name is saved locally and posted to a web endpoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;
using MiniJSON;
public class AccountSetting : MonoBehaviour {
	private UILabel inputLabel;
	private GameObject cofirmBox;
	private GameObject cofirmButton;
	private UILabel confirmLabel;
	private GameObject alternativeButton;
	/// <summary>
	/// One flag per ranking: indices 0–4 are training levels 1–5, 5 is Watchman, 6 WoodSplitting, 7
	/// Tower. True means the send succeeded or there was nothing to send.
	/// </summary>
	private bool[] reUpdate;
		// Use this for initialization
	void Start () {
		// Every field is looked up here, so Start must run before any public handler.
		// GameObject.Find only returns active objects, so these objects must be active in the
		// scene at load.
		reUpdate=new bool[8];
		cofirmBox=GameObject.Find("ConfirmBox");
		cofirmButton=GameObject.Find("Button(Confirm)");
		confirmLabel=GameObject.Find("Label(Confirm)").GetComponent<UILabel>();
		alternativeButton=GameObject.Find("Button(Alternative)");
		// The box and its buttons stay hidden until an action opens them.
		cofirmButton.SetActive(false);
		cofirmBox.SetActive(false);
		alternativeButton.SetActive(false);
		inputLabel=GameObject.Find("Label(UserName)").GetComponent<UILabel>();
		
	}
	public void RecordTimeUpdate(){
		print("ReUpdate Lobi score");
		cofirmBox.SetActive(true);
		confirmLabel.text="データ送信中";
		// Clearing every flag first keeps results from an earlier resend from counting toward this
		// one.
		reUpdate[0]=false;
		reUpdate[1]=false;
		reUpdate[2]=false;
		reUpdate[3]=false;
		reUpdate[4]=false;
		reUpdate[5]=false;
		reUpdate[6]=false;
		reUpdate[7]=false;

		// The stored clear time in seconds is sent as whole milliseconds, truncated: 12.3456 s
		// becomes 12345. The second argument matches the name of the callback method below that
		// handles this stage's reply.
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearTraining_"+0) == 1) {


				LobiRankingAPIBridge.SendRanking (name, "TrainingGym_lv1SendCall", "TrainingGym_lv1", (int)(PlayerPrefs.GetFloat ("timeTraining_"+0) * 1000));

		} else	{
			// An uncleared stage, or an unready SDK, marks the slot done so the completion check
			// does not wait for a reply that will never come.
			reUpdate[0]=true;
		}
		
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearTraining_"+1) == 1) {
			
			
			LobiRankingAPIBridge.SendRanking (name, "TrainingGym_lv2SendCall", "TrainingGym_lv2", (int)(PlayerPrefs.GetFloat ("timeTraining_"+1) * 1000));
			
		}else	{
			reUpdate[1]=true;
		}
		
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearTraining_"+2) == 1) {
			
			
			LobiRankingAPIBridge.SendRanking (name, "TrainingGym_lv3SendCall", "TrainingGym_lv3", (int)(PlayerPrefs.GetFloat ("timeTraining_"+2) * 1000));
			
		}else	{
			reUpdate[2]=true;
		}
		
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearTraining_"+3) == 1) {
			
			
			LobiRankingAPIBridge.SendRanking (name, "TrainingGym_lv4SendCall", "TrainingGym_lv4", (int)(PlayerPrefs.GetFloat ("timeTraining_"+3) * 1000));
			
		}else	{
			reUpdate[3]=true;
		}
		
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearTraining_"+4) == 1) {
			
			
			LobiRankingAPIBridge.SendRanking (name, "TrainingGym_lv5SendCall", "TrainingGym_lv5", (int)(PlayerPrefs.GetFloat ("timeTraining_"+4) * 1000));
			
		} else {reUpdate[4]=true;}
		
		// Non-training stages use only index 0 of their clear and time keys.
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearWatchman_"+0) == 1) {

				LobiRankingAPIBridge.SendRanking (name, "WatchmanSendCall", "Watchman", (int)(PlayerPrefs.GetFloat ("timeWatchman_"+0) * 1000));

		}else	{
			reUpdate[5]=true;
		}
		
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearWoodsplitting_"+0) == 1) {

				LobiRankingAPIBridge.SendRanking (name, "WoodSplittingSendCall", "WoodSplitting", (int)(PlayerPrefs.GetFloat ("timeWoodsplitting_"+0) * 1000));

		}else	{
			reUpdate[6]=true;
		}
		
		if (LobiCoreBridge.IsReady () && PlayerPrefs.GetInt ("clearTower_"+0) == 1) {

				LobiRankingAPIBridge.SendRanking (name, "TowerSendCall", "Tower", (int)(PlayerPrefs.GetFloat ("timeTower_"+0) * 1000));

		}else	{
			reUpdate[7]=true;
		}
		// With nothing sent no callback runs, so completion is reported here.
		if(System.Array.TrueForAll(reUpdate, sent => sent))CompleteReupdate();

	}
	/// <summary>
	/// Each callback passes its own slot index as id. Parsing starts at nesting level 0.
	/// </summary>
	private void TrainingGym_lv1SendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,0);		
	}
	private void TrainingGym_lv2SendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,1);		
	}
	private void TrainingGym_lv3SendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,2);		
	}
	private void TrainingGym_lv4SendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,3);		
	}
	private void TrainingGym_lv5SendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,4);		
	}
	private void WatchmanSendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,5);		
	}
	private void WoodSplittingSendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,6);		
	}
	private void TowerSendCall(string message){
		ResendReordData (0, Json.Deserialize (message) as Dictionary<string, object>,7);		
	}
	/// <summary>
	/// Walks nested dictionaries of any depth looking for "status_code". Only "0" sets the flag; an
	/// error shows its message and the close button.
	/// </summary>
	private void ResendReordData(int level, Dictionary<string, object> dictToParse, int id) {
		if (dictToParse != null) {
			foreach ( KeyValuePair<string, object> kvPair in dictToParse ) {
				if(kvPair.Value is Dictionary<string, object>){
					ResendReordData( level+1, kvPair.Value as Dictionary<string, object>,id );
				}else{
					
					if(kvPair.Key=="status_code"){
					
						switch(kvPair.Value.ToString()){
						case "0":print ("Reupdate :Success"+id);
						// Completion needs all eight slots true. A failed send leaves its slot
						// false, so that run never reaches CompleteReupdate and the user closes
						// the box from the error state.
						reUpdate[id]=true;
						bool re=true;
						for(int i=0; i<=7;i++){
							re=re&&reUpdate[i];
						}if(re)CompleteReupdate();
							break;
						// Error codes 100–102 replace the label and show the close button without
						// marking the slot.
						case "100":
							print ("Signup :NETWORK_ERROR");
							confirmLabel.text="通信障害が発生しました\n端末の通信状態が悪いため送信できませんでした。";
							cofirmButton.SetActive (true);
							break;
						case "101":print ("Signup :RESPONSE_ERROR");
							confirmLabel.text="サーバーへの接続に失敗しました\nしばらくたってから再度送信してください。";
							cofirmButton.SetActive (true);
							break;
						case "102":print ("Signup :FATAL_ERROR");
							confirmLabel.text="サーバーへの接続に失敗しました\nしばらくたってから再度送信してください。";
							cofirmButton.SetActive (true);
							break;
						}
					}
				}
				
			}		
		}
	}
	/// <summary>
	/// Reached either directly from RecordTimeUpdate or from the callback that sets the last slot.
	/// </summary>
	private void CompleteReupdate(){
		print ("Update Complete");
		confirmLabel.text = "再送信完了しました";
		cofirmButton.SetActive (true);
	}
	/// <summary>
	/// First step of a two-step reset: the close button is hidden and the alternative button is
	/// shown in its place. RecordTimeClearCommit performs the reset.
	/// </summary>
	public void RecordTimeClear(){
		cofirmBox.SetActive (true);
		cofirmButton.SetActive (false);
		alternativeButton.SetActive (true);
		confirmLabel.text="クリアデータをリセットします。\n本当によろしいですか？";
		 
	}
		
		
	public void RecordTimeClearCommit(){
		alternativeButton.SetActive(false);
		// Stored scores are cleared through the PlayData singleton before the label reports
		// success.
		MonoSingleton<PlayData>.instance.ResetScoreDate();
		confirmLabel.text="クリアデータをリセットしました！";
		cofirmButton.SetActive (true);
	}
		
	/// <summary>
	/// Without a ready SDK, an account is first signed up from the stored playerName, exid and iv.
	/// The rename request is then issued right away, without waiting for the signup callback.
	/// </summary>
	public void UpdateUserName(){
		cofirmBox.SetActive (true);
		if (LobiCoreBridge.IsReady ()) {
			LobiCoreAPIBridge.UpdateUserName(name, "UpdateUserNameCallback", inputLabel.text);
		} else {
			string playerName=PlayerPrefs.GetString("playerName");
			string exid=PlayerPrefs.GetString("exid");
			string iv=PlayerPrefs.GetString("iv");
			LobiCoreAPIBridge.SignupWithBaseName(name, "SignupWithBaseNameCallback",playerName,exid ,iv);
			LobiCoreAPIBridge.UpdateUserName(name, "UpdateUserNameCallback", inputLabel.text);
		}
	}
	
	/// <summary>
	/// The signup reply is only logged; it does not update the UI.
	/// </summary>
	private void SignupWithBaseNameCallback(string message) {
		
		print("SignupWithBaseNameCallback:\n" + message);
	}
	
	private void UpdateUserNameCallback(string message) {
		print("UpdateUserNameCallback:\n" + message);
		// A reply that is not a JSON object deserializes to null, and StatusCode then does
		// nothing.
		StatusCode (0, Json.Deserialize (message) as Dictionary<string, object>);
	}
	/// <summary>
	/// Walks nested reply dictionaries the same way ResendReordData does. On "0" the typed name
	/// goes to MasterController and PlayerPrefs. Every error code restores the input label to the
	/// stored name.
	/// </summary>
	private void StatusCode(int level, Dictionary<string, object> dictToParse) {
		if (dictToParse != null) {
			foreach ( KeyValuePair<string, object> kvPair in dictToParse ) {
				
				if(kvPair.Value is Dictionary<string, object>){
					
					StatusCode( level+1, kvPair.Value as Dictionary<string, object> );
					
				}else{
					if(kvPair.Key=="status_code"){
						
						switch(kvPair.Value.ToString()){
						case "0":print ("Signup :Success");
							// Starting the coroutine by its string name begins the form post to
							// the confirm endpoint.
							StartCoroutine("ConfirmSignupName");
							confirmLabel.text = "名前を更新しました!";
							MasterController.instance.playerName=inputLabel.text;
							PlayerPrefs.SetString("playerName",inputLabel.text);
							PlayerPrefs.Save();
							ConfirmSignupName();
							break;
						case "100":
							print ("Signup :NETWORK_ERROR");
							confirmLabel.text="通信障害が発生しました\n端末の通信状態が悪いため更新できませんでした。";
							inputLabel.text=MasterController.instance.playerName;
							cofirmButton.SetActive (true);
							break;
						case "101":print ("Signup :RESPONSE_ERROR");
							confirmLabel.text="サーバーへの接続に失敗しました\nしばらくたってから再度更新してください。";
							inputLabel.text=MasterController.instance.playerName;
							cofirmButton.SetActive (true);
							break;
						case "102":print ("Signup :FATAL_ERROR");
							confirmLabel.text="同じ名前が存在します\n別の名前にして再度、更新してください。";
							inputLabel.text=MasterController.instance.playerName;
							cofirmButton.SetActive (true);
							break;
						}
					}
					// An "error" entry at the same nesting level overwrites whatever text the
					// status handling set.
					if(kvPair.Key=="error"){
						confirmLabel.text =kvPair.Value.ToString();
					}
					// Every non-dictionary entry, whatever its key, shows the close button.
					cofirmButton.SetActive (true);
					
				}
				
			}		
		}
	}
	/// <summary>
	/// Posts the current input name and the stored userid. Results are only logged: a transport
	/// error logs and stops, otherwise each reply item's "result" is checked.
	/// </summary>
	IEnumerator ConfirmSignupName(){
		print ("ConfirmSignupName"+PlayerPrefs.GetString("userid"));
		WWWForm form=new WWWForm();
		
		string url="https://api.example/script/encode/confirm.php";
		form.AddField("userName",inputLabel.text);
		form.AddField("userid", PlayerPrefs.GetString("userid"));
		WWW www=new WWW(url,form);
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		string json = www.text;
		// The reply is read as a JSON array of objects, each carrying a string "result" such as
		// "0000" or "0001".
		IList resultList = (IList) Json.Deserialize(json);
		foreach ( IDictionary reply in resultList ) {
			string result =(string) reply["result"];
			if(result!="0000")
				print("Result code: ! 0000");
			switch(result){
			case "0000":	print(">>Encryption Success 0000");
					break;
			case "0001":	print(">>Encryption Error 0001");
					break;
			}
		}

	}
	/// <summary>
	/// Hides the box and its close button; the same call serves every action's final state.
	/// </summary>
	public void CloseConfirmBox(){
		cofirmButton.SetActive (false);
		cofirmBox.SetActive (false);
	}
	
}
