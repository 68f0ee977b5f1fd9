// Scene 0 "TitleTop": the persistent singletons, the title's SceneController and the NGUI screens it switches.
using UnityEngine;

namespace Player
{
	public static class TitleScene
	{
		public static void Build ()
		{
			// The singletons (kept across loads once initialised; a copy made by reloading this scene stays idle,
			// but its MasterController.Start runs the title's start-up again).
			// First: MasterController.Start reads the saved play data (ids too) before LobiController.Start registers.
			Kit.Obj ("MasterController").AddComponent<MasterController> ();
			GameObject playData = Kit.Obj ("PlayData");
			playData.AddComponent<PlayData> ();
			playData.AddComponent<Inventory> ();
			Kit.Obj ("OptionSetting").AddComponent<OptionSetting> ();
			GameObject localizer = Kit.Obj ("Localizer");
			localizer.AddComponent<Localizer> ();
			localizer.AddComponent<TextTable> ();

			// LobiController before TitleTopController: its Start finds anchors that TitleTopController.Start hides.
			GameObject controller = Kit.Obj ("SceneController");
			controller.AddComponent<LobiController> ();
			controller.AddComponent<TitleTopController> ();

			GameObject camera;
			GameObject root = Kit.UiRoot (out camera);
			// First under UI Root: LobiController takes the first active "Label(UserName)" for the player's name.
			TitleMenu (root, controller);
			Account (root, controller);
			Alert (root);
			Agreement (root);
			Texts (root, "TermsAgreement");
			Texts (root, "PrivacyPolicies");
			AddCharacter (root);
			Login (root);
			ResetPassword (root);
			Label (root, "Anchor(Response)", "Label(Response)", "");
		}

		static void TitleMenu (GameObject root, GameObject controller)
		{
			GameObject anchor = Kit.Obj ("Anchor(TitleMenu)", root);
			Kit.Label ("Label(UserName)", anchor);
			ScrollText (anchor, "Label(News)");
			Button (anchor, "Button(GameStart)", ButtonType.TopGameStart, 0);
			Button (anchor, "Button(Status)", ButtonType.TopStatus, 1);
			Kit.Localized ("Label", Kit.Message ("Button(Ranking)", anchor, controller, "PresentRankingView"), 2);
			Button (anchor, "Button(Shop)", ButtonType.TopShop, 3);
			Button (anchor, "Button(Help)", ButtonType.TopHelp, 5);
			Button (anchor, "Button(Option)", ButtonType.TopOption, 6);
			Kit.Localized ("Label", Kit.Message ("Button(Rename)", anchor, controller, "ChangeNameWindow"), 105);
			Button (anchor, "Button(OfficialWeb)", ButtonType.OfficialWeb, 107);
			Button (anchor, "Button(Information)", ButtonType.Information, 108);
		}

		// The ranking registration window (LobiController shows it only while registering).
		static void Account (GameObject root, GameObject controller)
		{
			GameObject anchor = Kit.Obj ("Anchor(Account)", root);
			Kit.Localized ("Label(Message)", anchor, 101);
			Kit.Localized ("Label(Nickname)", anchor, 102);
			Kit.Localized ("Label", Kit.Message ("Button(AccountRename)", anchor, controller, "ChangeNameWindow"), 105);
			Kit.Localized ("Label", Kit.Message ("Button(Close)", anchor, controller, "ChangeNameWindowClose"), 106);
		}

		static void Alert (GameObject root)
		{
			ScrollText (Kit.Obj ("Anchor(Alert)", root), "Label(Alert)");
		}

		static void Agreement (GameObject root)
		{
			GameObject anchor = Kit.Obj ("Anchor(Agreement)", root);
			Kit.Label ("Label(Message)", anchor, "利用規約とプライバシーポリシーをお読みのうえ、同意してください。");
			Button (anchor, "Button(Terms)", ButtonType.TermsAgreement, "利用規約");
			Button (anchor, "Button(Privacy)", ButtonType.PrivacyPolicies, "プライバシーポリシー");
			Button (anchor, "Button(Agree)", ButtonType.AgreementCheck, "同意する");
		}

		// The terms or privacy text with its way back to the agreement screen.
		static void Texts (GameObject root, string what)
		{
			GameObject anchor = Kit.Obj ("Anchor(" + what + ")", root);
			ScrollText (anchor, "Label(" + what + ")");
			Button (anchor, "Button(Back)", ButtonType.BackAgreement, "戻る");
		}

		static void AddCharacter (GameObject root)
		{
			GameObject anchor = Kit.Obj ("Anchor(AddCharacter)", root);
			Kit.Label ("Label(Message)", anchor, "ユーザー名とパスワードを入力してください。");
			Input (anchor, "Sprite(InputName)", false, true);
			Input (anchor, "Sprite(InputPassword)", true, true);
			Button (anchor, "Button(SignUp)", ButtonType.Resistration, "登録");
		}

		static void Login (GameObject root)
		{
			GameObject anchor = Kit.Obj ("Anchor(Login)", root);
			Kit.Label ("Label(Message)", anchor, "IDとパスワードでログイン");
			Input (anchor, "Sprite(InputGUID)", false, false);
			Input (anchor, "Sprite(InputPassword)", true, false);
			Button (anchor, "Button(Login)", ButtonType.Login, "ログイン");
			// After a failed log-in the user type is USERINFO_ERROR, for which this check leads to the sign-up screen.
			Button (anchor, "Button(NewAccount)", ButtonType.AgreementCheck, "新規登録");
		}

		static void ResetPassword (GameObject root)
		{
			GameObject anchor = Kit.Obj ("Anchor(ResetPassword)", root);
			Kit.Label ("Label(Message)", anchor, "新しいパスワードを設定してください。");
			Kit.Label ("Label(UserName)", Kit.Sprite ("Sprite(UserName)", anchor).gameObject);
			Input (anchor, "Sprite(ResetPassword)", true, true);
			Button (anchor, "Button(Reset)", ButtonType.ResetAccount, "再設定");
		}

		/// <summary>An input field: UIInputJp showing its text on Label(UserName); a tap opens the keyboard.</summary>
		static void Input (GameObject anchor, string name, bool secure, bool error)
		{
			GameObject field = Kit.Sprite (name, anchor).gameObject;
			UIInputJp input = field.AddComponent<UIInputJp> ();
			input.secure = secure;
			input.inputLabel = Kit.Label ("Label(UserName)", field);
			if (error)
				Kit.Label ("Label(Error)", field);
			UIButtonMessage tap = field.AddComponent<UIButtonMessage> ();
			tap.target = field;
			tap.functionName = "TouchScreenKey";
		}

		// A text in a scroll view: TitleTopController.ResizeHeight sizes the label and its BoxCollider.
		static void ScrollText (GameObject anchor, string name)
		{
			UILabel label = Kit.Label (name, Kit.Obj ("Scroll View", anchor));
			label.width = 548;
			label.fontSize = 24;
			label.gameObject.AddComponent<BoxCollider> ();
		}

		static void Label (GameObject root, string anchorName, string name, string text)
		{
			Kit.Label (name, Kit.Obj (anchorName, root), text);
		}

		static void Button (GameObject anchor, string name, ButtonType type, int textId)
		{
			Kit.Localized ("Label", Kit.Button (name, anchor, type), textId);
		}

		static void Button (GameObject anchor, string name, ButtonType type, string text)
		{
			Kit.Label ("Label", Kit.Button (name, anchor, type), text);
		}
	}
}
