/*
 * Loads a stage as a chain of steps in LoadSequence, where each step starts the next when it
 * finishes. Start runs step 0 only in the main level. Step 0 picks asset names from the stage id
 * and level and starts DownloadAndCache, which instantiates those assets from the downloaded
 * bundle and then calls step 1. Step 1 places the goal and any outdoor prefab through SetupHold,
 * which goes on to step 2. Step 2 loads scene index 3 additively and then starts the GUI
 * countdown. Step 3 only logs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// This is a base address string. Step 0 builds its download address separately and does not
	/// read this field.
	/// </summary>
	public string assetPath = "http://www.climb-assets.example/AssetBundle/ClimbersHigh/";

	private AsyncOperation async;

	public string[] assetBaseFileName;
	public string[] assetPlatformFileName;

	void Awake ()
	{
		// Awake replaces any Inspector value with these three names.
		assetBaseFileName = new string[]{ "TutorialStage", "TrainingStage", "OutdoorStage" };
	}

	// Use this for initialization
	void Start ()
	{
		// The asset cache is cleared before the loading chain begins.
		Caching.CleanCache ();
		if (MasterController.instance.sceneStatus == SceneStatus.MainLevel) {
			LoadSequence (0);
		}
	}

	/// <summary>
	///  LEVEL LOADER SEQUENCE TABLE
	/// 		- 0: Call DownloadAndCache()
	/// 		- 1: Call SetupHold()
	/// 		- 2: Call LoadController()
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void LoadSequence (int id)
	{	
		// Steps run only in order, because each case starts the next one from its own completion
		// point and never from here.
		switch (id) {
		case 0: {
				Debug.Log ("-> Sequence: 0");

				string bundleURL = "http://www.climb-assets.example/AssetBundle/ClimbersHigh/Level.unity3d.android.unity3d";

				List<string> assetName = new List<string> ();
				switch (MasterController.instance.stageId) {
				case StageID.TutorilaStage: {
						assetName.Add ("Indoor");
						// Level files 1 through stageLevel+1 are loaded. For example, stageLevel 2
						// adds Indoor, then stage_Tutorial_Level1, Level2 and Level3.
						for (int i = 0; i <= MasterController.instance.stageLevel; i++) {
							assetName.Add ("stage_Tutorial_Level" + (i + 1));
						}
						StartCoroutine (DownloadAndCache (assetName, bundleURL));
					}
					break;
				case StageID.TrainingGym: {
						assetName.Add ("Indoor");
						// Only levels above stageLevel are loaded, counting down from 5. For
						// example, stageLevel 2 adds stage_Training_Level5, 4 and 3, and a
						// stageLevel of 5 or more adds only Indoor.
						for (int i = 5; i > 0; i--) {
							if (i > MasterController.instance.stageLevel) {
								assetName.Add ("stage_Training_Level" + i);
							}
						}
						StartCoroutine (DownloadAndCache (assetName, bundleURL));
					}
					break;
				// Each outdoor stage loads the shared Landscape asset plus its own stage asset.
				case StageID.Watchman: {
						assetName.Add ("Landscape");
						assetName.Add ("stage_Watchman");	
						StartCoroutine (DownloadAndCache (assetName, bundleURL));
					}	
					break;
				case StageID.WoodSplitting: {
						assetName.Add ("Landscape");
						assetName.Add ("stage_WoodSplitting");	
						StartCoroutine (DownloadAndCache (assetName, bundleURL));
					}
					break;
				case StageID.Tower: {
						assetName.Add ("Landscape");
						assetName.Add ("stage_Tower");	
						StartCoroutine (DownloadAndCache (assetName, bundleURL));
					}	
					break;
				}
				break;
			}
		case 1: {
				Debug.Log ("-> Sequence: 1");
				// Goal
				SetupHold ();
				// ScoreKeeper Point
				GetComponent<ScoreKeeper> ().SetupHoldPoint ();
			}
			break;
		case 2: {
				Debug.Log ("-> Sequence: 2");
				StartCoroutine (LoadController ());
			}
			break;
		case 3: {
				Debug.Log ("-> Sequence: 3");
			}
			break;
		}
	}

	/// <summary>
	/// Downloads the and cache. <see cref="LevelLoader"/>
	/// 	
	/// </summary>
	/// <returns>The and cache</returns>

	public IEnumerator DownloadAndCache (List<string> assetName, string url, int version = 1)
	{
		Debug.Log ("-> Sequence: DownloadAndCache()");
		// The download waits until the Unity cache system is ready.
		while (!Caching.ready)
			yield return null;
		// The cache is keyed by address and version, so a higher version number forces a fresh
		// download.
		using (WWW www = WWW.LoadFromCacheOrDownload(url, version)) {
			yield return www;
			// Throwing ends this coroutine, so step 1 never runs after a failed download.
			if (www.error != null)
				throw new UnityException (string.Empty + www.error);
			AssetBundle bundle = www.assetBundle;	
			foreach (string str in assetName) {
				// Each name must match an asset inside the bundle, and each one is instantiated
				// once, in list order.
				Instantiate (bundle.Load (str));
			}
			// Unload(false) frees the bundle but keeps the objects already instantiated from it.
			bundle.Unload (false);
		} // memory is freed from the web stream (www.Dispose() gets called implicitly)
		LoadSequence (1);
	}

	private void SetupHold ()
	{
		GameObject obj;
		obj = Instantiate (Resources.Load ("Goal", typeof(GameObject)),Vector3.zero,Quaternion.identity) as GameObject;
		// The goal placement comes from the Hold record whose stage id, cast to int, and level
		// both match the current stage.
		Hold data = MasterController.instance.Hold_list.Find (
			delegate (Hold hold) {
			return hold.stageId == (int)MasterController.instance.stageId 
			 	&& hold.levelId == MasterController.instance.stageLevel;
			});
		obj.transform.position = data.position;
		obj.transform.eulerAngles = data.rotation;

		// Specified
		switch (MasterController.instance.stageId) {

		/* TUTORIAL STAGE */ case StageID.TutorilaStage:
			break;

		/* TRANING STAGE */ case StageID.TrainingGym:
			break;

		/* Watchman STAGE */ case StageID.Watchman:
			// Only the three outdoor stages get an extra prefab from Resources. The tutorial and
			// training cases add nothing.
			Instantiate (Resources.Load("OutDoor/Watchman", typeof(GameObject)),Vector3.zero,Quaternion.identity);
			break;

		/* WoodSplitting STAGE */ case StageID.WoodSplitting:
			Instantiate (Resources.Load("OutDoor/WoodSplitting", typeof(GameObject)),Vector3.zero,Quaternion.identity);
			break;

		/* Tower STAGE */ case StageID.Tower:
			Instantiate (Resources.Load("OutDoor/Tower", typeof(GameObject)),Vector3.zero,Quaternion.identity);
			break;

		}
		LoadSequence (2);
	}

	private IEnumerator LoadController ()
	{
		// The scene at build index 3 is loaded additively, so the stage objects created so far
		// remain.
		async = Application.LoadLevelAdditiveAsync (3);
		async.allowSceneActivation = true;
		while (!async.isDone) {

			// The coroutine checks the load once per frame until it completes.
			yield return new WaitForSeconds (0f);
		}
		yield return async;
		if (async.isDone) {
			// The GUI countdown starts only after the additive load has finished.
			GameObject.Find ("Gui").GetComponent<GuiController> ().GameStart ();
			LoadSequence (3);
		}
	}
}
