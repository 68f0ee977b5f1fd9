/*
 * Runs one play scene's life cycle on the MasterController singleton. Awake records the scene
 * status and, for the main level, pauses play and attaches a LevelLoader. GameStart unpauses play,
 * readies the player's IK and sets all four grips to held. It also caches the GuiController that
 * GameGoal and GamePause use, so those two need GameStart to have run first. The remaining methods
 * pause for the goal or checkout, toggle pause, or leave by loading another scene.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
	public SceneStatus sceneStatus;
	public bool loadLevel;

	private GuiController guiController;


	/// <summary>
	/// LevelLoader is added only for the main level, after sceneStatus is recorded; the level stays paused
	/// until GameStart.
	/// </summary>
	void Awake()
	{
		if( MonoSingleton<MasterController>.instance == null ){        
			Application.LoadLevel( 0 );
			return;
		}

		MonoSingleton<MasterController>.instance.sceneStatus = sceneStatus;
		if(MonoSingleton<MasterController>.instance.sceneStatus == SceneStatus.MainLevel)
		{
			MonoSingleton<MasterController>.instance.pause = true;
			gameObject.AddComponent<LevelLoader>();
		}
	}



	public void GameStart()
	{
		if(MonoSingleton<MasterController>.instance.debug) print("GameStart");
		
		IK ik = GameObject.Find("PlayerAvatar").GetComponent<IK>();
		ik.ActivateIK();
		ik.SetStartPosition();

		// Free stamina is switched on for the tutorial stage and off for every other stage.
		MonoSingleton<MasterController>.instance.freeStamina = MonoSingleton<MasterController>.instance.stageId == StageID.TutorilaStage;

		guiController = GameObject.Find("Gui").GetComponent<GuiController>();
		MonoSingleton<MasterController>.instance.pause = false;
		loadLevel = true;

		PlayerController player = GameObject.Find("PlayerController").GetComponent<PlayerController>();
		player.grip[0] = true;
		player.grip[1] = true;
		player.grip[2] = true;
		player.grip[3] = true;
		player.gripState[0] = PartsHoldState.Hold;
		player.gripState[1] = PartsHoldState.Hold;
		player.gripState[2] = PartsHoldState.Hold;
		player.gripState[3] = PartsHoldState.Hold;

		player.UpdateStatus();
	}



	public void GameGoal()
	{
		print("GameGoal");
		MonoSingleton<MasterController>.instance.pause = true;
		guiController.GameGoal();
		GetComponent<ScoreKeeper>().ApplyGoal();
		MonoSingleton<PlayData>.instance.UpdateStageClear(MonoSingleton<MasterController>.instance.stageId, GetComponent<TimeKeeper>().timer);
	}



	public void GamePause()
	{
		// The pause flag and Time.timeScale change together: paused means timeScale 0, unpaused
		// means 1.
		MonoSingleton<MasterController>.instance.pause = !MonoSingleton<MasterController>.instance.pause;
		Time.timeScale = (MonoSingleton<MasterController>.instance.pause)? 0 : 1;
		guiController.Pause();
	}



	public void GameCheckout()
	{
		MonoSingleton<MasterController>.instance.pause = true;
		GameObject.Find("Gui").GetComponent<GuiController>().GameCheckout();
	}



	public void GameExit()
	{
		// Time.timeScale is reset first because GamePause may have left it at 0, and that value
		// carries over across scene loads.
		Time.timeScale = 1f;
		MonoSingleton<MasterController>.instance.sceneStatus = SceneStatus.SceneStageSelect;
		Application.LoadLevel(1);
	}



	public void GameRetry()
	{
		// Time.timeScale is reset here for the same reason as in GameExit.
		Time.timeScale = 1f;
		Application.LoadLevel(2);
	}



	public void GameRestart()
	{
	}
	


	public void Fall()
	{
	}
}
