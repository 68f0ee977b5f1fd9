// The menu scenes (stage select, status, store, account, rule book, options, information) and the stage select prefabs.
using AnimationOrTween;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Each public method builds one menu scene's objects with Kit; under Kit.UiRoot the menus hang
	/// below "UI Root/Camera", so the stage select's back button is "UI Root/Camera/Button(Back)",
	/// the path Game's tap command takes.
	/// </summary>
	public static class MenuScenes
	{
		// A button sending functionName to target, with a caption (a TextTable row, or fixed text when textId < 0).
		static GameObject Message (string name, GameObject parent, GameObject target, string functionName, int textId, string text = "")
		{
			// The caption follows textId: 0 or more adds a Localized label for that table row, and
			// a negative id adds a plain label with text, so -1 with "OK" shows OK.
			GameObject button = Kit.Message (name, parent, target, functionName);
			if (textId >= 0)
				Kit.Localized ("Label", button, textId);
			else
				Kit.Label ("Label", button, text);
			return button;
		}

		static GameObject BackToTop (GameObject parent)
		{
			// A BackToTop ButtonController whose caption is the fixed text "Back", not a table
			// row.
			GameObject back = Kit.Button ("Button(Back)", parent, ButtonType.BackToTop);
			Kit.Label ("Label", back, "Back");
			return back;
		}

		// ---------------------------------------------------------------- 1 StageSelect
		public static void StageSelect ()
		{
			GameObject camera;
			Kit.UiRoot (out camera);
			// Filled with one MapCell per stage by StageSelectController.
			Kit.Obj ("Table", Kit.Obj ("Scroll View", camera));
			BackToTop (camera);
			GameObject scene = Kit.Obj ("SceneController");
			scene.AddComponent<SceneController> ().sceneStatus = SceneStatus.SceneStageSelect;
			Kit.Obj ("StageSelectController").AddComponent<StageSelectController> ();
		}

		public static void RegisterPrefabs ()
		{
			// A stage cell: the tween box that holds the level rows.
			EngineHost.RegisterPrefab ("StageSelect/MapCell", root => {
				Kit.Obj ("Tween", root);
			});
			// A stage's title: icon, name and description; a tap folds or unfolds its levels.
			EngineHost.RegisterPrefab ("StageSelect/MapTitle", root => {
				// Direction.Toggle alternates the play direction from tap to tap; EnableThenPlay
				// turns a disabled target on before playing, and DisableAfterForward disables it
				// once a forward play ends.
				UIPlayTween tween = root.AddComponent<UIPlayTween> ();
				tween.playDirection = Direction.Toggle;
				tween.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
				tween.disableWhenFinished = DisableCondition.DisableAfterForward;
				GameObject icon = Kit.Obj ("Image(Icon)", root);
				// The icon is drawn through a MeshFilter and MeshRenderer rather than a UISprite.
				icon.AddComponent<MeshFilter> ();
				icon.AddComponent<MeshRenderer> ();
				Kit.Label ("Label(Name)", root);
				Kit.Label ("Label(Discription)", root);
			});
			// A level row: tapping it starts that stage and level.
			EngineHost.RegisterPrefab ("StageSelect/ChildItem", root => {
				// ButtonStageSelect sits on the row's root, the object a tap on the row sends
				// OnClick to.
				root.AddComponent<ButtonStageSelect> ();
				Kit.Label ("Label(Name)", root);
				Kit.Label ("Label(Discription)", root);
			});
		}

		// ---------------------------------------------------------------- 4 Status
		public static void Status ()
		{
			GameObject camera;
			Kit.UiRoot (out camera);
			Kit.Localized ("Label(Title)", camera, 1);	// ステータス

			// Best times of every stage and level PlayData keeps a time for.
			GameObject records = Kit.Obj ("Records", camera);
			// Level counts differ by stage: TrainingGym gets five labels, and the other three get
			// two each; their headings take rows 47 to 50 in stage order.
			Record (records, StageID.TrainingGym, "TrainingGym", 47, 5);
			Record (records, StageID.Watchman, "Watchman", 48, 2);
			Record (records, StageID.WoodSplitting, "WoodSplitting", 49, 2);
			Record (records, StageID.Tower, "Tower", 50, 2);

			Kit.Label ("Label(Money)", camera).gameObject.AddComponent<MoneyDisplay> ();

			GameObject items = Kit.Obj ("Items", camera);
			// Name rows 7 to 10 are shared with the store's items below, each paired with the same
			// Item.
			Counter (items, Item.Belay, "Belay", 8);
			Counter (items, Item.Rope, "Rope", 10);
			Counter (items, Item.Choco, "Choco", 7);
			Counter (items, Item.Drink, "Drink", 9);
			BackToTop (camera);
		}

		static void Record (GameObject parent, StageID stage, string name, int textId, int levels)
		{
			GameObject group = Kit.Obj ("Record(" + name + ")", parent);
			Kit.Localized ("Label(Stage)", group, textId);
			for (int level = 0; level < levels; level++) {
				// stageLv is zero-based while the name is one-based: for Watchman, Label(Level1)
				// has stageLv 0 and Label(Level2) has stageLv 1.
				RecordTime record = Kit.Label ("Label(Level" + (level + 1) + ")", group).gameObject.AddComponent<RecordTime> ();
				record.stageId = stage;
				record.stageLv = level;
			}
		}

		static void Counter (GameObject parent, Item item, string name, int textId)
		{
			GameObject group = Kit.Obj ("Item(" + name + ")", parent);
			Kit.Localized ("Label(Name)", group, textId);
			// Builds paths such as Items/Item(Belay)/Label(BelayCounter), each label carrying one
			// ItemCounter for its Item.
			Kit.Label ("Label(" + name + "Counter)", group).gameObject.AddComponent<ItemCounter> ().itemType = item;
		}

		// ---------------------------------------------------------------- 5 Store
		public static void Store ()
		{
			GameObject camera;
			Kit.UiRoot (out camera);
			Kit.Localized ("Label(Title)", camera, 3);	// アイテムストア
			GameObject controller = Kit.Obj ("StoreController");
			// StoreController gets its own root object and the SceneStore status.
			controller.AddComponent<StoreController> ().sceneStatus = SceneStatus.SceneStore;

			// Each item takes a name row and a description row four apart, for example Belay 8 and
			// 12.
			StoreItem (camera, Item.Belay, "Belay", 8, 12);
			StoreItem (camera, Item.Rope, "Rope", 10, 14);
			StoreItem (camera, Item.Choco, "Choco", 7, 11);
			StoreItem (camera, Item.Drink, "Drink", 9, 13);

			Kit.Label ("Label(Money)", camera).gameObject.AddComponent<MoneyDisplay> ();
			// Shown when the wallet is short; a tap on it closes it.
			GameObject window = Kit.Message ("MessageWindow", camera, controller, "WindowConfirm");
			Kit.Label ("Label(Message)", window);
			BackToTop (camera);
		}

		static void StoreItem (GameObject parent, Item item, string name, int nameId, int descriptionId)
		{
			// Made with Kit.Obj, not Kit.Button: the buy button carries a ButtonBuy for its Item
			// instead of a ButtonController.
			GameObject button = Kit.Obj ("Button(" + name + ")", parent);
			button.AddComponent<ButtonBuy> ().itemType = item;
			Kit.Localized ("Label(Name)", button, nameId);
			Kit.Localized ("Label(Discription)", button, descriptionId);
			Kit.Label ("Label(Data)", button);
			// Every item's buy caption is the same row 15.
			Kit.Localized ("Label(Buy)", button, 15);	// 購入
		}

		// ---------------------------------------------------------------- 6 AccountSetting
		public static void Account ()
		{
			GameObject camera;
			Kit.UiRoot (out camera);
			GameObject account = Kit.Obj ("AccountSetting");
			account.AddComponent<AccountSetting> ();

			Kit.Localized ("Label(Nickname)", camera, 102);	// ニックネーム
			Kit.Localized ("Label(Note)", camera, 103);
			// The name input: a tap opens the keyboard, the typed name goes to Label(UserName).
			GameObject input = Kit.Message ("Sprite(UserName)", camera, null, "TouchScreenKey");
			// UIInputJp sits beside the message on the same object and is given the child label as
			// its inputLabel.
			UIInputJp jp = input.AddComponent<UIInputJp> ();
			jp.inputLabel = Kit.Label ("Label(UserName)", input);
			Message ("Button(UpdateName)", camera, account, "UpdateUserName", 104);	// 更新
			// The two record buttons have no table row, so textId -1 gives them their fixed
			// captions.
			Message ("Button(RecordTimeUpdate)", camera, account, "RecordTimeUpdate", -1, "ベストタイム再送信");
			Message ("Button(RecordTimeClear)", camera, account, "RecordTimeClear", -1, "クリアデータのリセット");

			// Both ConfirmBox buttons send to AccountSetting: Button(Confirm) calls
			// CloseConfirmBox, and Button(Alternative) calls RecordTimeClearCommit.
			GameObject box = Kit.Obj ("ConfirmBox", camera);
			Kit.Label ("Label(Confirm)", box);
			Message ("Button(Confirm)", box, account, "CloseConfirmBox", 106);	// 閉じる
			Message ("Button(Alternative)", box, account, "RecordTimeClearCommit", -1, "OK");
			BackToTop (camera);
		}

		// ---------------------------------------------------------------- 7 Rulebook
		public static void Rulebook ()
		{
			GameObject camera;
			Kit.UiRoot (out camera);
			Kit.Localized ("Label(Title)", camera, 5);	// ゲームルール
			// Rows 17-24 are the headings, 25-32 their texts.
			GameObject page = Kit.Obj ("Scroll View", camera);
			// Eight rules, Rule1 to Rule8: Rule1 takes rows 17 and 25, and Rule8 takes rows 24 and
			// 32.
			for (int i = 0; i < 8; i++) {
				GameObject rule = Kit.Obj ("Rule" + (i + 1), page);
				Kit.Localized ("Label(Heading)", rule, 17 + i);
				Kit.Localized ("Label(Text)", rule, 25 + i);
			}
			BackToTop (camera);
			Kit.Obj ("RolebookController").AddComponent<RolebookController> ().sceneStatus = SceneStatus.SceneRule;
		}

		// ---------------------------------------------------------------- 8 Option
		public static void Option ()
		{
			GameObject camera;
			Kit.UiRoot (out camera);
			Kit.Localized ("Label(Title)", camera, 6);	// オプション
			GameObject controller = Kit.Obj ("OptionController");
			controller.AddComponent<OptionController> ().sceneStatus = SceneStatus.SceneOption;

			// Language: the flag button opens the country list.
			GameObject language = Kit.Obj ("Language", camera);
			Kit.Localized ("Label(Heading)", language, 33);	// 言語設定
			GameObject open = Kit.Message ("Button(Language)", language, controller, "LanguageSelect");
			Kit.Sprite ("Icon(Language)", open);
			GameObject list = Kit.Obj ("LanguageList", language);
			// Ten countries, each a Button(name) with a ButtonLanguageSelect and the enum name as
			// a fixed caption, for example Button(Japanese) captioned "Japanese".
			foreach (Country country in new[] { Country.Japanese, Country.Spain, Country.Italy, Country.Germany, Country.France,
				Country.England, Country.Usa, Country.Rusia, Country.China, Country.Korea }) {
				GameObject button = Kit.Obj ("Button(" + country + ")", list);
				button.AddComponent<ButtonLanguageSelect> ().country = country;
				Kit.Label ("Label", button, country.ToString ());
			}

			// Each call builds one setting, and the ids step together: headings 34 to 37, On rows
			// 38, 40, 42 and 44, and Off rows one past each.
			Switch (camera, controller, "Motion", "MotionList", 34, 38, 39);
			Switch (camera, controller, "Camera", "CameraDragList", 35, 40, 41);
			Switch (camera, controller, "Bgm", "BgmList", 36, 42, 43);
			Switch (camera, controller, "Se", "SeList", 37, 44, 45);
			BackToTop (camera);
		}

		// A setting: its button (with Icon(name)) opens listName, whose On/Off buttons set it.
		static void Switch (GameObject parent, GameObject controller, string name, string listName, int headingId, int onId, int offId)
		{
			GameObject group = Kit.Obj (name, parent);
			Kit.Localized ("Label(Heading)", group, headingId);
			// The message names come from name: for "Bgm" the buttons send BgmSelect,
			// BgmSelectedOn and BgmSelectedOff to the controller.
			GameObject open = Kit.Message ("Button(" + name + ")", group, controller, name + "Select");
			Kit.Sprite ("Icon(" + name + ")", open);
			GameObject list = Kit.Obj (listName, group);
			Message ("Button(" + name + "On)", list, controller, name + "SelectedOn", onId);
			Message ("Button(" + name + "Off)", list, controller, name + "SelectedOff", offId);
		}

		// ---------------------------------------------------------------- 9 Information
		public static void Information ()
		{
			GameObject camera;
			// Unlike the other menus, this one hangs its two anchors on the root, not the camera,
			// so its paths start "UI Root/Anchor(Top)" and "UI Root/Anchor(ScrollView)".
			GameObject root = Kit.UiRoot (out camera);
			GameObject controller = Kit.Obj ("InformationController");
			controller.AddComponent<InformationContoroller> ().sceneStatus = SceneStatus.SceneInformation;

			// The menu: buttons named by the page number CallToScrollView parses.
			GameObject menu = Kit.Obj ("Anchor(Top)", root);
			Kit.Localized ("Label(Title)", menu, 108);	// 各種情報
			// The button names "0", "1" and "2" are the page numbers, so "tap 0" picks the first
			// active object named "0".
			Message ("0", menu, controller, "CallToScrollView", -1, "Player Information");
			Message ("1", menu, controller, "CallToScrollView", -1, "利用規約");
			Message ("2", menu, controller, "CallToScrollView", -1, "プライバシーポリシー");
			// This back button uses InformationBack rather than BackToTop, as does the page's own
			// back button below.
			Kit.Label ("Label", Kit.Button ("Button(Back)", menu, ButtonType.InformationBack), "Back");

			// A page: the player's account, or a text (terms, privacy policy) sized to fit.
			GameObject page = Kit.Obj ("Anchor(ScrollView)", root);
			Kit.Label ("Label(Title)", page);
			GameObject view = Kit.Obj ("Scroll View", page);
			GameObject player = Kit.Obj ("PlayerInformation", view);
			// Caption labels carry fixed text; the value labels beside them start empty.
			Kit.Label ("Label(GuidCaption)", player, "ID");
			Kit.Label ("Label(Guid)", player);
			Kit.Label ("Label(NameCaption)", player, "Name");
			Kit.Label ("Label(Name)", player);
			Kit.Label ("Label(PasswordCaption)", player, "Password");
			Kit.Label ("Label(Password)", player);
			// Label(Detail) holds the page text and gets a width of 400 and a BoxCollider of its
			// own.
			UILabel detail = Kit.Label ("Label(Detail)", view);
			detail.width = 400;
			detail.gameObject.AddComponent<BoxCollider> ();
			Kit.Label ("Label", Kit.Button ("Button(Back)", page, ButtonType.InformationBack), "Back");
		}
	}
}
