/*
 * Fills the result screen after a stage ends. Start finds the labels by name once, and
 * UpdateResult must come after it. UpdateResult reads timer and score from the TimeKeeper and
 * ScoreKeeper on SceneController. It picks texts from TextTable by row and current language, and
 * shows mode, time, attempts, holds, rank and bonus. On a reached goal it adds reward money or the
 * tutorial drink to PlayData and saves; a failed run changes no saved data.
 */
using UnityEngine;

public class ResultViewController : MonoBehaviour {

	private UILabel labelResult;
	/// <summary>
	/// Slots by index: 0 mode, 1 attempts, 2 holds used, 3 hold actions, 4 rank, 5 bonus, 6 time, 7
	/// best-record note.
	/// </summary>
	private UILabel[] labelResultData;

	// Use this for initialization
	void Start () {
		labelResult = GameObject.Find("Label(Result)").GetComponent<UILabel>();
		labelResultData = new UILabel[10];
		labelResultData[0] = GameObject.Find("Label(Mode)").GetComponent<UILabel>();
		labelResultData[1] = GameObject.Find("Label(Attempt)").GetComponent<UILabel>();
		labelResultData[2] = GameObject.Find("Label(Hold)").GetComponent<UILabel>();
		labelResultData[3] = GameObject.Find("Label(HoldAction)").GetComponent<UILabel>();
		labelResultData[4] = GameObject.Find("Label(Rank)").GetComponent<UILabel>();
		labelResultData[5] = GameObject.Find("Label(Bonus)").GetComponent<UILabel>();
		labelResultData[6] = GameObject.Find("Label(Time)").GetComponent<UILabel>();
		// Time and best-record labels start empty, so stages that never set them show nothing.
		labelResultData[6].text = string.Empty;
		labelResultData[7] = GameObject.Find("Label(Best)").GetComponent<UILabel>();
		labelResultData[7].text = string.Empty;
	}

	public void UpdateResult(){
		// Both keepers are looked up on every call, so UpdateResult only works in a scene whose
		// SceneController carries both.
		TimeKeeper timeKeeper = GameObject.Find("SceneController").GetComponent<TimeKeeper>();
		ScoreKeeper scoreKeeper = GameObject.Find("SceneController").GetComponent<ScoreKeeper>();
		// A float local, so the display conversions below never change the keeper's own timer.
		float resultTimer = timeKeeper.timer;

		// TextTable is indexed by row, then language, so one row yields the current language's
		// wording: row 85 when the goal was reached, 86 otherwise.
		labelResult.text = (scoreKeeper.goalCheck) ? TextTable.text[85, (int)MonoSingleton<OptionSetting>.instance.language].ToString() : 
                            		                 TextTable.text[86, (int)MonoSingleton<OptionSetting>.instance.language].ToString();

		switch(MonoSingleton<MasterController>.instance.stageId){
			// The tutorial sets only the mode text; its time and best labels stay empty.
			case StageID.TutorilaStage:
				labelResultData[0].text = TextTable.text[87, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				break;
			case StageID.TrainingGym:
				print ("UpdateResult :TrainingGym_lv");
				labelResultData[0].text = TextTable.text[88, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				// The timer is shown as 360 minus its value, so a keeper value of 300 displays as
				// 60 seconds, "00:01:00 00".
				resultTimer = (360.0f) - (resultTimer);
				labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));

				// PlayerPrefs.GetFloat returns 0 for a missing key, so with no stored time this
				// matches only a time of 0 or less; the next check covers a first clear through
				// the PlayData clear flag instead.
				if(scoreKeeper.goalCheck && resultTimer <= PlayerPrefs.GetFloat("timeTraining_" + MonoSingleton<MasterController>.instance.stageLevel)){
					// The square-bracket codes are NGUI color markup: red for the phrase, white
					// after it.
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				if(scoreKeeper.goalCheck && MonoSingleton<PlayData>.instance.clearTraining[MonoSingleton<MasterController>.instance.stageLevel] == 0){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				break;
			case StageID.Watchman:
                // Level 0 uses the gym's mode text and 360-minus display; other levels use text 89
                // and show the timer as is, so the best-time check compares whichever value was
                // displayed.
                if (MonoSingleton<MasterController>.instance.stageLevel == 0)
				{
					labelResultData[0].text = TextTable.text[88, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
                    resultTimer = (360.0f) - (resultTimer);
					labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));
				}else{
					labelResultData[0].text = TextTable.text[89, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
					labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));
				}
				if(scoreKeeper.goalCheck && resultTimer <= PlayerPrefs.GetFloat("timeWatchman_" + MonoSingleton<MasterController>.instance.stageLevel)){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				if(scoreKeeper.goalCheck && MonoSingleton<PlayData>.instance.clearWatchman[MonoSingleton<MasterController>.instance.stageLevel] == 0){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				break;
			case StageID.WoodSplitting:
				// Same split as Watchman: level 0 converted, other levels raw, each compared
				// against this stage's own PlayerPrefs key.
				if (MonoSingleton<MasterController>.instance.stageLevel == 0){
					labelResultData[0].text = TextTable.text[88, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
					resultTimer = (360.0f) - (resultTimer);
					labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));
				}else{
					labelResultData[0].text = TextTable.text[89, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
					labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));
				}
                    
				if(scoreKeeper.goalCheck && resultTimer <= PlayerPrefs.GetFloat("timeWoodsplitting_" + MonoSingleton<MasterController>.instance.stageLevel)){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				if(scoreKeeper.goalCheck && MonoSingleton<PlayData>.instance.clearWoodsplitting[MonoSingleton<MasterController>.instance.stageLevel] == 0){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				break;
			case StageID.Tower:
				if (MonoSingleton<MasterController>.instance.stageLevel == 0){
					labelResultData[0].text = TextTable.text[88, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
					resultTimer = (360.0f) - (resultTimer);
					labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));
				}else{
					labelResultData[0].text = TextTable.text[89, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
					labelResultData[6].text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,System.Math.Floor(resultTimer / 3600),System.Math.Floor(resultTimer / 60 % 60),System.Math.Floor(resultTimer % 60), ((resultTimer % 1) * 100));
				}
				if(scoreKeeper.goalCheck && resultTimer <= PlayerPrefs.GetFloat("timeTower_" + MonoSingleton<MasterController>.instance.stageLevel)){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				if(scoreKeeper.goalCheck && MonoSingleton<PlayData>.instance.clearTower[MonoSingleton<MasterController>.instance.stageLevel] == 0){
					labelResultData[7].text = "[FF0000]Best Record[FFFFFF]";
				}
				break;
			// Any other stage sets no mode, time or best text.
			default:
				break;
		}
			
		// The attempt count is shown one higher, so a value of 0 displays as 1.
		labelResultData[1].text = (scoreKeeper.attempt + 1).ToString();
		// Holds used is the number of list entries, while hold actions comes from a separate
		// counter.
		labelResultData[2].text = scoreKeeper.listUseHold.Count.ToString();
		labelResultData[3].text = scoreKeeper.holdCount.ToString();


		// goalCheck chooses between the reward path and the failure branch; the reward blocks
		// below are separate ifs, but the stage ID lets only one of them match.
		if(scoreKeeper.goalCheck){
			// Tutorial clear shows a per-level rank text from rows 91 to 96 and gives one drink.
			if(MonoSingleton<MasterController>.instance.stageId == StageID.TutorilaStage){
				if(MonoSingleton<MasterController>.instance.stageLevel == 0){
					// The rank row is 91 plus the level, so level 3 uses row 94; levels above 5
					// leave the rank label unchanged.
					labelResultData[4].text = TextTable.text[91, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				}
				if(MonoSingleton<MasterController>.instance.stageLevel == 1){
					labelResultData[4].text = TextTable.text[92, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				}
				if(MonoSingleton<MasterController>.instance.stageLevel == 2){
					labelResultData[4].text = TextTable.text[93, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				}
				if(MonoSingleton<MasterController>.instance.stageLevel == 3){
					labelResultData[4].text = TextTable.text[94, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				}
				if(MonoSingleton<MasterController>.instance.stageLevel == 4){
					labelResultData[4].text = TextTable.text[95, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				}
				if(MonoSingleton<MasterController>.instance.stageLevel == 5){
					labelResultData[4].text = TextTable.text[96, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				}
				labelResultData[5].text = TextTable.text[97, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				// Adds to the drink slot of the inventory; the change is saved with the rest
				// further down.
				MonoSingleton<PlayData>.instance.inventory[(int)Item.Drink]++;
			}
			
			//training 
			if(MonoSingleton<MasterController>.instance.stageId == StageID.TrainingGym){
				// Ranks are matched as exact strings; any other value adds no money and leaves the
				// rank and bonus labels as they were.
				if(scoreKeeper.clearRank == "S"){// S Money = 360     
					labelResultData[4].text = "Rank S";
					// The bonus text is row 98 followed by the amount, which matches the sum added
					// on the next line.
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 360";
					MonoSingleton<PlayData>.instance.playMoney += 360;
				}else if(scoreKeeper.clearRank == "A"){// A Money = 180
					labelResultData[4].text = "Rank A";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 180";
					MonoSingleton<PlayData>.instance.playMoney += 180;
				}else if(scoreKeeper.clearRank == "B"){ // B Money = 120
					labelResultData[4].text = "Rank B";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 120";
					MonoSingleton<PlayData>.instance.playMoney += 120;
				}else if(scoreKeeper.clearRank == "C"){// C Money = 60
					labelResultData[4].text = "Rank C";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 60";
					MonoSingleton<PlayData>.instance.playMoney += 60;
				}
			}
			//Watchman
			if(MonoSingleton<MasterController>.instance.stageId == StageID.Watchman && MonoSingleton<MasterController>.instance.stageLevel == 1 ){
				
				// Level 1 pays a flat 120 whatever the rank and shows text 89 in the rank label;
				// only level 0 pays by rank, and higher levels pay nothing.
				labelResultData[4].text = TextTable.text[89, (int)MonoSingleton<OptionSetting>.instance.language].ToString(); 
				labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 120";
				MonoSingleton<PlayData>.instance.playMoney += 120;
			}else if(MonoSingleton<MasterController>.instance.stageId == StageID.Watchman && MonoSingleton<MasterController>.instance.stageLevel == 0){
				if(scoreKeeper.clearRank == "S"){// S Money = 600     
					labelResultData[4].text = "Rank S";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 600";
					MonoSingleton<PlayData>.instance.playMoney += 600;
				}else if(scoreKeeper.clearRank == "A"){// A Money = 360
					labelResultData[4].text = "Rank A";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 360";
					MonoSingleton<PlayData>.instance.playMoney += 360;
				}else if(scoreKeeper.clearRank == "B"){ // B Money = 240
					labelResultData[4].text = "Rank B";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 240";
					MonoSingleton<PlayData>.instance.playMoney += 240;
				}else if(scoreKeeper.clearRank == "C"){// C Money = 120
					labelResultData[4].text = "Rank C";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 120";
					MonoSingleton<PlayData>.instance.playMoney += 120;
				}
			}

			//Wood Splitting
			if(MonoSingleton<MasterController>.instance.stageId == StageID.WoodSplitting && MonoSingleton<MasterController>.instance.stageLevel == 1 ){
				
				// Mirrors Watchman: a flat 120 at level 1 and the same rank scale at level 0, from
				// 600 for S down to 120 for C.
				labelResultData[4].text = TextTable.text[89, (int)MonoSingleton<OptionSetting>.instance.language].ToString(); 
				labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 120";
				MonoSingleton<PlayData>.instance.playMoney += 120;
			}else if(MonoSingleton<MasterController>.instance.stageId == StageID.WoodSplitting && MonoSingleton<MasterController>.instance.stageLevel == 0){
				if(scoreKeeper.clearRank == "S"){
					labelResultData[4].text = "Rank S";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 600";
					MonoSingleton<PlayData>.instance.playMoney += 600;
				}else if(scoreKeeper.clearRank == "A"){
					labelResultData[4].text = "Rank A";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 360";
					MonoSingleton<PlayData>.instance.playMoney += 360;
				}else if(scoreKeeper.clearRank == "B"){
					labelResultData[4].text = "Rank B";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 240";
					MonoSingleton<PlayData>.instance.playMoney += 240;
				}else if(scoreKeeper.clearRank == "C"){
					labelResultData[4].text = "Rank C";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 120";
					MonoSingleton<PlayData>.instance.playMoney += 120;
				}
			}

			//Tower
			if(MonoSingleton<MasterController>.instance.stageId == StageID.Tower && MonoSingleton<MasterController>.instance.stageLevel == 1 ){
				
				// Tower's flat level-1 payout is 60, while its level-0 S rank pays 1200.
				labelResultData[4].text = TextTable.text[89, (int)MonoSingleton<OptionSetting>.instance.language].ToString();
				labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 60";
				MonoSingleton<PlayData>.instance.playMoney += 60;
			}else if(MonoSingleton<MasterController>.instance.stageId == StageID.Tower && MonoSingleton<MasterController>.instance.stageLevel == 0){
				if(scoreKeeper.clearRank == "S"){// S Money = 1200     
					labelResultData[4].text = "Rank S";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 1200";
					MonoSingleton<PlayData>.instance.playMoney += 1200;
				}else if(scoreKeeper.clearRank == "A"){// A Money = 480
					labelResultData[4].text = "Rank A";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 480";
					MonoSingleton<PlayData>.instance.playMoney += 480;
				}else if(scoreKeeper.clearRank == "B"){ // B Money = 240
					labelResultData[4].text = "Rank B";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 240";
					MonoSingleton<PlayData>.instance.playMoney += 240;
				}else if(scoreKeeper.clearRank == "C"){// C Money = 120
					labelResultData[4].text = "Rank C";
					labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 120";
					MonoSingleton<PlayData>.instance.playMoney += 120;
				}
			}

			// One save after all reward changes stores both money and inventory; it runs only when
			// the goal was reached.
			MonoSingleton<PlayData>.instance.SavePlaydata();
		}else{//NG
			// A failed run always shows rank E with a bonus of 0 and saves nothing.
			labelResultData[4].text = "Rank E";
			labelResultData[5].text = TextTable.text[98, (int)MonoSingleton<OptionSetting>.instance.language].ToString() + " 0";
		}
	
	}
}
