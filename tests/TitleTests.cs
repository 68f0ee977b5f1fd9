// Title scene: boot, terms, sign-up, log-in, password reset, title menu and ranking sign-up.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Kayac.Lobi.SDK;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The fields keep the culture each test starts with, and Dispose puts it back, since the
	/// first-boot test sets a French culture that would otherwise carry into later tests on the
	/// same thread.
	/// </summary>
	public class TitleTests : IDisposable
	{
		readonly Harness h = new Harness ();
		readonly CultureInfo culture = CultureInfo.CurrentCulture;
		readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;

		public void Dispose ()
		{
			CultureInfo.CurrentCulture = culture;
			CultureInfo.CurrentUICulture = uiCulture;
			h.Dispose ();
		}

		// The server's initial data (its data file lies beside the tests).
		static string Data (string key)
		{
			using (JsonDocument doc = JsonDocument.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "data.json"))))
				return doc.RootElement.GetProperty (key).GetString ();
		}


		// Prefs of a 2.25 user with this account.
		static Action Saved (string guid, string pass)
		{
			// Only the version and the account's guid and password are set, so the ranking ids are
			// left for start-up to create, as the ranking test checks.
			return () => {
				PlayerPrefs.SetFloat ("version", 2.25f);
				PlayerPrefs.SetString ("guid", guid);
				PlayerPrefs.SetString ("userPass", pass);
			};
		}

		// Prefs of a 2.22/2.24 user (before password accounts).
		static Action Old (float version)
		{
			return () => {
				PlayerPrefs.SetFloat ("version", version);
				PlayerPrefs.SetString ("playerName", "OldClimber");
				// A fresh Guid gives every run its own userid.
				PlayerPrefs.SetString ("userid", "old-" + Guid.NewGuid ());
				PlayerPrefs.SetString ("exid", "old-exid");
				PlayerPrefs.SetString ("iv", "old-iv");
			};
		}

		/// <summary>
		/// Tests compare this label with the data file's news as their sign that the title menu is
		/// up after a log-in.
		/// </summary>
		static string News { get { return Harness.Label ("Anchor(TitleMenu)/Scroll View/Label(News)"); } }

		void TypeInto (string field, string text)
		{
			h.Run ("tap " + field, "type " + text);
		}

		[Fact]
		public void FirstBootTakesLanguageFromSystemShowsAlertThenTerms ()
		{
			// fr-FR is set before Start so that first boot takes France as both language and
			// country; its comma decimal separator also exercises the hold list parsing checked
			// below.
			CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo ("fr-FR");
			h.Start ();
			h.Run ("wait 1");
			Assert.Equal (Data ("alert"), Harness.Label ("Anchor(Alert)/Scroll View/Label(Alert)"));
			Assert.False (Harness.Active ("Anchor(Agreement)"));
			// The alert stays up through the first wait, and by six waits in all the agreement
			// screen has replaced it.
			h.Run ("wait 5");
			Assert.False (Harness.Active ("Anchor(Alert)"));
			Assert.True (Harness.Active ("Anchor(Agreement)/Button(Agree)"));
			Assert.Equal ((int)Language.France, PlayerPrefs.GetInt ("language"));
			Assert.Equal ((int)Country.France, PlayerPrefs.GetInt ("country"));
			Assert.Equal (Data ("termsAgreement"), MasterController.instance.termsAgreement);
			// The hold list's numbers are read with a point whatever the system's culture.
			Assert.Equal (new Vector3 (0, 1.6f, 4.15f), MasterController.instance.Hold_list [0].position);
		}

		// MasterController.Initialize by the saved version: older users agree, then reset their password.
		[Theory]
		[InlineData (2.22f)]
		[InlineData (2.24f)]
		public void OlderVersionAgreesThenResetsPassword (float version)
		{
			h.Start (Old (version));
			h.Run ("wait 6");
			Assert.True (Harness.Active ("Anchor(Agreement)"));
			h.Run ("tap Button(Agree)");
			Assert.True (Harness.Active ("Anchor(ResetPassword)/Sprite(ResetPassword)"));
			// The reset form is filled in with the old playerName pref.
			Assert.Equal ("OldClimber", Harness.Label ("Sprite(UserName)/Label(UserName)"));
		}

		[Fact]
		public void TermsAndPrivacyOpenAndGoBackThenAgreeLeadsToSignUp ()
		{
			h.Start ();
			// Terms and Privacy each replace the agreement screen with their text, and Back brings
			// the agreement back.
			h.Run ("wait 6", "tap Button(Terms)");
			Assert.Equal (Data ("termsAgreement"), Harness.Label ("Anchor(TermsAgreement)/Scroll View/Label(TermsAgreement)"));
			Assert.False (Harness.Active ("Anchor(Agreement)"));
			h.Run ("tap Button(Back)", "tap Button(Privacy)");
			Assert.Equal (Data ("privacyPolicy"), Harness.Label ("Anchor(PrivacyPolicies)/Scroll View/Label(PrivacyPolicies)"));
			h.Run ("tap Button(Back)");
			Assert.True (Harness.Active ("Anchor(Agreement)"));
			h.Run ("tap Button(Agree)");
			Assert.True (Harness.Active ("Anchor(AddCharacter)/Button(SignUp)"));
			Assert.True (MasterController.instance.agreement_flag);
		}

		// An account made before the current terms (agreement 0 in the server's data file): agreeing goes on to the title menu.
		[Fact]
		public void AccountThatHasNotAgreedAgreesThenReachesTitleMenu ()
		{
			// A copy of the data file whose only account has agreement "0" is written to a temp
			// file and served by a separate server that the harness points at.
			JsonNode data = JsonNode.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "data.json")));
			data ["accounts"] = JsonNode.Parse ("[{\"guid\":\"g-old\",\"name\":\"Sora\",\"pass\":\"pw\",\"agreement\":\"0\"}]");
			string file = Path.GetTempFileName ();
			File.WriteAllText (file, data.ToJsonString ());
			GameServer.Server server = GameServer.Server.Start (0, file);
			h.ServerUrl = server.Url;
			h.Start (Saved ("g-old", "pw"));
			h.Run ("wait 9");
			Assert.True (Harness.Active ("Anchor(Agreement)"));
			h.Run ("tap Button(Agree)", "wait 1");
			Assert.Equal (Data ("news"), News);
			// After agreeing, a restart reaches the news again, so the agreement was stored on the
			// server.
			h.Restart ();
			h.Run ("wait 9");
			Assert.Equal (Data ("news"), News);
			server.Stop ();
			File.Delete (file);
		}

		[Fact]
		public void SignUpSavesAccountRestartsToTitleMenuAndLogsInOnNextStart ()
		{
			h.Start ();
			h.Run ("wait 6", "tap Button(Agree)");
			TypeInto ("Sprite(InputName)", "Hana");
			TypeInto ("Sprite(InputPassword)", "secret1");
			Assert.Equal ("Hana", Harness.Label ("Sprite(InputName)/Label(UserName)"));
			// The password field masks each of the seven characters with an asterisk.
			Assert.Equal ("*******", Harness.Label ("Sprite(InputPassword)/Label(UserName)"));
			h.Run ("tap Button(SignUp)", "wait 4");
			Assert.Equal ("ユーザー登録が完了しました。", Harness.Label ("Anchor(Response)/Label(Response)"));
			h.Run ("wait 6");
			Assert.Equal (Data ("news"), News);
			// Sign-up saves version 2.25 with the name, the password and a new guid, and the
			// restart below logs in with them.
			Assert.Equal (2.25f, PlayerPrefs.GetFloat ("version"));
			Assert.Equal ("Hana", PlayerPrefs.GetString ("userName"));
			Assert.Equal ("secret1", PlayerPrefs.GetString ("userPass"));
			Assert.False (string.IsNullOrEmpty (PlayerPrefs.GetString ("guid")));

			h.Log.Clear ();
			h.Restart ();
			h.Run ("wait 9");
			Assert.Equal (Data ("news"), News);
			// No CallAgreement appears in the log after the restart, because a saved account skips
			// the terms.
			Assert.DoesNotContain ("CallAgreement", h.Log);
		}

		// The sign-up replies: signup 0 brings the server's nameError/passError back to the sign-up screen.
		[Theory]
		[InlineData ("", "pw", "名前を入力してください", "")]
		[InlineData ("Hana", "", "", "パスワードを入力してください")]
		public void SignUpRefusedShowsServerErrors (string name, string pass, string nameError, string passError)
		{
			h.Start ();
			h.Run ("wait 6", "tap Button(Agree)");
			if (name != "")
				TypeInto ("Sprite(InputName)", name);
			if (pass != "")
				TypeInto ("Sprite(InputPassword)", pass);
			h.Run ("tap Button(SignUp)", "wait 5");
			// A refused sign-up stays on the sign-up screen with the server's texts under each
			// field, and no version is saved.
			Assert.True (Harness.Active ("Anchor(AddCharacter)"));
			Assert.Equal (nameError, Harness.Label ("Sprite(InputName)/Label(Error)"));
			Assert.Equal (passError, Harness.Label ("Sprite(InputPassword)/Label(Error)"));
			Assert.False (PlayerPrefs.HasKey ("version"));
		}

		// GetUserInfo: user_check 0 for the stored password, then 1 for the typed id and password.
		[Fact]
		public void WrongStoredPasswordFailsToLoginScreenThenTypedLoginReachesTitleMenu ()
		{
			string guid = Harness.Account ("Kai", "right");
			h.Start (Saved (guid, "wrong"));
			// Log-in with the stored wrong password fails; two texts follow, four waits apart, and
			// then the login screen appears.
			h.Run ("wait 6");
			Assert.Equal ("USERINFO\n呼び出しに失敗", Harness.Label ("Label(Response)"));
			h.Run ("wait 4");
			Assert.Equal ("新規登録を行うか\nログインしてください", Harness.Label ("Label(Response)"));
			h.Run ("wait 4");
			Assert.True (Harness.Active ("Anchor(Login)/Button(Login)"));
			TypeInto ("Sprite(InputGUID)", guid);
			TypeInto ("Anchor(Login)/Sprite(InputPassword)", "right");
			h.Run ("tap Button(Login)", "wait 3");
			Assert.Equal (Data ("news"), News);
			Assert.Equal ("Kai", MasterController.instance.userInfo.userName);
			MasterController master = MasterController.instance;
			Assert.All (new[] { master.url_get_user_info, master.url_signup, master.url_reset_password, master.url_update_user_info }, url => Assert.StartsWith ("https://", url));
			// The typed log-in is kept: the next start logs in by itself.
			h.Restart ();
			h.Run ("wait 9");
			Assert.Equal (Data ("news"), News);
		}

		// No server: the user info request fails once and the login screen comes up, with no retry loop.
		[Fact]
		public void UnreachableServerLeadsToTheLoginScreenOnce ()
		{
			var listener = new System.Net.Sockets.TcpListener (System.Net.IPAddress.Loopback, 0);
			listener.Start ();
			// Binding to port 0 lets the system pick a free port; stopping the listener at once
			// leaves a URL where nothing accepts connections.
			h.ServerUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			h.Start (Saved ("some-guid", "pw"));
			h.Run ("wait 14");
			Assert.True (Harness.Active ("Anchor(Login)/Button(Login)"));
			// Fourteen waits pass, yet GetUserInfo is logged exactly once.
			Assert.Single (h.Log, line => line == "GetUserInfo");
		}

		[Fact]
		public void OlderUserResetsPasswordSavedAs225AndLogsIn ()
		{
			h.Start (Old (2.22f));
			h.Run ("wait 6", "tap Button(Agree)");
			TypeInto ("Sprite(ResetPassword)", "fresh");
			h.Run ("tap Button(Reset)", "wait 4");
			Assert.Equal ("パスワードの再設定が\n完了しました。", Harness.Label ("Label(Response)"));
			// A successful reset turns the prefs into a 2.25 account with the new password, the
			// old name and a guid.
			Assert.Equal (2.25f, PlayerPrefs.GetFloat ("version"));
			Assert.Equal ("fresh", PlayerPrefs.GetString ("userPass"));
			Assert.Equal ("OldClimber", PlayerPrefs.GetString ("userName"));
			Assert.False (string.IsNullOrEmpty (PlayerPrefs.GetString ("guid")));
			h.Run ("wait 6");
			Assert.Equal (Data ("news"), News);
		}

		// The reset reply signup 0 (resetError): failure messages, then the login screen; nothing saved.
		[Fact]
		public void ResetRefusedEndsOnLoginScreen ()
		{
			h.Start (Old (2.24f));
			// Reset is tapped with nothing typed, and the reply refuses it.
			h.Run ("wait 6", "tap Button(Agree)", "tap Button(Reset)", "wait 4");
			Assert.Equal ("USERINFO\n呼び出しに失敗しました", Harness.Label ("Label(Response)"));
			h.Run ("wait 8");
			Assert.True (Harness.Active ("Anchor(Login)/Button(Login)"));
			// The old version stays, and no password is saved.
			Assert.Equal (2.24f, PlayerPrefs.GetFloat ("version"));
			Assert.False (PlayerPrefs.HasKey ("userPass"));
		}

		[Fact]
		public void TitleMenuButtonsLoadTheirScenesOfficialSiteAndBackToTopSaves ()
		{
			h.Start (Saved (Harness.Account ("Mio", "pw"), "pw"));
			h.Run ("wait 9");
			Assert.Equal (Data ("news"), News);
			h.Run ("tap Button(OfficialWeb)");
			Assert.Contains (h.Log, line => line.Contains ("OpenURL"));
			// Pairs of a menu button and the scene name it loads.
			var buttons = new[] {
				"Button(GameStart)", "StageSelect", "Button(Status)", "Status", "Button(Shop)", "Store",
				"Button(Help)", "Rulebook", "Button(Option)", "Option", "Button(Information)", "Information"
			};
			for (int i = 0; i < buttons.Length; i += 2) {
				h.Run ("tap " + buttons [i]);
				Assert.Equal (buttons [i + 1], Application.loadedLevelName);
				// switchSE is turned off before leaving, so the 0 read after BackToTop shows that
				// the options are saved on the way back; it is turned on again for the next round.
				OptionSetting.instance.switchSE = false;
				// A menu scene's back button (ButtonType.BackToTop).
				new GameObject ("Button(TestBackToTop)").AddComponent<ButtonController> ().buttonType = ButtonType.BackToTop;
				h.Run ("tap Button(TestBackToTop)");
				Assert.Equal ("TitleTop", Application.loadedLevelName);
				Assert.Equal (0, PlayerPrefs.GetInt ("switchSE"));
				OptionSetting.instance.switchSE = true;
				// The wait lets the title menu come back with its news before the next button is
				// tapped.
				h.Run ("wait 1");
				Assert.Equal (Data ("news"), News);
			}
		}

		[Fact]
		public void RankingSignUpStoresIdsConfirmsNameShowsRankingAndOpensNameWindow ()
		{
			h.Start (Saved (Harness.Account ("Ren", "pw"), "pw"));
			h.Run ("wait 1");
			// One wait is enough for start-up to sign up for the ranking and store the exid, iv
			// and userid.
			Assert.False (string.IsNullOrEmpty (PlayerPrefs.GetString ("exid")));
			Assert.False (string.IsNullOrEmpty (PlayerPrefs.GetString ("iv")));
			Assert.False (string.IsNullOrEmpty (PlayerPrefs.GetString ("userid")));
			Assert.True (LobiCoreBridge.IsReady ());
			Assert.Contains ("Signup :Success", h.Log);
			Assert.Contains ("ConfirmSignupName :(userid)" + PlayerPrefs.GetString ("userid"), h.Log);
			h.Run ("wait 8");
			Assert.Equal ("Guest", Harness.Label ("Anchor(TitleMenu)/Label(UserName)"));
			// A Watchman score of 123000 is sent directly, so the ranking shown has an entry to
			// list.
			LobiRankingAPIBridge.SendRanking ("SceneController", "SendRankingCallback", "Watchman", 123000);
			h.Run ("tap Button(Ranking)");
			Assert.Contains ("Ranking Watchman:", h.Log);
			Assert.Contains ("  1. Guest 123000", h.Log);
			h.Run ("tap Button(Rename)");
			// Rename loads scene index 6, the account scene.
			Assert.Equal (6, Application.loadedLevel);
		}

		// MasterController.LoadPlayData reads saved play data back on a start.
		[Fact]
		public void SavedOptionsAndBestTimesAreReadBackOnStart ()
		{
			// No version or account is saved here, yet the options and records are still read back
			// after one wait.
			h.Start (() => {
				PlayerPrefs.SetInt ("wallet", 300);
				PlayerPrefs.SetInt ("switchBgm", 0);
				PlayerPrefs.SetInt ("gyroSencer", 1);
				PlayerPrefs.SetInt ("cameraDrag", 1);
				PlayerPrefs.SetInt ("switchSE", 1);
				PlayerPrefs.SetInt ("clearTraining_2", 1);
				PlayerPrefs.SetFloat ("timeTraining_2", 42.5f);
			});
			h.Run ("wait 1");
			Assert.False (OptionSetting.instance.switchBgm);
			Assert.True (OptionSetting.instance.switchSE);
			Assert.Equal (1, PlayData.instance.clearTraining [2]);
			Assert.Equal (42.5f, PlayData.instance.timeTraining [2]);
			Assert.Equal (300, PlayData.instance.playMoney);
		}
	}
}
