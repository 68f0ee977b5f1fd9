// Menu scenes: account, stage select, store, status, options, debug menu, information, rule book.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Kayac.Lobi.SDK;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test gets its own instance and so its own Harness. Most tests call Open to boot a
	/// signed-in Japanese player, tap into one menu scene, drive it with harness commands ("tap",
	/// "type", "wait", "gui") and then check labels, the game's singletons and the prefs file.
	/// </summary>
	public class MenuTests : IDisposable
	{
		readonly Harness h = new Harness ();
		/// <summary>
		/// Open sets this to the account id it creates, so a test can compare it with what a scene
		/// shows.
		/// </summary>
		string guid;

		public void Dispose ()
		{
			h.Dispose ();
		}


		/// <summary>
		/// Rereads data.json beside the test assembly on every call. Clone is needed because the
		/// returned element would otherwise belong to the JsonDocument that is disposed when the
		/// using block ends.
		/// </summary>
		static JsonElement Data (string key)
		{
			using (JsonDocument doc = JsonDocument.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "data.json"))))
				return doc.RootElement.GetProperty (key).Clone ();
		}

		/// <summary>
		/// Starts a 2.25 player "Hana" (password "pw") signed up on the server and for the ranking, in Japanese,
		/// with the money and saved play data given, and taps the title menu's button once the menu is up.
		/// </summary>
		void Open (string titleButton, int money = 3000, Action saved = null)
		{
			// The account is made before the game starts, so the guid and password written into
			// the prefs below match one the server knows, and start-up logs in with them.
			guid = Harness.Account ("Hana", "pw");
			// saved runs after every other key is set, so a test can override any of them, as the
			// stage select test does with language.
			h.Start (() => {
				// Version 2.25 marks a password-account user; TitleTests shows lower versions
				// being sent through agreement and password reset instead.
				PlayerPrefs.SetFloat ("version", 2.25f);
				PlayerPrefs.SetString ("guid", guid);
				PlayerPrefs.SetString ("userPass", "pw");
				PlayerPrefs.SetString ("playerName", "Hana");
				PlayerPrefs.SetString ("userid", "uid-" + guid);
				PlayerPrefs.SetString ("exid", "exid-" + guid);
				PlayerPrefs.SetString ("iv", "iv-" + guid);
				PlayerPrefs.SetInt ("defaultLanguage", 1);
				PlayerPrefs.SetInt ("language", (int)Language.Japanese);
				PlayerPrefs.SetInt ("country", (int)Country.Japanese);
				foreach (string option in new[] { "gyroSencer", "cameraDrag", "switchBgm", "switchSE" })
					PlayerPrefs.SetInt (option, 1);
				// The wallet follows money, which is 3000 unless a test gives another amount; the
				// store tests count down from it.
				PlayerPrefs.SetInt ("wallet", money);
				if (saved != null)
					saved ();
			});
			Reopen (titleButton);
		}

		void Reopen (string titleButton)
		{
			// Nine waits give boot and log-in time to bring up the title menu; the assertion stops
			// the test here if that never happens, before a tap could miss.
			h.Run ("wait 9");
			Assert.True (Harness.Active ("Anchor(TitleMenu)/" + titleButton));
			h.Run ("tap " + titleButton, "wait 1");
		}

		/// <summary>
		/// Looks up the text table row in the column of the current option language, so an
		/// expectation stays right whichever language the test has chosen.
		/// </summary>
		static string Text (int row)
		{
			return TextTable.text [row, (int)OptionSetting.instance.language];
		}

		// An int pref as saved in the prefs file (-1: not saved).
		int SavedInt (string key)
		{
			// Reads the prefs file itself rather than PlayerPrefs, so a match proves the value
			// reached disk and not only memory.
			using (JsonDocument doc = JsonDocument.Parse (File.ReadAllText (h.Prefs))) {
				JsonElement value;
				return doc.RootElement.GetProperty ("ints").TryGetProperty (key, out value) ? value.GetInt32 () : -1;
			}
		}

		// ---------------------------------------------------------------- account

		[Fact]
		public void AccountRenamesResendsBestTimesResetsRecordsAndCloses ()
		{
			// One cleared training level with a 50.5 s best time gives the resend step a record to
			// send.
			Open ("Button(Rename)", saved: () => {
				PlayerPrefs.SetInt ("clearTraining_0", 1);
				PlayerPrefs.SetFloat ("timeTraining_0", 50.5f);
			});
			Assert.Equal ("AccountSetting", Application.loadedLevelName);
			Assert.False (Harness.Active ("ConfirmBox"));

			// A successful rename updates both the saved playerName and MasterController's copy,
			// then waits in a dialog for Confirm.
			h.Run ("tap Sprite(UserName)", "type Climber2", "tap Button(UpdateName)", "wait 1");
			Assert.Equal ("名前を更新しました!", Harness.Label ("Label(Confirm)"));
			Assert.Equal ("Climber2", PlayerPrefs.GetString ("playerName"));
			Assert.Equal ("Climber2", MasterController.instance.playerName);
			h.Run ("tap Button(Confirm)");
			Assert.False (Harness.Active ("ConfirmBox"));

			h.Run ("tap Button(RecordTimeUpdate)", "wait 1");
			Assert.Equal ("再送信完了しました", Harness.Label ("Label(Confirm)"));
			// PresentRanking writes the ranking into the harness log; the entry 50500 is the 50.5
			// s time multiplied by 1000.
			LobiRankingBridge.PresentRanking ();
			Assert.Contains ("  1. Climber2 50500", h.Log);
			h.Run ("tap Button(Confirm)");

			// Clearing asks first: Confirm is hidden and the record stays untouched until
			// Alternative answers yes.
			h.Run ("tap Button(RecordTimeClear)");
			Assert.Equal ("クリアデータをリセットします。\n本当によろしいですか？", Harness.Label ("Label(Confirm)"));
			Assert.False (Harness.Active ("Button(Confirm)"));
			Assert.Equal (1, PlayData.instance.clearTraining [0]);
			// Alternative zeroes the clear flag and the time in PlayData, writes the flag to the
			// prefs file, and then shows the done text with Confirm.
			h.Run ("tap Button(Alternative)");
			Assert.Equal ("クリアデータをリセットしました！", Harness.Label ("Label(Confirm)"));
			Assert.Equal (0, PlayData.instance.clearTraining [0]);
			Assert.Equal (0f, PlayData.instance.timeTraining [0]);
			Assert.Equal (0, SavedInt ("clearTraining_0"));
			h.Run ("tap Button(Confirm)");
			Assert.False (Harness.Active ("ConfirmBox"));

			h.Run ("tap Button(Back)");
			Assert.Equal ("TitleTop", Application.loadedLevelName);
		}

		// RecordTimeUpdate: with nothing to send it completes at once; otherwise after every reply.
		[Theory]
		[InlineData (false)]
		[InlineData (true)]
		public void ResendCompletesAtOnceOrAfterTheReplies (bool cleared)
		{
			// When cleared is true there are two records, training level 4 and tower level 0, so
			// the resend has replies to wait for; otherwise nothing is saved.
			Open ("Button(Rename)", saved: () => {
				if (cleared) {
					PlayerPrefs.SetInt ("clearTraining_4", 1);
					PlayerPrefs.SetFloat ("timeTraining_4", 12.25f);
					PlayerPrefs.SetInt ("clearTower_0", 1);
					PlayerPrefs.SetFloat ("timeTower_0", 99.5f);
				}
			});
			// The log is emptied so that only this resend's lines are counted below.
			h.Log.Clear ();
			// The tap itself, without the frames a player command runs after it.
			Game.FindObject ("Button(RecordTimeUpdate)").SendMessage ("OnClick");
			// With records to send, the box shows the sending text and hides Confirm until the
			// replies arrive; with none, it shows the done text and Confirm within the same call.
			Assert.Equal (cleared ? "データ送信中" : "再送信完了しました", Harness.Label ("Label(Confirm)"));
			Assert.Equal (!cleared, Harness.Active ("Button(Confirm)"));
			// One wait is enough for the replies to come back; both cases then end on the done
			// text with Confirm.
			h.Run ("wait 1");
			Assert.Equal ("再送信完了しました", Harness.Label ("Label(Confirm)"));
			Assert.True (Harness.Active ("Button(Confirm)"));
			var sent = h.Log.Where (line => line.StartsWith ("Reupdate :Success")).ToList ();
			Assert.Equal (cleared ? new[] { "Reupdate :Success4", "Reupdate :Success7" } : new string[0], sent);
			// "Update Complete" appears exactly once either way, so completion is not reported
			// once per reply.
			Assert.Equal (1, h.Log.Count (line => line == "Update Complete"));
		}

		// A ranking send that fails shows the failure and the close button.
		[Fact]
		public void ResendFailureShowsItAndTheCloseButton ()
		{
			Open ("Button(Rename)", saved: () => PlayerPrefs.SetInt ("clearTower_0", 1));
			Game.FindObject ("Button(RecordTimeUpdate)").SendMessage ("OnClick");
			// The SDK's reply for a send that did not get through.
			((AccountSetting)GameObject.FindObjectOfType (typeof(AccountSetting))).SendMessage ("TowerSendCall", "{\"status_code\":100}");
			// The failure text comes with Confirm, so the player can close the box even though the
			// send did not go through.
			Assert.Equal ("通信障害が発生しました\n端末の通信状態が悪いため送信できませんでした。", Harness.Label ("Label(Confirm)"));
			Assert.True (Harness.Active ("Button(Confirm)"));
		}

		// AccountSetting.StatusCode: each error reply's text, and the input back to the accepted name.
		[Theory]
		[InlineData ("", "", "The name is empty.")]
		[InlineData ("Taken", "taken", "同じ名前が存在します\n別の名前にして再度、更新してください。")]
		[InlineData ("Sora", "signed out", "通信障害が発生しました\n端末の通信状態が悪いため更新できませんでした。")]
		public void RenameErrorRepliesShowTheirTextAndKeepTheName (string name, string situation, string message)
		{
			Open ("Button(Rename)");
			if (situation == "taken") {
				// Another player holds the name; then this player signs in again.
				LobiCoreAPIBridge.SignupWithBaseName ("Nobody", "None", "Taken", "other-exid", "other-iv");
				LobiCoreAPIBridge.SignupWithBaseName ("Nobody", "None", "Hana", PlayerPrefs.GetString ("exid"), PlayerPrefs.GetString ("iv"));
			} else if (situation == "signed out") {
				// The ranking service lost the sign-in and no ex_id is kept to sign in again.
				LobiCoreBridge.Reset ();
				PlayerPrefs.DeleteKey ("exid");
			}
			// In the empty case nothing is typed, and Update is tapped with the field as the scene
			// left it.
			if (name != "")
				h.Run ("tap Sprite(UserName)", "type " + name);
			h.Run ("tap Button(UpdateName)", "wait 1");
			Assert.Equal (message, Harness.Label ("Label(Confirm)"));
			// Every reply leaves the field showing, and the prefs holding, the accepted name Hana,
			// with Confirm to close the box.
			Assert.Equal ("Hana", Harness.Label ("Label(UserName)"));
			Assert.Equal ("Hana", PlayerPrefs.GetString ("playerName"));
			Assert.True (Harness.Active ("Button(Confirm)"));
		}

		// ---------------------------------------------------------------- stage select

		[Fact]
		public void StageSelectShowsEveryStageWithIconAndLevelsAndALevelStartsIt ()
		{
			// English is saved over Open's Japanese, so every label below is compared with the
			// English entry (index en) of the data file's per-language arrays.
			Open ("Button(GameStart)", saved: () => PlayerPrefs.SetInt ("language", (int)Language.English));
			h.Run ("wait 2");
			Assert.Equal ("StageSelect", Application.loadedLevelName);
			const int en = (int)Language.English;
			JsonElement[] stages = Data ("stage_index").EnumerateArray ().ToArray ();
			JsonElement[] levels = Data ("stage_level").EnumerateArray ().ToArray ();
			// There is one MapCell clone per stage_index entry, in the same order; the loop relies
			// on this by pairing cells[s] with stages[s].
			List<GameObject> cells = EngineHost.AllObjects.Where (o => o.name == "MapCell(Clone)").ToList ();
			Assert.Equal (stages.Length, cells.Count);
			// row counts level items across all stages, because the harness numbers same-named
			// objects from 1 across the scene: the first stage's first level is
			// ChildItem(Clone)[1].
			int row = 0;
			for (int s = 0; s < stages.Length; s++) {
				Transform title = cells [s].transform.FindChild ("MapTitle(Clone)");
				Assert.Equal (stages [s].GetProperty ("stage_name") [en].GetString (), title.FindChild ("Label(Name)").GetComponent<UILabel> ().text);
				Assert.Equal (stages [s].GetProperty ("stage_discription") [en].GetString (), title.FindChild ("Label(Discription)").GetComponent<UILabel> ().text);
				Assert.NotNull (title.FindChild ("Image(Icon)").GetComponent<MeshRenderer> ().material.mainTexture);
				Transform tween = cells [s].transform.FindChild ("Tween");
				// The title's tween targets its own cell's Tween, and that is what lets a tap on
				// the title fold that stage's levels.
				Assert.Same (tween.gameObject, title.GetComponent<UIPlayTween> ().tweenTarget);
				string stageId = stages [s].GetProperty ("stage_id").GetString ();
				// A stage's levels are the stage_level entries with its stage_id, in file order,
				// and they must match the Tween's children one for one.
				JsonElement[] own = levels.Where (l => l.GetProperty ("stage_id").GetString () == stageId).ToArray ();
				Assert.Equal (own.Length, tween.childCount);
				for (int i = 0; i < own.Length; i++, row++) {
					Transform item = tween.GetChild (i);
					ButtonStageSelect button = item.GetComponent<ButtonStageSelect> ();
					// Each button carries the stage as the enum value equal to the numeric
					// stage_id, and the level as the numeric level_id.
					Assert.Equal (int.Parse (stageId), (int)button.stage);
					Assert.Equal (int.Parse (own [i].GetProperty ("level_id").GetString ()), button.stageLevel);
					Assert.Equal (own [i].GetProperty ("title") [en].GetString (), Harness.Label ("ChildItem(Clone)/Label(Name)[" + (row + 1) + "]"));
				}
			}
			// Folding a stage hides its levels, a second tap shows them again.
			h.Run ("tap MapTitle(Clone)[3]");
			Assert.False (cells [2].transform.FindChild ("Tween").gameObject.activeSelf);
			h.Run ("tap MapTitle(Clone)[3]");
			Assert.True (cells [2].transform.FindChild ("Tween").gameObject.activeSelf);

			// Watchman (stage 3), its second level: row 6 + 5 + 2.
			h.Run ("tap ChildItem(Clone)[13]");
			Assert.Equal (2, Application.loadedLevel);
			Assert.Equal (StageID.Watchman, MasterController.instance.stageId);
			Assert.Equal (1, MasterController.instance.stageLevel);
		}

		// ---------------------------------------------------------------- store

		[Fact]
		public void StoreShowsPricesAndCountsBuysKeepsItAndRefusesBeyondTheWallet ()
		{
			// The player starts with 3000 and one belay already owned, which the label shows as
			// x1.
			Open ("Button(Shop)", 3000, () => PlayerPrefs.SetInt ("inventoryItem2", 1));
			Assert.Equal ("0.1 kg\nx1\n2260", Harness.Label ("Button(Belay)/Label(Data)"));
			Assert.Equal ("2.5 kg\nx0\n730", Harness.Label ("Button(Rope)/Label(Data)"));
			Assert.Equal ("0.1 kg\nx0\n240", Harness.Label ("Button(Choco)/Label(Data)"));
			Assert.Equal ("0.3 kg\nx0\n130", Harness.Label ("Button(Drink)/Label(Data)"));
			Assert.Equal ("3000", Harness.Label ("Label(Money)"));
			Assert.Equal (Text (8), Harness.Label ("Button(Belay)/Label(Name)"));

			// Belay costs 2260, so 3000 − 2260 leaves 740; the count rises to 2, and the new
			// wallet is already in the prefs file.
			h.Run ("tap Button(Belay)");
			Assert.Equal ("740", Harness.Label ("Label(Money)"));
			Assert.Equal ("0.1 kg\nx2\n2260", Harness.Label ("Button(Belay)/Label(Data)"));
			Assert.Equal (740, SavedInt ("wallet"));

			// A restart reads the saved wallet and count back, showing that the purchase was kept.
			h.Restart ();
			Reopen ("Button(Shop)");
			Assert.Equal ("740", Harness.Label ("Label(Money)"));
			Assert.Equal ("0.1 kg\nx2\n2260", Harness.Label ("Button(Belay)/Label(Data)"));

			// Rope at 730 leaves 740 − 730 = 10; Choco at 240 then costs more than the wallet, so
			// it is refused with text 16.
			h.Run ("tap Button(Rope)", "tap Button(Choco)");
			Assert.Equal ("10", Harness.Label ("Label(Money)"));
			Assert.Equal (Text (16), Harness.Label ("MessageWindow/Label(Message)"));
			// The message holds the store until it is confirmed.
			h.Run ("tap Button(Drink)");
			Assert.True (Harness.Active ("MessageWindow"));
			h.Run ("tap MessageWindow");
			Assert.False (Harness.Active ("MessageWindow"));
			// Confirming the message also clears the store's freeze flag.
			Assert.False (GameObject.Find ("StoreController").GetComponent<StoreController> ().freeze);
			Assert.Equal (new[] { 2, 1, 0, 0 }, PlayData.instance.inventory);
		}

		// OnClickBuy: a price equal to the wallet buys and leaves 0; one short shows text 16.
		[Theory]
		[InlineData (130, true)]
		[InlineData (129, false)]
		public void BuyAtTheExactPriceOrOneShort (int money, bool bought)
		{
			// 130 is the drink's price, so the first case pays exactly the wallet and the second
			// is one short.
			Open ("Button(Shop)", money);
			h.Run ("tap Button(Drink)");
			// A refused buy leaves both the wallet and the count unchanged and opens the message
			// window.
			Assert.Equal (bought ? 0 : money, PlayData.instance.playMoney);
			Assert.Equal (bought ? 1 : 0, PlayData.instance.inventory [(int)Item.Drink]);
			Assert.Equal (!bought, Harness.Active ("MessageWindow"));
			if (!bought)
				Assert.Equal (TextTable.text [16, 0], Harness.Label ("Label(Message)"));
		}

		// ---------------------------------------------------------------- status

		[Fact]
		public void StatusShowsSavedBestTimesMoneyAndItemCounts ()
		{
			Open ("Button(Status)", 1234, () => {
				PlayerPrefs.SetInt ("clearTraining_0", 1);
				PlayerPrefs.SetFloat ("timeTraining_0", 125.5f);
				PlayerPrefs.SetInt ("clearWoodsplitting_1", 1);
				PlayerPrefs.SetFloat ("timeWoodsplitting_1", 61.25f);
				PlayerPrefs.SetInt ("inventoryItem1", 3);	// rope
				PlayerPrefs.SetInt ("inventoryItem4", 7);	// choco
			});
			// Times show as hours:minutes:seconds and then hundredths: 125.5 s is 2 min 5 s with
			// 50, and 61.25 s is 1 min 1 s with 25.
			Assert.Equal ("00:02:05 50", Harness.Label ("Record(TrainingGym)/Label(Level1)"));
			Assert.Equal ("00:01:01 25", Harness.Label ("Record(WoodSplitting)/Label(Level2)"));
			// A level with no saved record shows all zeros.
			Assert.Equal ("00:00:00 00", Harness.Label ("Record(Tower)/Label(Level1)"));
			Assert.Equal ("1234", Harness.Label ("Label(Money)"));
			Assert.Equal ("x0", Harness.Label ("Label(BelayCounter)"));
			Assert.Equal ("x3", Harness.Label ("Label(RopeCounter)"));
			Assert.Equal ("x7", Harness.Label ("Label(ChocoCounter)"));
			Assert.Equal ("x0", Harness.Label ("Label(DrinkCounter)"));
			Assert.Equal (Text (48), Harness.Label ("Record(Watchman)/Label(Stage)"));
			// Every stage level that PlayData keeps a time for has its label.
			Assert.Equal (11, EngineHost.AllObjects.Count (o => o.GetComponent<RecordTime> () != null));
		}

		// RecordTime: a stored time shows only once that level is cleared.
		[Theory]
		[InlineData (1, "00:01:39 75")]
		[InlineData (0, "00:00:00 00")]
		public void RecordTimeShowsTheTimeOnlyWhenCleared (int clear, string shown)
		{
			Open ("Button(Status)", saved: () => {
				PlayerPrefs.SetInt ("clearWatchman_0", clear);
				PlayerPrefs.SetFloat ("timeWatchman_0", 99.75f);
			});
			// 99.75 s shows as 00:01:39 75 only when the clear flag is 1; with 0, the stored time
			// is ignored.
			Assert.Equal (shown, Harness.Label ("Record(Watchman)/Label(Level1)"));
		}

		// ---------------------------------------------------------------- options, debug menu

		void SelectLanguage (string country, int times = 1)
		{
			// Each round opens the language list and taps the country's button; times repeats this
			// for the hidden tap counter.
			for (int i = 0; i < times; i++)
				h.Run ("tap Button(Language)", "tap Button(" + country + ")");
		}

		/// <summary>
		/// Game.Show returns lines for the GUI drawn; a Data Reset button among them marks the
		/// debug menu as shown.
		/// </summary>
		static bool DebugMenuShown ()
		{
			return Game.Show ().Contains ("gui button: Data Reset");
		}

		[Fact]
		public void OptionsSwitchLanguageAndSettingsAndSaveThem ()
		{
			Open ("Button(Option)");
			Assert.Equal ("言語設定", Harness.Label ("Language/Label(Heading)"));
			// Japanese shows the Japan flag; picking Germany closes the list and relabels the
			// scene at once.
			Assert.Equal ("Flag_jp", GameObject.Find ("Icon(Language)").GetComponent<UISprite> ().spriteName);
			h.Run ("tap Button(Language)");
			Assert.True (Harness.Active ("LanguageList"));
			h.Run ("tap Button(Germany)");
			Assert.False (Harness.Active ("LanguageList"));
			Assert.Equal (Language.Germany, OptionSetting.instance.language);
			Assert.Equal ("Spracheinstellungen", Harness.Label ("Language/Label(Heading)"));
			Assert.Equal ("Hintergrundmusik", Harness.Label ("Bgm/Label(Heading)"));
			Assert.Equal ("Flag_de", GameObject.Find ("Icon(Language)").GetComponent<UISprite> ().spriteName);
			// The Usa button sets the country and switches the labels to English.
			SelectLanguage ("Usa");
			Assert.Equal (Country.Usa, OptionSetting.instance.country);
			Assert.Equal ("Language settings", Harness.Label ("Language/Label(Heading)"));

			// Each setting button opens an On/Off pair; after Off, its icon's sprite name ends in
			// Off.
			foreach (string setting in new[] { "Motion", "Camera", "Bgm", "Se" }) {
				h.Run ("tap Button(" + setting + ")", "tap Button(" + setting + "Off)");
				Assert.EndsWith ("Off", GameObject.Find ("Icon(" + setting + ")").GetComponent<UISprite> ().spriteName);
			}
			Assert.False (OptionSetting.instance.gyroSencer || OptionSetting.instance.cameraDrag || OptionSetting.instance.switchBgm || OptionSetting.instance.switchSE);
			h.Run ("tap Button(Se)", "tap Button(SeOn)");
			Assert.Equal ("Icon_SeOn", GameObject.Find ("Icon(Se)").GetComponent<UISprite> ().spriteName);

			// After Back, the title is in English and the prefs file holds the language, country
			// and switch values chosen here.
			h.Run ("tap Button(Back)", "wait 1");
			Assert.Equal ("TitleTop", Application.loadedLevelName);
			Assert.Equal ("GameStart", Harness.Label ("Button(GameStart)/Label"));
			Assert.Equal ((int)Language.English, SavedInt ("language"));
			Assert.Equal ((int)Country.Usa, SavedInt ("country"));
			Assert.Equal (0, SavedInt ("gyroSencer"));
			Assert.Equal (1, SavedInt ("switchSE"));
		}

		// LanguageSelected's hidden counter: seven Japanese taps start the debug menu, then seven Spain taps stop it;
		// taps of the other one meanwhile don't count.
		[Fact]
		public void SevenJapaneseTapsStartTheDebugMenuAndSevenSpainTapsStopIt ()
		{
			Open ("Button(Option)");
			// Spain taps made before any Japanese ones, plus six Japanese taps, leave debug off;
			// only the seventh Japanese tap turns it on.
			SelectLanguage ("Spain", 3);
			SelectLanguage ("Japanese", 6);
			Assert.False (MasterController.instance.debug);
			Assert.False (DebugMenuShown ());
			SelectLanguage ("Japanese");
			Assert.True (MasterController.instance.debug);
			Assert.True (DebugMenuShown ());
			// While debug is on, seven more Japanese taps and six Spain taps change nothing; the
			// seventh Spain tap turns it off and removes the Debugger object.
			SelectLanguage ("Japanese", 7);
			SelectLanguage ("Spain", 6);
			Assert.True (DebugMenuShown ());
			SelectLanguage ("Spain");
			Assert.False (MasterController.instance.debug);
			Assert.False (DebugMenuShown ());
			Assert.Null (GameObject.Find ("Debugger"));
		}

		[Fact]
		public void DebugMenuButtonsAct ()
		{
			// A tower record with a 30 s time gives Rank Update something to send and Reset Score
			// something to clear.
			Open ("Button(Option)", saved: () => {
				PlayerPrefs.SetInt ("clearTower_0", 1);
				PlayerPrefs.SetFloat ("timeTower_0", 30f);
			});
			SelectLanguage ("Japanese", 7);
			List<string> shown = Game.Show ();
			foreach (string caption in new[] { "Collider", "Stamina", "Fall", "Device", "Data Reset", "Data Save", "Rank Update", "Reset Score" })
				Assert.Contains ("gui button: " + caption, shown);
			Assert.Contains ("gui label: Device:android", shown);

			// Stamina and Fall set their free flags, and Device switches the device from android
			// to iPhone.
			h.Run ("gui Stamina", "gui Fall", "gui Device");
			Assert.True (MasterController.instance.freeStamina);
			Assert.True (MasterController.instance.fallFree);
			Assert.Equal (DeviceInfo.iPhone, MasterController.instance.device);

			// Data Save writes the current options, so motion switched off here reaches the prefs
			// file as gyroSencer 0.
			h.Run ("tap Button(Motion)", "tap Button(MotionOff)", "gui Data Save");
			Assert.Equal (0, SavedInt ("gyroSencer"));

			h.Log.Clear ();
			// After a short wait, the log holds SendRankingCallback followed by the reply line,
			// whose status_code is 0.
			h.Run ("gui Rank Update", "wait 0.2");
			int reply = h.Log.IndexOf ("SendRankingCallback");
			Assert.True (reply >= 0);
			Assert.Contains ("\"status_code\":0", h.Log [reply + 1]);

			// Reset Score clears the tower flag both in memory and in the prefs file.
			h.Run ("gui Reset Score");
			Assert.Equal (0, PlayData.instance.clearTower [0]);
			Assert.Equal (0, SavedInt ("clearTower_0"));

			// The collider view marks the climber's touch handles in a level (Training Gym, level 1).
			h.Run ("tap Button(Back)", "wait 1", "tap Button(GameStart)", "wait 2", "tap ChildItem(Clone)[7]", "wait 3");
			Assert.Equal (2, Application.loadedLevel);
			GameObject handle = GameObject.Find ("InterfaceTouch(body)");
			Assert.NotNull (handle);
			int before = handle.transform.childCount;
			// Collider adds one TouchCollider-tagged child as the body handle's last child, and a
			// second press removes it again.
			h.Run ("gui Collider");
			Assert.Equal (before + 1, handle.transform.childCount);
			Assert.Equal ("TouchCollider", handle.transform.GetChild (before).gameObject.tag);
			h.Run ("gui Collider");
			Assert.Equal (before, handle.transform.childCount);

			// Data Reset deletes the saved keys, from the account ids to the best times.
			h.Run ("gui Data Reset");
			foreach (string key in new[] { "version", "userid", "exid", "wallet", "language", "timeTower_0" })
				Assert.False (PlayerPrefs.HasKey (key));
		}

		// ---------------------------------------------------------------- information, rule book

		[Fact]
		public void InformationShowsPlayerTermsPrivacyAndBackReturns ()
		{
			Open ("Button(Information)");
			Assert.Equal ("Information", Application.loadedLevelName);
			Assert.Equal ("各種情報", Harness.Label ("Anchor(Top)/Label(Title)"));
			// The page buttons are named 0, 1 and 2; page 0 shows the player's guid, name and
			// password.
			h.Run ("tap 0");
			Assert.Equal (guid, Harness.Label ("PlayerInformation/Label(Guid)"));
			Assert.Equal ("Hana", Harness.Label ("PlayerInformation/Label(Name)"));
			Assert.Equal ("pw", Harness.Label ("PlayerInformation/Label(Password)"));
			// Back returns to the top list between pages, and Back from the top list returns to
			// the title.
			h.Run ("tap Button(Back)", "tap 1");
			Assert.Equal (Data ("termsAgreement").GetString (), Harness.Label ("Scroll View/Label(Detail)"));
			h.Run ("tap Button(Back)", "tap 2");
			Assert.Equal (Data ("privacyPolicy").GetString (), Harness.Label ("Scroll View/Label(Detail)"));
			h.Run ("tap Button(Back)");
			Assert.True (Harness.Active ("Anchor(Top)"));
			h.Run ("tap Button(Back)");
			Assert.Equal ("TitleTop", Application.loadedLevelName);
		}

		// CallToScrollView: the page a button's name picks, what it hides, and the text page's size.
		[Theory]
		[InlineData ("0", "Player Information", null)]
		[InlineData ("1", "利用規約", "termsAgreement")]
		[InlineData ("2", "プライバシーポリシー", "privacyPolicy")]
		public void InformationPages (string button, string title, string textKey)
		{
			Open ("Button(Information)");
			h.Run ("tap " + button);
			Assert.False (Harness.Active ("Anchor(Top)"));
			Assert.Equal (title, Harness.Label ("Anchor(ScrollView)/Label(Title)"));
			// Page 0 shows PlayerInformation, and the other pages show the Label(Detail) text
			// instead.
			Assert.Equal (textKey == null, Harness.Active ("PlayerInformation"));
			Assert.Equal (textKey != null, Harness.Active ("Label(Detail)"));
			if (textKey != null) {
				// 400 wide at font size 20: 20 characters a line, and a new line at each newline.
				string text = Data (textKey).GetString ();
				// Trace: a 45-character text with no newline breaks at the 20th and 40th
				// characters, giving 3 lines and a height of 60; a newline breaks the line without
				// counting toward width.
				int lines = 1, width = 0;
				foreach (char c in text) {
					if (c == '\n' || ++width >= 20) {
						lines++;
						width = 0;
					}
				}
				UILabel detail = GameObject.Find ("Label(Detail)").GetComponent<UILabel> ();
				Assert.Equal (20 * lines, detail.height);
				// The box collider is sized like the label: 400 wide and 1 deep.
				Assert.Equal (new Vector3 (400, 20 * lines, 1), detail.GetComponent<BoxCollider> ().size);
			}
			h.Run ("tap Button(Back)");
			Assert.True (Harness.Active ("Anchor(Top)"));
			Assert.False (Harness.Active ("Anchor(ScrollView)"));
		}

		[Fact]
		public void RuleBookShowsTheRulesAndBackReturnsToTitle ()
		{
			Open ("Button(Help)");
			Assert.Equal ("Rulebook", Application.loadedLevelName);
			// Entering the rule book sets sceneStatus to SceneRule, and its texts come from column
			// 0 of the text table.
			Assert.Equal (SceneStatus.SceneRule, MasterController.instance.sceneStatus);
			Assert.Equal (TextTable.text [17, 0], Harness.Label ("Rule1/Label(Heading)"));
			Assert.Equal (TextTable.text [32, 0], Harness.Label ("Rule8/Label(Text)"));
			h.Run ("tap Button(Back)", "wait 1");
			Assert.Equal ("TitleTop", Application.loadedLevelName);
			Assert.True (Harness.Active ("Anchor(TitleMenu)/Button(Help)"));
		}
	}
}
