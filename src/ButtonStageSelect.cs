/*
 * Records the chosen stage and level on the MasterController singleton, then loads the scene at
 * build index 2.
 */
using UnityEngine;

public class ButtonStageSelect : MonoBehaviour {

	public StageID stage;
	public int stageLevel;
	

	private void OnClick(){
		MonoSingleton<MasterController>.instance.stageId = stage;
		MonoSingleton<MasterController>.instance.stageLevel = stageLevel;
		Application.LoadLevel (2);
	}
}
