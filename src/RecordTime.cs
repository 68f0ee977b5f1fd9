/*
 * Shows the saved best time for one stage and level, both set in the inspector, as
 * hours:minutes:seconds and hundredths, or as zeros when that level has no recorded clear.
 */
using UnityEngine;

public class RecordTime : MonoBehaviour {
	private UILabel label;
	public StageID stageId;
	public int stageLv;
	public float recordTime;
	
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		// Stays 0 for stages without a case, such as the tutorial.
		recordTime = 0f;
		switch(stageId){
			case StageID.TrainingGym:
				if(MonoSingleton<PlayData>.instance.clearTraining[stageLv] != 0){
					recordTime = MonoSingleton<PlayData>.instance.timeTraining[stageLv];
				}
				break;
			case StageID.Watchman:
				if(MonoSingleton<PlayData>.instance.clearWatchman[stageLv] != 0){
					recordTime = MonoSingleton<PlayData>.instance.timeWatchman[stageLv];
				}
				break;
			case StageID.WoodSplitting:
				if(MonoSingleton<PlayData>.instance.clearWoodsplitting[stageLv] != 0){
					recordTime = MonoSingleton<PlayData>.instance.timeWoodsplitting[stageLv];
				}
				break;
			case StageID.Tower:
				if(MonoSingleton<PlayData>.instance.clearTower[stageLv] != 0){
					recordTime = MonoSingleton<PlayData>.instance.timeTower[stageLv];
				}
				break;
		}
			
		// For 3725.5 seconds this gives 1 hour, 2 minutes, 5 seconds and 50 hundredths, shown as
		// "01:02:05 50"; the last field is rounded by the format rather than floored.
		label.text = string.Format("{0:00}:{1:00}:{2:00} {3:00}" ,
                                        System.Math.Floor(recordTime / 3600),
                                        System.Math.Floor(recordTime / 60 % 60),
                                        System.Math.Floor(recordTime % 60),
                                        ((recordTime % 1) * 100));
	}
}
