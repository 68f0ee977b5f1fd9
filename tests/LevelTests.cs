// Climbing level: level start, items in play, pause/map/give up/exit/retry, goal and result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new LevelTests for each test case, so every test gets its own Harness and
		/// its own prefs file. The server inside Harness is static and shared across tests.
		/// </summary>
		readonly Harness h = new Harness ();

		public void Dispose ()
		{
			// Resets the engine host, sends its log back to the console and deletes this test's
			// prefs file, so no saved state carries into the next test.
			h.Dispose ();
		}

		/// <summary>
		/// Each access finds SceneController again by name, so these properties follow whichever
		/// level scene is loaded at that moment, including after Retry reloads it.
		/// </summary>
		static SceneController Scene { get { return GameObject.Find ("SceneController").GetComponent<SceneController> (); } }
		static TimeKeeper Timer { get { return GameObject.Find ("SceneController").GetComponent<TimeKeeper> (); } }
		static ScoreKeeper Score { get { return GameObject.Find ("SceneController").GetComponent<ScoreKeeper> (); } }
		static PlayerController Climber { get { return GameObject.Find ("PlayerController").GetComponent<PlayerController> (); } }
		/// <summary>
		/// Null when the centre-message window is not active, because Harness.Label gives null when
		/// FindObject finds nothing.
		/// </summary>
		static string Center { get { return Harness.Label ("Window(CenterMessage)/Label(CenterMessage)"); } }
		/// <summary>
		/// Rows are looked up for the language currently set in OptionSetting, so expected texts
		/// follow the player's language rather than a fixed one.
		/// </summary>
		static string Text (int row) { return TextTable.text [row, (int)OptionSetting.instance.language]; }

		// Saved items: belay, choco and drink (PlayData's crossed inventory keys).
		static Action Items (int belay, int choco, int drink)
		{
			// Runs inside Harness.Start after the engine is reset and the prefs path is set. Start
			// saves right after, so these counts are on disk before the game first reads them.
			return () => {
				PlayerPrefs.SetInt ("inventoryItem2", belay);
				PlayerPrefs.SetInt ("inventoryItem4", choco);
				PlayerPrefs.SetInt ("inventoryItem3", drink);
			};
		}

		/// <summary>
		/// A game with these prefs, its initial data loaded, then the level started as ButtonStageSelect does;
		/// returns once START has shown and its message closed (or while the countdown shows "3").
		/// </summary>
		void Level (StageID stage, int level, Action prefs = null, bool toStart = true)
		{
			// StartLevel waits 6 s for the initial data, sets stage and level, loads scene 2 and
			// waits 0.2 s, which lands inside the first second of the countdown.
			h.StartLevel (stage, level, prefs);
			Assert.Equal ("3", Center);
			// 3.6 s covers three 1 s countdown steps to START plus the 0.6 s after which START's
			// window closes: 0.2 + 3 = 3.2 s shows START, and 3.8 s has closed it.
			if (toStart)
				h.Run ("wait 3.6");
		}


		[Fact]
		public void ChoosingTrainingLevel1LoadsTheLevelCountsDownAndStartsTheTimer ()
		{
			// The account exists on the server before the game runs, so the guid and pass saved
			// below match a real server account, as an earlier install would leave them.
			string guid = Harness.Account ("Climber", "pw1");
			h.Start (() => {
				PlayerPrefs.SetFloat ("version", 2.25f);
				PlayerPrefs.SetString ("guid", guid);
				PlayerPrefs.SetString ("userPass", "pw1");
			});
			// Waits through the title, taps GameStart, then waits for the stage select to build
			// its rows.
			h.Run ("wait 9", "tap Button(GameStart)", "wait 3");
			// The stage select's row for Training, level 1 (stageLevel 0).
			List<GameObject> rows = EngineHost.AllObjects.Where (o => o.activeInHierarchy && o.name == "ChildItem(Clone)").ToList ();
			// Only active rows are searched, so the index matches the order in which the tap
			// command sees active objects.
			int row = rows.FindIndex (o => o.GetComponent<ButtonStageSelect> ().stage == StageID.TrainingGym && o.GetComponent<ButtonStageSelect> ().stageLevel == 0);
			Assert.True (row >= 0);
			// The tap path's bracket index counts from 1, hence row + 1.
			h.Run ("tap ChildItem(Clone)[" + (row + 1) + "]", "wait 0.2");

			Assert.Equal (2, Application.loadedLevel);
			Assert.Equal ("3", Center);
			// The bundle's objects (indoor wall and the routes above this level), the goal from the hold list.
			foreach (string name in new[] { "Indoor(Clone)", "stage_Training_Level1(Clone)", "stage_Training_Level5(Clone)" })
				Assert.True (Harness.Active (name), name);
			Vector3 goal = GameObject.Find ("Goal(Clone)").transform.position;
			// Compared by distance within 1e-4 rather than exact equality, to allow for float
			// rounding in the position.
			Assert.True (Vector3.Distance (new Vector3 (0, 1.6f, 4.15f), goal) < 1e-4f, goal.ToString ());
			// Each hold got its number.
			List<int> ids = GameObject.FindGameObjectsWithTag ("Hold").Select (o => o.GetComponent<HoldPoint> ().holdPointId).OrderBy (i => i).ToList ();
			// Sorted ids equal to 0..7 means eight holds, each numbered exactly once, with no gap
			// and no duplicate.
			Assert.Equal (Enumerable.Range (0, 8), ids);
			// The GUI scene and the climber came additively.
			Assert.True (Harness.Active ("Panel(MainScreen)/Label(Timer)"));
			Assert.True (Harness.Active ("InterfaceTouch(ArmLeft)"));
			// The bottom buttons stay hidden through the countdown and appear only at START.
			Assert.False (Harness.Active ("UnderButtonGroup"));

			h.Run ("wait 1");
			Assert.Equal ("2", Center);
			h.Run ("wait 1");
			Assert.Equal ("1", Center);
			h.Run ("wait 1");
			Assert.Equal ("START!", Center);
			Assert.True (Harness.Active ("UnderButtonGroup"));
			Assert.True (Harness.Active ("SideButton(Pause)"));
			Assert.False (MasterController.instance.pause);
			// The level stayed paused through the countdown, so the timer starts at the limit.
			Assert.InRange (Timer.timer, 359.8f, 360f);
			h.Run ("wait 0.6");
			Assert.False (Harness.Active ("Window(CenterMessage)"));

			float before = Timer.timer;
			string shown = Harness.Label ("Label(Timer)");
			// Just under six minutes shows as 5:5x, for example 359.4 s as 00:05:59.
			Assert.StartsWith ("00:05:5", shown);
			h.Run ("wait 2");
			// Compared to one decimal place, so frame timing within that precision passes.
			Assert.Equal (before - 2, Timer.timer, 1);
			Assert.NotEqual (shown, Harness.Label ("Label(Timer)"));
		}

		[Fact]
		public void ItemsChangeCountersStaminaAndRestartPointAndNoneLeftAlertsUntilClosed ()
		{
			Level (StageID.TrainingGym, 0, Items (1, 1, 1));
			Assert.Equal ("x1", Harness.Label ("Label(BelayCounter)"));
			Assert.Equal ("x1", Harness.Label ("Label(ChocoCounter)"));
			Assert.Equal ("x1", Harness.Label ("Label(DrinkCounter)"));

			// The left hand dragged a little (its handle is below and left of the hand), then the belay.
			h.Run ("touch 0 began 163 419", "touch 0 moved 190 450", "touch 0 ended 190 450");
			Vector3 hand = GameObject.Find ("InterfaceIK(ArmLeft)").transform.position;
			// The hand must have left its starting point, so the restart point checked below is a
			// new position.
			Assert.NotEqual (new Vector3 (-0.25f, 0.4f, 4.15f), hand);
			h.Run ("tap Button(Belay)");
			Assert.Equal ("x0", Harness.Label ("Label(BelayCounter)"));
			// Index 1 of restartPoint holds the left hand and index 0 the body, both taken at the
			// moment Belay is tapped.
			Assert.Equal (hand, Climber.restartPoint [1]);
			Assert.Equal (GameObject.Find ("InterfaceIK(Body)").transform.position, Climber.restartPoint [0]);
			// The used belay is written to prefs at once, not only at the end of the level.
			Assert.Equal (0, PlayerPrefs.GetInt ("inventoryItem2"));

			h.Run ("wait 10");
			float stamina = Climber.stamina [0];
			// Ten seconds of hanging drains the left arm below 80, which leaves room for the
			// chocolate's gain to show.
			Assert.True (stamina < 80);
			h.Run ("tap Button(Choco)");
			Assert.Equal ("x0", Harness.Label ("Label(ChocoCounter)"));
			// Two frames of climbing follow each tap.
			Assert.InRange (Climber.stamina [0], stamina + 24.5f, stamina + 25);
			h.Run ("tap Button(Drink)");
			Assert.Equal ("x0", Harness.Label ("Label(DrinkCounter)"));
			// Chocolate plus drink adds 25 + 15 = 40, capped at 100. For example, stamina 70 gives
			// min(100, 110) = 100.
			float full = Math.Min (100, stamina + 40);
			Assert.InRange (Climber.stamina [0], full - 0.5f, full);
			// The gauge's fill is stamina over 100, matched to two decimals.
			Assert.Equal (Climber.stamina [0] / 100, Sprite ("Gauge(ArmLeftTop)"), 2);

			// None left: the alert stays until closed, nothing changes.
			Vector3 restart = Climber.restartPoint [1];
			// Waits 3 s after tapping with no belays left, to show the alert does not close by
			// itself.
			h.Run ("tap Button(Belay)", "wait 3");
			Assert.Equal ("アイテムの数が足りない", Harness.Label ("AlertWindow/Label(AlertMessage)"));
			// The restart point is unchanged, so the failed belay did nothing.
			Assert.Equal (restart, Climber.restartPoint [1]);
			h.Run ("tap Button(CloseAlert)");
			Assert.False (Harness.Active ("AlertWindow"));
			stamina = Climber.stamina [0];
			h.Run ("tap Button(Choco)");
			Assert.True (Harness.Active ("AlertWindow"));
			// Compared with <= rather than equality because drain goes on while the alert is open.
			Assert.True (Climber.stamina [0] <= stamina);
			Assert.Equal ("x0", Harness.Label ("Label(ChocoCounter)"));
		}

		static float Sprite (string path)
		{
			return Game.FindObject (path).GetComponent<UISprite> ().fillAmount;
		}

		// ItemUse: chocolate adds 25 and drink 15 to every limb, up to 100; with no stock nothing changes.
		[Theory]
		[InlineData (Item.Choco, 1, 50f, 75f)]
		[InlineData (Item.Choco, 1, 90f, 100f)]
		[InlineData (Item.Drink, 1, 50f, 65f)]
		[InlineData (Item.Drink, 1, 90f, 100f)]
		[InlineData (Item.Choco, 0, 50f, 50f)]
		[InlineData (Item.Drink, 0, 50f, 50f)]
		public void ItemUseRestoresStaminaOnlyWithStock (Item item, int stock, float before, float after)
		{
			// Belay is 0 and chocolate and drink both get the given stock, so whichever item the
			// case uses has that stock.
			Level (StageID.TrainingGym, 0, Items (0, stock, stock));
			MasterController.instance.freeStamina = true;
			for (int i = 0; i < 4; i++)
				Climber.stamina [i] = before;
			// Called directly, with no frame run between setting stamina and checking it. For
			// example, chocolate at 90 gives 115, capped to 100.
			Climber.ItemUse (item);
			for (int i = 0; i < 4; i++)
				Assert.Equal (after, Climber.stamina [i]);
			// The stock is 0 afterwards in every case: a stock of 1 is used up and a stock of 0
			// stays 0.
			Assert.Equal (0, PlayData.instance.inventory [(int)item]);
			Assert.Equal (stock == 0, Harness.Active ("AlertWindow"));
		}

		[Fact]
		public void PauseAndMapStopTheTimerGiveUpShowsRankERetryReloadsExitGoesToStageSelect ()
		{
			Level (StageID.TrainingGym, 0);
			h.Run ("tap SideButton(Pause)");
			Assert.Equal ("Pause", Center);
			Assert.True (Harness.Active ("Window(Pause)/Button(Resume)"));
			Assert.False (Harness.Active ("UnderButtonGroup"));
			// Pause stops time by setting timeScale to 0.
			Assert.Equal (0f, Time.timeScale);
			string shown = Harness.Label ("Label(Timer)");
			h.Run ("wait 2");
			// An unchanged label after 2 s shows the timer stood still while paused.
			Assert.Equal (shown, Harness.Label ("Label(Timer)"));
			h.Run ("tap Button(Resume)", "wait 1");
			Assert.False (Harness.Active ("Window(Pause)"));
			Assert.NotEqual (shown, Harness.Label ("Label(Timer)"));

			h.Run ("tap Button(Map)");
			// The map sprite is chosen by stage and level. This case is Training, level 1.
			Assert.Equal ("Map_Traininglv1", Game.FindObject ("Window(Map)/Sprite(Map)").GetComponent<UISprite> ().spriteName);
			Assert.False (Harness.Active ("Window(Pause)"));
			shown = Harness.Label ("Label(Timer)");
			h.Run ("wait 2");
			// The open map also holds the timer, just as Pause does.
			Assert.Equal (shown, Harness.Label ("Label(Timer)"));
			h.Run ("tap Button(CloseMap)", "wait 1");
			Assert.False (Harness.Active ("Window(Map)"));
			Assert.True (Harness.Active ("UnderButtonGroup"));
			Assert.NotEqual (shown, Harness.Label ("Label(Timer)"));

			// Give-up goes through the pause window. After about 2 s the result window shows and
			// timeScale is back to 1.
			h.Run ("tap SideButton(Pause)", "tap Button(Giveup)", "wait 2.1");
			Assert.Equal (1f, Time.timeScale);
			Assert.Equal (Text (86), Harness.Label ("Window(ResultAdenpt)/Label(Result)"));
			Assert.Equal ("Rank E", Harness.Label ("Label(Rank)"));
			// Giving up pays no bonus.
			Assert.Equal (Text (98) + " 0", Harness.Label ("Label(Bonus)"));

			// Retry reloads scene 2, so the countdown begins again at "3" and the old result
			// window is gone.
			h.Run ("tap Window(ResultAdenpt)/Button(Retry)", "wait 0.2");
			Assert.Equal (2, Application.loadedLevel);
			Assert.Equal ("3", Center);
			Assert.False (Harness.Active ("Window(ResultAdenpt)"));
			// Waits through the new countdown, then leaves the level through the pause window's
			// StageSelect button.
			h.Run ("wait 3.6", "tap SideButton(Pause)", "tap Window(Pause)/Button(StageSelect)", "wait 1");
			Assert.Equal (1, Application.loadedLevel);
			Assert.Equal (1f, Time.timeScale);
			Assert.Equal (SceneStatus.SceneStageSelect, MasterController.instance.sceneStatus);
			// The climber avatar does not remain in the stage select.
			Assert.False (Harness.Active ("PlayerAvatar"));
		}

		[Fact]
		public void BothHandsOnTheGoalClearTheStageAndTheResultPaysAndSavesTheBestTime ()
		{
			Level (StageID.TrainingGym, 0);
			// Signed up for the ranking, as the title's ranking sign-up leaves a player.
			Kayac.Lobi.SDK.LobiCoreAPIBridge.SignupWithBaseName ("Nobody", "None", "Climber", "exid", "iv");
			int money = PlayData.instance.playMoney;
			h.Run ("contact enter GripSensor(ArmLeft) CheckPoint", "contact exit GripSensor(ArmLeft) CheckPoint", "contact enter GripSensor(ArmRight) CheckPoint");
			// Both hands touching the checkpoint in turn add 100 in total.
			Assert.Equal (100, Score.score);

			h.Run ("contact enter GripSensor(ArmLeft) Goal(Clone)");
			// One hand on the goal does not clear the stage; the game is still running.
			Assert.False (MasterController.instance.pause);
			// The pause button is gone: a tap can't unpause the clear.
			h.Run ("contact enter GripSensor(ArmRight) Goal(Clone)", "tap SideButton(Pause)");
			// The timer is taken right after the clear, to compare with the saved time and the
			// time shown in the result.
			float timer = Timer.timer;
			Assert.Equal ("Stage Clear", Center);
			Assert.True (MasterController.instance.pause);
			// Goal bonus 200 at combo 2.
			Assert.Equal (500, Score.score);
			// The saved best is time used, 360 minus the timer, compared to three decimals.
			Assert.Equal (360 - timer, PlayerPrefs.GetFloat ("timeTraining_0"), 3);
			Assert.Equal (360 - timer, PlayData.instance.timeTraining [0], 3);
			Assert.Equal (1, PlayerPrefs.GetInt ("clearTraining_0"));

			h.Run ("wait 2.1");
			// Status 0 in the callback logged by the ranking send.
			Assert.Contains ("SendRankingCallback:\n{\"status_code\":0}", h.Log);
			Assert.Equal (Text (85), Harness.Label ("Window(ResultAdenpt)/Label(Result)"));
			Assert.Equal (Text (88), Harness.Label ("Label(Mode)"));
			Assert.Equal ("Rank S", Harness.Label ("Label(Rank)"));
			Assert.Equal (Text (98) + " 360", Harness.Label ("Label(Bonus)"));
			float used = 360 - timer;
			// Worked example: 2.37 s used shows as "00:00:02 37", seconds floored and the fraction
			// as hundredths. This format holds only while the time used is under a minute.
			Assert.Equal (string.Format ("00:00:{0:00} {1:00}", Math.Floor (used), (used % 1) * 100), Harness.Label ("Label(Time)"));
			Assert.Equal ("[FF0000]Best Record[FFFFFF]", Harness.Label ("Label(Best)"));
			// Rank S on Training level 1 pays 360 into the wallet.
			Assert.Equal (money + 360, PlayData.instance.playMoney);
			// The timer did not move during the 2.1 s wait, so the clear froze it.
			Assert.Equal (timer, Timer.timer);
			// Saved: the prefs file, read again, holds the new wallet.
			PlayerPrefs.FilePath = h.Prefs;
			Assert.Equal (money + 360, PlayerPrefs.GetInt ("wallet"));
		}

		// A later clear is a best record only when its time beats the saved one (PlayData's timeTraining_ key).
		[Theory]
		[InlineData (100f, true)]
		[InlineData (0.001f, false)]
		public void ALaterClearIsBestRecordOnlyWhenFaster (float saved, bool best)
		{
			// An earlier clear is saved, so only a faster time may replace the saved one. The
			// wallet starts at 0.
			Level (StageID.TrainingGym, 0, () => {
				PlayerPrefs.SetInt ("wallet", 0);
				PlayerPrefs.SetInt ("clearTraining_0", 1);
				PlayerPrefs.SetFloat ("timeTraining_0", saved);
			});
			h.Run ("contact enter GripSensor(ArmLeft) Goal(Clone)", "contact enter GripSensor(ArmRight) Goal(Clone)", "wait 2.1");
			// An immediate clear uses far less than 100 s, so it beats 100. Nothing can beat
			// 0.001, so that case shows no best-record text and keeps the saved time.
			Assert.Equal (best ? "[FF0000]Best Record[FFFFFF]" : "", Harness.Label ("Label(Best)"));
			Assert.Equal (best ? 360 - Timer.timer : saved, PlayerPrefs.GetFloat ("timeTraining_0"), 3);
		}

		[Fact]
		public void OutdoorTimeAttackChecksOutAtZeroWithRankE ()
		{
			Level (StageID.Watchman, 0);
			Assert.NotNull (GameObject.Find ("Watchman(Clone)"));
			// Outdoor level 0 counts down from near 360.
			Assert.InRange (Timer.timer, 350, 360);
			// At most 400 one-second waits, more than the 360 s limit, so the loop ends even if
			// "Check out" never appears.
			for (int i = 0; i < 400 && Center != "Check out"; i++)
				h.Run ("wait 1");
			Assert.Equal ("Check out", Center);
			Assert.Equal (0f, Timer.timer);
			h.Run ("wait 2.1");
			Assert.Equal (Text (86), Harness.Label ("Window(ResultAdenpt)/Label(Result)"));
			Assert.Equal ("Rank E", Harness.Label ("Label(Rank)"));
			// A timed-out run shows the full six minutes as its time.
			Assert.Equal ("00:06:00 00", Harness.Label ("Label(Time)"));
		}

		// PlayData.UpdateStageClear: a first clear always stores its time, later ones only a better (lower) time.
		// Training and level 0 outdoors store the time used (360 - timer); outdoor level 1 the timer itself.
		[Theory]
		[InlineData (StageID.TrainingGym, 2, false, 0f, 300f, 60f)]
		[InlineData (StageID.TrainingGym, 2, true, 50f, 300f, 50f)]
		[InlineData (StageID.TrainingGym, 2, true, 70f, 300f, 60f)]
		[InlineData (StageID.Watchman, 0, false, 0f, 280f, 80f)]
		[InlineData (StageID.Watchman, 0, true, 70f, 280f, 70f)]
		[InlineData (StageID.Watchman, 1, false, 0f, 95f, 95f)]
		[InlineData (StageID.Watchman, 1, true, 90f, 95f, 90f)]
		[InlineData (StageID.WoodSplitting, 0, true, 90f, 280f, 80f)]
		[InlineData (StageID.WoodSplitting, 1, false, 0f, 95f, 95f)]
		[InlineData (StageID.WoodSplitting, 1, true, 120f, 95f, 95f)]
		[InlineData (StageID.Tower, 0, false, 0f, 200f, 160f)]
		[InlineData (StageID.Tower, 1, false, 0f, 95f, 95f)]
		[InlineData (StageID.Tower, 1, true, 80f, 95f, 80f)]
		public void UpdateStageClearKeepsTheBestTime (StageID stage, int level, bool cleared, float saved, float timer, float expected)
		{
			// Stage names as they appear in the prefs keys, for example "clearWatchman_1" and
			// "timeWatchman_1".
			string key = new Dictionary<StageID, string> {
				{ StageID.TrainingGym, "Training" }, { StageID.Watchman, "Watchman" },
				{ StageID.WoodSplitting, "Woodsplitting" }, { StageID.Tower, "Tower" }
			} [stage];
			h.Start (() => {
				PlayerPrefs.SetInt ("wallet", 0);
				PlayerPrefs.SetInt ("clear" + key + "_" + level, cleared ? 1 : 0);
				PlayerPrefs.SetFloat ("time" + key + "_" + level, saved);
			});
			// Waits for the initial load, so PlayData has read the prefs set above before it is
			// updated.
			h.Run ("wait 6");
			// UpdateStageClear takes the level from MasterController, not from its arguments.
			MasterController.instance.stageLevel = level;
			// Traces: Training level 2, first clear with timer 300, stores 360 - 300 = 60.
			// Watchman level 1 with 90 saved and timer 95 keeps 90. Woodsplitting level 1 with 120
			// saved and timer 95 stores 95.
			PlayData.instance.UpdateStageClear (stage, timer);
			Assert.Equal (expected, PlayerPrefs.GetFloat ("time" + key + "_" + level), 3);
			// The clear flag ends at 1 in every case, whether or not the time changed.
			Assert.Equal (1, PlayerPrefs.GetInt ("clear" + key + "_" + level));
			float[] times = new Dictionary<StageID, float[]> {
				{ StageID.TrainingGym, PlayData.instance.timeTraining }, { StageID.Watchman, PlayData.instance.timeWatchman },
				{ StageID.WoodSplitting, PlayData.instance.timeWoodsplitting }, { StageID.Tower, PlayData.instance.timeTower }
			} [stage];
			// The in-memory array must agree with prefs, so later reads in the same run see the
			// same best.
			Assert.Equal (expected, times [level], 3);
		}

		[Fact]
		public void UpdateStageClearMarksTutorialLevelsCleared ()
		{
			h.Start ();
			h.Run ("wait 6");
			MasterController.instance.stageLevel = 4;
			// Only level 4's tutorial key is set. Level 3's stays 0, showing the key follows
			// stageLevel.
			PlayData.instance.UpdateStageClear (StageID.TutorilaStage, 0);
			Assert.Equal (1, PlayerPrefs.GetInt ("clearTutorial_4"));
			Assert.Equal (0, PlayerPrefs.GetInt ("clearTutorial_3"));
		}

		// ScoreKeeper.ScoreCalcurate: no miss gives S up to the stage's distinct-hold limit, A above it;
		// one miss B, more C. Holds count once however often they are taken.
		[Theory]
		[InlineData (StageID.TrainingGym, 0, 0, 9, "S")]
		[InlineData (StageID.TrainingGym, 0, 0, 10, "A")]
		[InlineData (StageID.TrainingGym, 2, 0, 16, "S")]
		[InlineData (StageID.TrainingGym, 4, 0, 14, "A")]
		[InlineData (StageID.Watchman, 0, 0, 10, "A")]
		[InlineData (StageID.WoodSplitting, 0, 0, 29, "S")]
		[InlineData (StageID.Tower, 0, 0, 25, "A")]
		[InlineData (StageID.TrainingGym, 0, 1, 3, "B")]
		[InlineData (StageID.TrainingGym, 0, 2, 3, "C")]
		public void ScoreCalcurateRanksByMissesAndHolds (StageID stage, int level, int misses, int holds, string rank)
		{
			h.Start ();
			h.Run ("wait 1");
			MasterController.instance.stageId = stage;
			MasterController.instance.stageLevel = level;
			// A bare ScoreKeeper on a new object, fed holds directly, with no level scene
			// involved.
			ScoreKeeper score = new GameObject ("Score").AddComponent<ScoreKeeper> ();
			score.attempt = misses;
			for (int i = 0; i < holds; i++) {
				score.ApplyHold (i);
				// Each hold is applied twice. listUseHold counts distinct ids and holdCount counts
				// every call, so 9 holds give 9 and 18.
				score.ApplyHold (i);
			}
			Assert.Equal (holds, score.listUseHold.Count);
			Assert.Equal (2 * holds, score.holdCount);
			score.ScoreCalcurate ();
			// For Training level 1 with no misses, 9 distinct holds rank S and 10 rank A, so 9 is
			// that level's limit.
			Assert.Equal (rank, score.clearRank);
		}

		// TimeKeeper: training counts down from the limit, outdoor level 1 counts up from 0, the tutorial keeps 0.
		// A fall costs 10 s (counting up, 10 s more); only in training (bouldering) may that end the game.
		[Theory]
		[InlineData (StageID.TrainingGym, 0, 360f, -1, 20f, true, 10f)]
		[InlineData (StageID.TrainingGym, 0, 360f, -1, 4f, false, 0f)]
		[InlineData (StageID.Watchman, 0, 360f, -1, 4f, true, -6f)]
		[InlineData (StageID.Tower, 1, 0f, 1, 20f, true, 30f)]
		[InlineData (StageID.TutorilaStage, 0, 0f, 0, 4f, true, -6f)]
		public void TimeKeeperCountsByStageAndChargesFalls (StageID stage, int level, float start, int direction, float left, bool goesOn, float after)
		{
			h.Start ();
			h.Run ("wait 1");
			MasterController.instance.stageId = stage;
			MasterController.instance.stageLevel = level;
			MasterController.instance.pause = false;
			TimeKeeper keeper = new GameObject ("Time").AddComponent<TimeKeeper> ();
			keeper.timeLimit = 360;
			// One frame lets the keeper set its starting time from stage and level before the
			// first check.
			EngineHost.Frame ();
			Assert.Equal (start, keeper.timer, 1);
			h.Run ("wait 2");
			// Direction -1 counts down, +1 counts up, 0 holds still. For example, Training goes
			// from 360 to 358 over 2 s.
			Assert.Equal (start + 2 * direction, keeper.timer, 1);
			// Paused, so the timer does not move between setting it and checking Fall's result.
			MasterController.instance.pause = true;
			keeper.timer = left;
			// Traces: Training with 20 left drops to 10 and goes on; with 4 left it reaches 0 and
			// ends. Watchman with 4 left goes to -6 and goes on. Tower level 2, counting up, goes
			// from 20 to 30.
			Assert.Equal (goesOn, keeper.Fall ());
			Assert.Equal (after, keeper.timer, 3);
		}

		// ResultViewController.UpdateResult: the bonus shown is the money added, by stage, level and rank.
		[Fact]
		public void UpdateResultPaysTheBonusItShows ()
		{
			Level (StageID.TrainingGym, 0);
			// Shown as GuiController.GameResult shows it.
			GameObject window = EngineHost.AllObjects.First (o => o.name == "Window(ResultAdenpt)");
			window.SetActive (true);
			ResultViewController result = window.GetComponent<ResultViewController> ();
			// The result is treated as a clear, so the bonus depends on stage, level and rank.
			Score.goalCheck = true;
			var cases = new[] {
				Tuple.Create (StageID.TrainingGym, 0, "S", 360), Tuple.Create (StageID.TrainingGym, 1, "A", 180),
				Tuple.Create (StageID.TrainingGym, 2, "B", 120), Tuple.Create (StageID.TrainingGym, 3, "C", 60),
				Tuple.Create (StageID.Watchman, 0, "S", 600), Tuple.Create (StageID.Watchman, 0, "C", 120),
				Tuple.Create (StageID.WoodSplitting, 0, "S", 600), Tuple.Create (StageID.WoodSplitting, 0, "A", 360),
				Tuple.Create (StageID.WoodSplitting, 0, "B", 240), Tuple.Create (StageID.WoodSplitting, 0, "C", 120),
				Tuple.Create (StageID.Tower, 0, "S", 1200), Tuple.Create (StageID.Tower, 0, "A", 480),
				Tuple.Create (StageID.Watchman, 1, "", 120), Tuple.Create (StageID.WoodSplitting, 1, "", 120),
				Tuple.Create (StageID.Tower, 1, "", 60),
			};
			foreach (var c in cases) {
				MasterController.instance.stageId = c.Item1;
				MasterController.instance.stageLevel = c.Item2;
				Score.clearRank = c.Item3;
				// The wallet keeps growing across cases, so each case compares against the amount
				// just before its own UpdateResult.
				int money = PlayData.instance.playMoney;
				result.UpdateResult ();
				string what = c.Item1 + " " + c.Item2 + " " + c.Item3;
				Assert.True (Harness.Label ("Label(Bonus)") == Text (98) + " " + c.Item4, what + ": " + Harness.Label ("Label(Bonus)"));
				Assert.True (money + c.Item4 == PlayData.instance.playMoney, what);
				// Outdoor level 2 cases pass an empty rank, so their rank label is not checked.
				if (c.Item3 != "")
					Assert.Equal ("Rank " + c.Item3, Harness.Label ("Label(Rank)"));
			}
			// The tutorial pays a drink instead.
			MasterController.instance.stageId = StageID.TutorilaStage;
			MasterController.instance.stageLevel = 2;
			int drinks = PlayData.instance.inventory [(int)Item.Drink];
			result.UpdateResult ();
			Assert.Equal (Text (93), Harness.Label ("Label(Rank)"));
			Assert.Equal (Text (97), Harness.Label ("Label(Bonus)"));
			// The tutorial result adds exactly one drink to the inventory.
			Assert.Equal (drinks + 1, PlayData.instance.inventory [(int)Item.Drink]);
		}
	}
}
