/*
 * Holds the player's persistent progress in one singleton that survives scene loads, and mirrors
 * it to PlayerPrefs. OnInitialize allocates the fixed-size arrays and LoadPlaydata fills them from
 * stored keys. UpdateStageClear changes them after a stage ends, and SavePlaydata writes them back
 * together with the option settings kept on OptionSetting. ResetScoreDate zeroes only clear flags
 * and times, while DataReset deletes every key this class reads or writes, plus version and
 * defaultLanguage. Each array element has its own key of the form name_index, so array lengths and
 * key lists must change together.
 */
using UnityEngine;
using Kayac.Lobi.SDK;

public class PlayData : MonoSingleton<PlayData> {
	public string lastDate;
	public int playMoney;
	public int[] inventory;
	public int[] clearTutorial;
	public int[] clearTraining;
	public int[] clearWatchman;
	public int[] clearWoodsplitting;
	public int[] clearTower;
	public float[] timeTraining;
	public float[] timeWatchman;
	public float[] timeWoodsplitting;
	public float[] timeTower;
	//--------------------------------------------------------------
	public override void OnInitialize()
	{
		// Keeps this component alive across scene loads so every scene reads and updates the same
		// progress.
		DontDestroyOnLoad( this );
		// These lengths set the valid range for each index used elsewhere: four inventory slots,
		// six tutorial levels, five training levels and two levels for each other stage.
		// LoadPlaydata writes into these arrays, so it must run after this.
		inventory = new int[4];
		clearTutorial = new int[6];
		clearTraining = new int[5];
		clearWatchman = new int[2];
		clearWoodsplitting = new int[2];
		clearTower = new int[2];
		timeTraining = new float[5];
		timeWatchman = new float[2];
		timeWoodsplitting = new float[2];
		timeTower = new float[2];
	}
	//--------------------------------------------------------------
	public override void OnFinalize()
	{
	}
	//--------------------------------------------------------------
	void Start () {
	}
	//--------------------------------------------------------------
	public void SavePlaydata()
	{
		print("PlayData SavePlaydata");
		// Enums are stored as their integer value and each bool as 1 or 0, which LoadPlaydata
		// casts back or uses as an index.
		PlayerPrefs.SetInt("language" , (int)OptionSetting.instance.language);
		PlayerPrefs.SetInt("country" , (int)OptionSetting.instance.country);
		int num = (OptionSetting.instance.gyroSencer == true ? 1 : 0);
		PlayerPrefs.SetInt("gyroSencer" , num);
		num = (OptionSetting.instance.cameraDrag == true ? 1 : 0);
		PlayerPrefs.SetInt("cameraDrag",num);
		num = (OptionSetting.instance.switchBgm == true ? 1 : 0);
		PlayerPrefs.SetInt("switchBgm",num);
		num = (OptionSetting.instance.switchSE == true ? 1 : 0);
		PlayerPrefs.SetInt("switchSE",num);
		
		PlayerPrefs.SetInt("wallet" , playMoney);
		// Slots and key numbers are crossed: slot 1 goes to inventoryItem1, slot 0 to
		// inventoryItem2, slot 3 to inventoryItem3 and slot 2 to inventoryItem4. For example,
		// inventory {5,7,2,9} writes inventoryItem1=7 and inventoryItem2=5. LoadPlaydata reverses
		// the same mapping.
		PlayerPrefs.SetInt("inventoryItem1" , inventory[1]);
		PlayerPrefs.SetInt("inventoryItem2" , inventory[0]);
		PlayerPrefs.SetInt("inventoryItem3" , inventory[3]);
		PlayerPrefs.SetInt("inventoryItem4" , inventory[2]);

	
		// Each element gets its own key by appending its index, e.g. clearTutorial_3; these lists
		// must match the array lengths set in OnInitialize.
		PlayerPrefs.SetInt("clearTutorial_"+0 , clearTutorial[0]);
		PlayerPrefs.SetInt("clearTutorial_"+1 , clearTutorial[1]);
		PlayerPrefs.SetInt("clearTutorial_"+2 , clearTutorial[2]);
		PlayerPrefs.SetInt("clearTutorial_"+3 , clearTutorial[3]);
		PlayerPrefs.SetInt("clearTutorial_"+4 , clearTutorial[4]);
		PlayerPrefs.SetInt("clearTutorial_"+5 , clearTutorial[5]);
		
		PlayerPrefs.SetInt("clearTraining_"+0 , clearTraining[0]);
		PlayerPrefs.SetInt("clearTraining_"+1 , clearTraining[1]);
		PlayerPrefs.SetInt("clearTraining_"+2 , clearTraining[2]);
		PlayerPrefs.SetInt("clearTraining_"+3 , clearTraining[3]);
		PlayerPrefs.SetInt("clearTraining_"+4 , clearTraining[4]);

		PlayerPrefs.SetInt("clearWatchman_"+0 , clearWatchman[0]);
		PlayerPrefs.SetInt("clearWatchman_"+1 , clearWatchman[1]);
		
		PlayerPrefs.SetInt("clearWoodsplitting_"+0 , clearWoodsplitting[0]);
		PlayerPrefs.SetInt("clearWoodsplitting_"+1 , clearWoodsplitting[1]);
		
		PlayerPrefs.SetInt("clearTower_"+0 , clearTower[0]);
		PlayerPrefs.SetInt("clearTower_"+1 , clearTower[1]);
		
		PlayerPrefs.SetFloat("timeTraining_"+0 , timeTraining[0]);
		PlayerPrefs.SetFloat("timeTraining_"+1 , timeTraining[1]);
		PlayerPrefs.SetFloat("timeTraining_"+2 , timeTraining[2]);
		PlayerPrefs.SetFloat("timeTraining_"+3 , timeTraining[3]);
		PlayerPrefs.SetFloat("timeTraining_"+4 , timeTraining[4]);
		
		PlayerPrefs.SetFloat("timeWatchman_"+0 , timeWatchman[0]);
		PlayerPrefs.SetFloat("timeWatchman_"+1 , timeWatchman[1]);
		
		PlayerPrefs.SetFloat("timeWoodsplitting_"+0 , timeWoodsplitting[0]);
		PlayerPrefs.SetFloat("timeWoodsplitting_"+1 , timeWoodsplitting[1]);

		PlayerPrefs.SetFloat("timeTower_"+0 , timeTower[0]);
		PlayerPrefs.SetFloat("timeTower_"+1 , timeTower[1]);
		
		// Flushes the writes above to disk. The identity strings that LoadPlaydata reads are not
		// written anywhere in this class.
		PlayerPrefs.Save();
	}
	//--------------------------------------------------------------
	public void LoadPlaydata()		// プレイデータ呼び出し
	{
		print("PlayData LoadPlaydata");
		MasterController.instance.playerID = PlayerPrefs.GetString("userid");
		MasterController.instance.playerName = PlayerPrefs.GetString("playerName");
		MasterController.instance.exid = PlayerPrefs.GetString("exid");
		MasterController.instance.iv = PlayerPrefs.GetString("iv");
		
		// Stored integers are cast straight back to the enums, and a key that was never saved
		// reads as 0.
		OptionSetting.instance.country = (Country)PlayerPrefs.GetInt("country");
		OptionSetting.instance.language = (Language)PlayerPrefs.GetInt("language");
		// The stored 0/1 is used as an index into GameData.optionSwitch, so a stored value outside
		// that array's range throws here. An option never saved reads as on, as OnInitialize sets it.
		OptionSetting.instance.gyroSencer = GameData.optionSwitch[ PlayerPrefs.GetInt("gyroSencer", 1) ];
		OptionSetting.instance.cameraDrag = GameData.optionSwitch[ PlayerPrefs.GetInt("cameraDrag", 1) ];
		OptionSetting.instance.switchBgm = GameData.optionSwitch[ PlayerPrefs.GetInt("switchBgm", 1) ];
		OptionSetting.instance.switchSE = GameData.optionSwitch[ PlayerPrefs.GetInt("switchSE", 1) ];
		
		// Missing int and float keys read as 0, so with no saved data there is no money, no items,
		// no clears and no times.
		playMoney = PlayerPrefs.GetInt("wallet");
		// Reverses the crossed slot-to-key mapping used in SavePlaydata.
		inventory[0] = PlayerPrefs.GetInt("inventoryItem2");
		inventory[1] = PlayerPrefs.GetInt("inventoryItem1");
		inventory[2] = PlayerPrefs.GetInt("inventoryItem4");
		inventory[3] = PlayerPrefs.GetInt("inventoryItem3");
		
		clearTutorial[0] = PlayerPrefs.GetInt("clearTutorial_"+0);
		clearTutorial[1] = PlayerPrefs.GetInt("clearTutorial_"+1);
		clearTutorial[2] = PlayerPrefs.GetInt("clearTutorial_"+2);
		clearTutorial[3] = PlayerPrefs.GetInt("clearTutorial_"+3);
		clearTutorial[4] = PlayerPrefs.GetInt("clearTutorial_"+4);
		clearTutorial[5] = PlayerPrefs.GetInt("clearTutorial_"+5);
		
		clearTraining[0] = PlayerPrefs.GetInt("clearTraining_"+0);
		clearTraining[1] = PlayerPrefs.GetInt("clearTraining_"+1);
		clearTraining[2] = PlayerPrefs.GetInt("clearTraining_"+2);
		clearTraining[3] = PlayerPrefs.GetInt("clearTraining_"+3);
		clearTraining[4] = PlayerPrefs.GetInt("clearTraining_"+4);
		
		clearWatchman[0] = PlayerPrefs.GetInt("clearWatchman_"+0);
		clearWatchman[1] = PlayerPrefs.GetInt("clearWatchman_"+1);
		
		clearWoodsplitting[0] = PlayerPrefs.GetInt("clearWoodsplitting_"+0);
		clearWoodsplitting[1] = PlayerPrefs.GetInt("clearWoodsplitting_"+1);
		
		clearTower[0] = PlayerPrefs.GetInt("clearTower_"+0);
		clearTower[1] = PlayerPrefs.GetInt("clearTower_"+1);
		
		timeTraining[0] = PlayerPrefs.GetFloat("timeTraining_"+0);
		timeTraining[1] = PlayerPrefs.GetFloat("timeTraining_"+1);
		timeTraining[2] = PlayerPrefs.GetFloat("timeTraining_"+2);
		timeTraining[3] = PlayerPrefs.GetFloat("timeTraining_"+3);
		timeTraining[4] = PlayerPrefs.GetFloat("timeTraining_"+4);
		
		timeWatchman[0] = PlayerPrefs.GetFloat("timeWatchman_"+0);
		timeWatchman[1] = PlayerPrefs.GetFloat("timeWatchman_"+1);
		
		timeWoodsplitting[0] = PlayerPrefs.GetFloat("timeWoodsplitting_"+0);
		timeWoodsplitting[1] = PlayerPrefs.GetFloat("timeWoodsplitting_"+1);
		
		timeTower[0] = PlayerPrefs.GetFloat("timeTower_"+0);
		timeTower[1] = PlayerPrefs.GetFloat("timeTower_"+1);
	}
	//--------------------------------------------------------------
	public void ResetScoreDate()
	{
		print("ResetScoreDate");
		// Replaces the score arrays with new zeroed ones of the same lengths instead of clearing
		// them in place. Money, inventory and options are kept.
		clearTutorial = new int[ 6 ];
		clearTraining = new int[ 5 ];
		clearWatchman = new int[ 2 ];
		clearWoodsplitting = new int[ 2 ];
		clearTower = new int[ 2 ];
		
		timeTraining = new float[ 5 ];
		timeWatchman = new float[ 2 ];
		timeWoodsplitting = new float[ 2 ];
		timeTower = new float[ 2 ];
		
		// Zeroes the stored keys. SavePlaydata below writes the same zeros again from the new
		// arrays and then flushes them.
		PlayerPrefs.SetInt("clearTutorial_"+0 , 0);
		PlayerPrefs.SetInt("clearTutorial_"+1 , 0);
		PlayerPrefs.SetInt("clearTutorial_"+2 , 0);
		PlayerPrefs.SetInt("clearTutorial_"+3 , 0);
		PlayerPrefs.SetInt("clearTutorial_"+4 , 0);
		PlayerPrefs.SetInt("clearTutorial_"+5 , 0);
		
		PlayerPrefs.SetInt("clearTraining_"+0 , 0);
		PlayerPrefs.SetInt("clearTraining_"+1 , 0);
		PlayerPrefs.SetInt("clearTraining_"+2 , 0);
		PlayerPrefs.SetInt("clearTraining_"+3 , 0);
		PlayerPrefs.SetInt("clearTraining_"+4 , 0);
		
		PlayerPrefs.SetInt("clearWatchman_"+0 , 0);
		PlayerPrefs.SetInt("clearWatchman_"+1 , 0);
		
		PlayerPrefs.SetInt("clearWoodsplitting_"+0 , 0);
		PlayerPrefs.SetInt("clearWoodsplitting_"+1 , 0);
		
		PlayerPrefs.SetInt("clearTower_"+0 , 0);
		PlayerPrefs.SetInt("clearTower_"+1 , 0);
		
		PlayerPrefs.SetFloat("timeTraining_"+0 , 0);
		PlayerPrefs.SetFloat("timeTraining_"+1 , 0);
		PlayerPrefs.SetFloat("timeTraining_"+2 , 0);
		PlayerPrefs.SetFloat("timeTraining_"+3 , 0);
		PlayerPrefs.SetFloat("timeTraining_"+4 , 0);
		
		PlayerPrefs.SetFloat("timeWatchman_"+0 , 0);
		PlayerPrefs.SetFloat("timeWatchman_"+1 , 0);
		
		PlayerPrefs.SetFloat("timeWoodsplitting_"+0 , 0);
		PlayerPrefs.SetFloat("timeWoodsplitting_"+1 , 0);
		
		PlayerPrefs.SetFloat("timeTower_"+0 , 0);
		PlayerPrefs.SetFloat("timeTower_"+1 , 0);
		
		// The save also rewrites options, wallet and inventory from their in-memory values.
		PlayData.instance.SavePlaydata();
	}
	//--------------------------------------------------------------
	public void DataReset()
	{
		print("PlayData DataReset");
		// Only keys are deleted. In-memory fields and OptionSetting keep their values and
		// PlayerPrefs.Save is not called here, so a later SavePlaydata writes those values back.
		PlayerPrefs.DeleteKey("version");
		PlayerPrefs.DeleteKey("userid");
		PlayerPrefs.DeleteKey("playerName");
		PlayerPrefs.DeleteKey("exid");
		PlayerPrefs.DeleteKey("iv");
		
		PlayerPrefs.DeleteKey("defaultLanguage");
		
		PlayerPrefs.DeleteKey("language");
		PlayerPrefs.DeleteKey("country");
		PlayerPrefs.DeleteKey("gyroSencer");
		PlayerPrefs.DeleteKey("cameraDrag");
		PlayerPrefs.DeleteKey("switchBgm");
		PlayerPrefs.DeleteKey("switchSE");
		
		PlayerPrefs.DeleteKey("wallet");
		PlayerPrefs.DeleteKey("inventoryItem2");
		PlayerPrefs.DeleteKey("inventoryItem1");
		PlayerPrefs.DeleteKey("inventoryItem4");
		PlayerPrefs.DeleteKey("inventoryItem3");
		
		PlayerPrefs.DeleteKey("clearTutorial_"+0);
		PlayerPrefs.DeleteKey("clearTutorial_"+1);
		PlayerPrefs.DeleteKey("clearTutorial_"+2);
		PlayerPrefs.DeleteKey("clearTutorial_"+3);
		PlayerPrefs.DeleteKey("clearTutorial_"+4);
		PlayerPrefs.DeleteKey("clearTutorial_"+5);
		
		PlayerPrefs.DeleteKey("clearTraining_"+0);
		PlayerPrefs.DeleteKey("clearTraining_"+1);
		PlayerPrefs.DeleteKey("clearTraining_"+2);
		PlayerPrefs.DeleteKey("clearTraining_"+3);
		PlayerPrefs.DeleteKey("clearTraining_"+4);
		
		PlayerPrefs.DeleteKey("clearWatchman_"+0);
		PlayerPrefs.DeleteKey("clearWatchman_"+1);
		
		PlayerPrefs.DeleteKey("clearWoodsplitting_"+0);
		PlayerPrefs.DeleteKey("clearWoodsplitting_"+1);
		
		PlayerPrefs.DeleteKey("clearTower_"+0);
		PlayerPrefs.DeleteKey("clearTower_"+1);
		
		PlayerPrefs.DeleteKey("timeTraining_"+0);
		PlayerPrefs.DeleteKey("timeTraining_"+1);
		PlayerPrefs.DeleteKey("timeTraining_"+2);
		PlayerPrefs.DeleteKey("timeTraining_"+3);
		PlayerPrefs.DeleteKey("timeTraining_"+4);
		
		PlayerPrefs.DeleteKey("timeWatchman_"+0);
		PlayerPrefs.DeleteKey("timeWatchman_"+1);
		
		PlayerPrefs.DeleteKey("timeWoodsplitting_"+0);
		PlayerPrefs.DeleteKey("timeWoodsplitting_"+1);
		
		PlayerPrefs.DeleteKey("timeTower_"+0);
		PlayerPrefs.DeleteKey("timeTower_"+1);
		
	}
	//--------------------------------------------------------------
	public void UpdateStageClear( StageID stageid , float time )
	{
		// MasterController's stageLevel indexes every array below, so it must stay within that
		// stage's length (tutorial 0-5, training 0-4, others 0-1) or the access throws. A stage ID
		// with no case only reaches the save at the end.
		switch( stageid ) {
		case StageID.TutorilaStage:	// チュートリアル
			// The tutorial records only a clear flag, no time.
			clearTutorial[ MasterController.instance.stageLevel ] = 1;	// ステージクリア記録
			break;
		case StageID.TrainingGym:	// トレーニングジム
			// The given value is converted to 360 minus itself, and a smaller converted value
			// counts as better. For example, 100 becomes 260 and is submitted as 260000 after
			// scaling by 1000 and truncating to int.
			time = 360 - time;
			// A first clear always stores and submits. Later clears compare against the saved
			// PlayerPrefs value, which matches the array because every call ends with
			// SavePlaydata. With 260 stored, a new 240 replaces it and is submitted; 270 does not.
			if( clearTraining[ MasterController.instance.stageLevel ] == 0 ) {
				timeTraining[ MasterController.instance.stageLevel ] = time;
				// When the ranking SDK is not ready, submission is skipped but the local record is
				// still kept, so that time is not sent later unless it is beaten again.
				if( LobiCoreBridge.IsReady() ) {
					// Board names are 1-based, so level 0 goes to TrainingGym_lv1. The object name
					// and the string SendRankingCallback tell the SDK where to deliver the reply,
					// so that method's name must stay in step with this string.
					LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "TrainingGym_lv" + (MasterController.instance.stageLevel + 1), (int)(time*1000) );	// ランキング送信
				}
			}
			else if( PlayerPrefs.GetFloat("timeTraining_"+MasterController.instance.stageLevel) > time ) {
				timeTraining[ MasterController.instance.stageLevel ] = time;
				if( LobiCoreBridge.IsReady() ) {
					LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "TrainingGym_lv" + (MasterController.instance.stageLevel + 1), (int)(time*1000) );	// ランキング送信
				}
			}
			// The flag is set only after the comparison, because a 0 flag is what marks the first
			// clear above.
			clearTraining[ MasterController.instance.stageLevel ] = 1;	// ステージクリア記録
			break;
		case StageID.Watchman:		// 見張り番
			// Only level 0 of this stage is converted and ranked. Other levels keep the raw time,
			// are compared without conversion and are never submitted; their first clear always
			// stores its time.
			if( MasterController.instance.stageLevel == 0 ) {
				// The board name has no level suffix, since only level 0 reaches this submission.
				time = 360 - time;
				if( clearWatchman[ MasterController.instance.stageLevel ] == 0 ) {
					timeWatchman[ MasterController.instance.stageLevel ] = time;
					print("new record" + (time*1000) );
					if( LobiCoreBridge.IsReady() ) {
						LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "Watchman", (int)(time*1000) );	// ランキング送信
					}
				}
				else if( PlayerPrefs.GetFloat("timeWatchman_"+MasterController.instance.stageLevel) > time ) {
					timeWatchman[ MasterController.instance.stageLevel ] = time;
					print("high score" + (time*1000));
					if( LobiCoreBridge.IsReady() ) {
						LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "Watchman", (int)(time*1000) );	// ランキング送信
					}
				}
			}
			else if( clearWatchman[ MasterController.instance.stageLevel ] == 0 || PlayerPrefs.GetFloat("timeWatchman_"+MasterController.instance.stageLevel) > time ) {
				timeWatchman[ MasterController.instance.stageLevel ] = time;
			}
			clearWatchman[ MasterController.instance.stageLevel ] = 1;	// ステージクリア記録
			break;
			
		case StageID.WoodSplitting:		// 木割り
			// Follows the same rule as the stage above: only level 0 is converted and submitted,
			// under the board WoodSplitting.
			if( MasterController.instance.stageLevel == 0 ) {
				time = 360 - time;
				if( clearWoodsplitting[ MasterController.instance.stageLevel ] == 0 ) {
					timeWoodsplitting[ MasterController.instance.stageLevel ] = time;
					print("new record" + (time*1000));
					if( LobiCoreBridge.IsReady() ) {
						LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "WoodSplitting", (int)(time*1000) );	// ランキング送信
					}
				}
				else if( PlayerPrefs.GetFloat("timeWoodsplitting_"+MasterController.instance.stageLevel) > time ) {
					timeWoodsplitting[ MasterController.instance.stageLevel ] = time;
					print("high score" + (time*1000));
					if( LobiCoreBridge.IsReady() ) {
						LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "WoodSplitting", (int)(time*1000) );	// ランキング送信
					}
				}
			}
			else if( clearWoodsplitting[ MasterController.instance.stageLevel ] == 0 || PlayerPrefs.GetFloat("timeWoodsplitting_"+MasterController.instance.stageLevel) > time ) {
				timeWoodsplitting[ MasterController.instance.stageLevel ] = time;
			}
			clearWoodsplitting[ MasterController.instance.stageLevel ] = 1;	// ステージクリア記録
			break;
			
		case StageID.Tower:			// 塔
			// Tower follows the same level 0 rule, with the board Tower.
			if( MasterController.instance.stageLevel == 0 ) {
				time = 360 - time;
				if( clearTower[ MasterController.instance.stageLevel ] == 0 ) {
					timeTower[ MasterController.instance.stageLevel ] = time;
					print("new record" + (time*1000));
					if( LobiCoreBridge.IsReady() ) {
						LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "Tower", (int)(time*1000) );	// ランキング送信
					}
				}
				else if( PlayerPrefs.GetFloat("timeTower_"+MasterController.instance.stageLevel) > time ) {
					timeTower[ MasterController.instance.stageLevel ] = time;
					print("high score" + (time*1000));
					if( LobiCoreBridge.IsReady() ) {
						LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "Tower", (int)(time*1000) );	// ランキング送信
					}
				}
			}
			else if( clearTower[ MasterController.instance.stageLevel ] == 0 || PlayerPrefs.GetFloat("timeTower_"+MasterController.instance.stageLevel) > time ) {
				timeTower[ MasterController.instance.stageLevel ] = time;
			}
			clearTower[ MasterController.instance.stageLevel ] = 1;	// ステージクリア記録
			break;
		}
		// Runs on every path, so the flags and best times set above persist and the next
		// comparison reads them back from PlayerPrefs.
		SavePlaydata();	// プレイデータ保存
	}
	//--------------------------------------------------------------
	private void SendRankingCallback( string message ) {
		// Only logs the SDK's reply to each SendRanking call; no stored record depends on it.
		Debug.Log ( "SendRankingCallback:\n" + message );
	}
}
