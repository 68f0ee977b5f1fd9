using UnityEngine;

/// <summary>
/// Stage timer. Time-attack and bouldering stages count down from timeLimit and end the game at
/// zero; other stages count up from zero.
/// </summary>
public class TimeKeeper : MonoBehaviour {
	public float timeLimit;//制限時間
	public float timer;//経過時間
	// Use this for initialization
	void Start () {
		Reset ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!MasterController.instance.pause) {
			// Only level 0 of these three stages is a time attack; higher levels count elapsed
			// time upward with no end.
			if(MasterController.instance.stageId==StageID.Watchman||MasterController.instance.stageId==StageID.WoodSplitting||MasterController.instance.stageId==StageID.Tower){
				if(MasterController.instance.stageLevel==0){//TimeAttack
					timer-=Time.deltaTime;
					// Clamped to zero so the result shown never goes negative; GameCheckout is
					// called on this frame and again on any later unpaused frame that reaches
					// here.
					if(timer<=0){
						timer=0;
						GetComponent<SceneController>().GameCheckout();
					}
				}else{
					timer+=Time.deltaTime;
				}
			}else if(MasterController.instance.stageId==StageID.TutorilaStage){
				
			}else{//bouldaring
				
				timer-=Time.deltaTime;
				if(timer<=0){
					timer=0;
					GetComponent<SceneController>().GameCheckout();
				}
				
			}
			
			
		}
	}
	/// <summary>
	/// Stages not listed keep whatever timer value was set in the inspector.
	/// </summary>
	private void Reset(){
		if (MasterController.instance.debug) {
			print("reset :"+MasterController.instance.stageId+" / "+MasterController.instance.stageLevel);
		}
		switch(MasterController.instance.stageId){
		case StageID.TutorilaStage:
			timer=0;
			break;
		case StageID.TrainingGym:
			timer=timeLimit;
			break;
		case StageID.Watchman:
			timer=(MasterController.instance.stageLevel==0)?timeLimit:0;
			break;
		case StageID.WoodSplitting:
			timer=(MasterController.instance.stageLevel==0)?timeLimit:0;
			break;
		case StageID.Tower:
			timer=(MasterController.instance.stageLevel==0)?timeLimit:0;
			break;
		}
	}
	/// <summary>
	/// Returns false only when a bouldering penalty uses up the rest of the time. In time-attack
	/// and tutorial stages the timer may go below zero here, e.g. 4s left minus 10 gives -6, until
	/// Update clamps it. Where the timer counts elapsed time up, the penalty adds 10s.
	/// </summary>
	public bool Fall(){//落下ペナルティ -10sec
		if(MasterController.instance.stageId==StageID.Watchman||MasterController.instance.stageId==StageID.WoodSplitting||MasterController.instance.stageId==StageID.Tower){
			if(MasterController.instance.stageLevel==0){//TimeAttack
				print ("TimeKeeper: timeAttack Fall Penalty");
				timer -= 10;
				return true;
			}
			//経過時間を数えるステージは+10sec
			timer += 10;
			return true;
		}
		if(MasterController.instance.stageId==StageID.TutorilaStage){
			print ("TimeKeeper: TutorilaStage Fall Penalty");
			timer -= 10;
			return true;
		}
		print ("TimeKeeper: bouldaring Fall Penalty");
		timer -= 10;
		if (timer <= 0) {
			timer = 0;
			return false;
		}

		return true;
	}

}
