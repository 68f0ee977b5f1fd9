// Climbing: touch drags, grips, stamina, HUD and camera, then falls, then the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ClimbTests : IDisposable
	{
		readonly Harness h = new Harness ();

		public void Dispose ()
		{
			h.Dispose ();
		}

		static PlayerController Climber { get { return GameObject.Find ("PlayerController").GetComponent<PlayerController> (); } }
		static TouchController Touches { get { return GameObject.Find ("PlayerController").GetComponent<TouchController> (); } }
		static TimeKeeper Timer { get { return GameObject.Find ("SceneController").GetComponent<TimeKeeper> (); } }
		static ScoreKeeper Score { get { return GameObject.Find ("SceneController").GetComponent<ScoreKeeper> (); } }
		static string Center { get { return Harness.Label ("Window(CenterMessage)/Label(CenterMessage)"); } }
		static readonly string[] Limbs = { "ArmLeft", "ArmRight", "LegLeft", "LegRight" };

		/// <summary>The level started (Harness.StartLevel) and played up to START.</summary>
		void Level (StageID stage, int level, Action prefs = null)
		{
			h.StartLevel (stage, level, prefs);
			h.Run ("wait 3.6");
			Assert.False (MasterController.instance.pause);
		}

		// Screen point of a wall point with the camera unmoved, and of an object as the main camera sees it.
		static string At (float x, float y)
		{
			return string.Format (CultureInfo.InvariantCulture, "{0} {1}", 320 + 160 * x, 568 + 160 * (y - 0.5f));
		}

		static string OnScreen (string name)
		{
			Vector3 p = Camera.main.WorldToScreenPoint (GameObject.Find (name).transform.position);
			return string.Format (CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
		}

		static Vector3 IK (string limb) { return GameObject.Find ("InterfaceIK(" + limb + ")").transform.position; }
		static string Top (string limb) { return Harness.Label ("Label(" + limb + "Top)"); }
		static float Fill (string path) { return Game.FindObject (path).GetComponent<UISprite> ().fillAmount; }
		static Animator Avatar { get { return GameObject.Find ("PlayerAvatar").GetComponent<Animator> (); } }

		/// <summary>Finger 0 down on a limb's handle and moved so the limb's ray lands on wall point (x, y).</summary>
		void Drag (string limb, float x, float y)
		{
			// The handle sits off the limb by its TouchInterface offset; the limb goes where its ray meets the wall.
			Vector3 offset = GameObject.Find ("InterfaceTouch(" + limb + ")").GetComponent<TouchInterface> ().offset;
			string to = At (x + offset.x, y + offset.y);
			h.Run ("touch 0 began " + OnScreen ("InterfaceTouch(" + limb + ")"), "touch 0 moved " + to, "touch 0 ended " + to);
		}

		static string Popup (BodyParts part)
		{
			PopupGrip popup = EngineHost.AllObjects.Select (o => o.GetComponent<PopupGrip> ()).First (p => p != null && p.bodyparts == part);
			return popup.transform.FindChild ("Label(Grip)").GetComponent<UILabel> ().text;
		}

		// Both hands slide off the holds they rest on.
		void LetGo ()
		{
			h.Run ("contact exit GripSensor(ArmLeft) Hold(7)", "contact exit GripSensor(ArmRight) Hold(8)");
		}

		static void Near (Vector3 expected, Vector3 actual, float within = 1e-3f)
		{
			Assert.True (Vector3.Distance (expected, actual) < within, "expected " + expected + " got " + actual);
		}

		[Fact]
		public void DragGripHoldAndWaitUntilAnArmGoesNumbAndRecoversWhileTheHudFollows ()
		{
			Level (StageID.TrainingGym, 0);
			h.Run ("touch 0 began " + OnScreen ("InterfaceTouch(ArmLeft)"));
			Assert.Equal ("Grip", Top ("ArmLeft"));
			Assert.Equal ("Hold", Top ("ArmRight"));
			// Dragged far up, the hand stops at its reach (0.68 from its limiter); then onto Hold(1)'s spot.
			h.Run ("touch 0 moved " + At (-0.35f - 0.73f, 2.4f - 0.83f));
			Assert.Equal (0.68f, Vector3.Distance (IK ("ArmLeft"), GameObject.Find ("ikLimiter(ArmLeft)").transform.position), 3);
			Assert.True (IK ("ArmLeft").y > 0.9f);
			h.Run ("touch 0 moved " + At (-0.35f - 0.73f, 0.9f - 0.83f));
			Near (new Vector3 (-0.35f, 0.9f, 4.15f), IK ("ArmLeft"));
			// The hand leaves the hold it was on: released (popup, white gauge), then meets Hold(1).
			h.Run ("contact exit GripSensor(ArmLeft) Hold(7)");
			Assert.Equal ("Release", Top ("ArmLeft"));
			Assert.Equal ("Release", Popup (BodyParts.ArmLeft));
			Assert.Equal (MoveStyle.RightHand_TwoLeg, Climber.moveState);
			Assert.Equal (1f, Game.FindObject ("TouchIcon(ArmLeft)/Sprite(TouchIcon)/Gauge(HandL)").GetComponent<UISprite> ().color.r);
			h.Run ("contact enter GripSensor(ArmLeft) Hold(1)");
			Assert.Equal ("Grip", Top ("ArmLeft"));
			Assert.Equal ("Grip", Popup (BodyParts.ArmLeft));
			Assert.Equal (0.18f, Game.FindObject ("TouchIcon(ArmLeft)/Sprite(TouchIcon)/Gauge(HandL)").GetComponent<UISprite> ().color.r);
			h.Run ("touch 0 ended " + At (-1.08f, 0.07f));
			Assert.Equal ("Hold", Top ("ArmLeft"));
			Assert.Equal (MoveStyle.FourPoint, Climber.moveState);
			// The grip sensor sits on the hand bone.
			Near (GameObject.Find ("DEF-hand_L").transform.position, GameObject.Find ("GripSensor(ArmLeft)").transform.position);
			Assert.Equal (1, Score.holdCount);
			Assert.Equal (new[] { GameObject.Find ("Hold(1)").GetComponent<HoldPoint> ().holdPointId }, Score.listUseHold);
			// The touch icon sits over the handle.
			Vector3 icon = GameObject.Find ("NguiCamera").GetComponent<Camera> ().WorldToScreenPoint (GameObject.Find ("TouchIcon(ArmLeft)").transform.position);
			Vector3 handle = Camera.main.WorldToScreenPoint (GameObject.Find ("InterfaceTouch(ArmLeft)").transform.position);
			Assert.True (Mathf.Abs (icon.x - handle.x) < 0.5f && Mathf.Abs (icon.y - handle.y) < 0.5f, icon + " " + handle);

			// The left hand out wide, the right near the neck: the right arm carries most of the load.
			Drag ("ArmLeft", -0.6f, 0.4f);
			Drag ("ArmRight", 0.05f, 0.55f);
			float[] load = (float[])Climber.loadBalance.Clone ();
			float[] before = (float[])Climber.stamina.Clone ();
			Assert.True (load [1] > 3 * load [0], load [0] + " " + load [1]);
			h.Run ("wait 1");
			for (int i = 0; i < 4; i++) {
				// 30 frames of weight x load / 500 (arms) or / 800 (legs).
				Assert.Equal (30 * 78 * load [i] / (i < 2 ? 500 : 800), before [i] - Climber.stamina [i], 0.01f);
				// The gauges show it within a frame's drain.
				Assert.Equal (Climber.stamina [i] / 100, Fill ("Gauge(" + Limbs [i] + "Top)"), 0.002f);
				Assert.Equal (Climber.stamina [i] / 100, Fill ("Gauge(Top" + Limbs [i] + ")"), 0.002f);
				Assert.Equal (Climber.loadBalance [i], Fill ("Guage(Load" + Limbs [i] + ")"), 0.002f);
			}
			Assert.Equal (Climber.stamina [1] / 100, Fill ("TouchIcon(ArmRight)/Sprite(TouchIcon)/Gauge(HandR)"), 0.002f);

			float waited = 0;
			for (; waited < 60 && Top ("ArmRight") != "Numbness"; waited += 0.2f)
				h.Run ("wait 0.2");
			Assert.Equal ("Numbness", Top ("ArmRight"));
			Assert.Equal (0f, Climber.stamina [1], 1);
			Assert.False (Climber.grip [1]);
			Assert.Equal (MoveStyle.LeftHand_TwoLeg, Climber.moveState);
			Assert.True (Avatar.GetBool ("RestRightArm"));
			Assert.Equal (0f, Climber.loadBalance [1]);
			// A numb arm takes no drag and stays numb when the finger lifts.
			Vector3 numb = IK ("ArmRight");
			Drag ("ArmRight", 0.3f, 0.9f);
			Assert.Equal (numb, IK ("ArmRight"));
			Assert.Equal ("Numbness", Top ("ArmRight"));

			// It recovers 0.2 a frame: 500 frames from empty, then rests.
			waited = 0;
			for (; waited < 25 && Top ("ArmRight") != "Rest"; waited += 0.2f)
				h.Run ("wait 0.2");
			Assert.Equal ("Rest", Top ("ArmRight"));
			Assert.InRange (waited, 16f, 17.5f);
			Assert.Equal (100f, Climber.stamina [1]);
			Assert.False (Avatar.GetBool ("RestRightArm"));
			Assert.Equal ("Hold", Top ("ArmLeft"));
			Assert.Equal (1f, Fill ("Gauge(TopArmRight)"));
		}

		// Handles are kept by finger id: when the first of two dragging fingers lifts, the second still moves and
		// lets go of its limb; a sixth finger grabs nothing.
		[Fact]
		public void ASecondFingerKeepsItsLimbWhenTheFirstLifts ()
		{
			Level (StageID.TrainingGym, 0);
			h.Run ("touch 0 began " + OnScreen ("InterfaceTouch(ArmLeft)"), "touch 1 began " + OnScreen ("InterfaceTouch(ArmRight)"));
			h.Run ("touch 0 ended " + OnScreen ("InterfaceTouch(ArmLeft)"));
			Vector3 offset = GameObject.Find ("InterfaceTouch(ArmRight)").GetComponent<TouchInterface> ().offset;
			string to = At (0.05f + offset.x, 0.55f + offset.y);
			h.Run ("touch 1 moved " + to, "touch 1 ended " + to);
			Near (new Vector3 (0.05f, 0.55f, 4.15f), IK ("ArmRight"));
			Assert.Equal ("Hold", Top ("ArmRight"));
			h.Run ("touch 5 began " + OnScreen ("InterfaceTouch(LegLeft)"));
			Assert.Equal ("Hold", Top ("LegLeft"));
			Assert.DoesNotContain (h.Log, line => line.Contains ("Exception"));
		}

		[Fact]
		public void LettingGoFallsBoulderingLosesTenSecondsAndRespawnsOutdoorsARopeOrCheckOut ()
		{
			Level (StageID.TrainingGym, 0);
			Drag ("ArmLeft", -0.35f, 0.9f);
			float timer = Timer.timer;
			LetGo ();
			Assert.Equal (MoveStyle.Fall, Climber.moveState);
			Assert.True (MasterController.instance.pause);
			Assert.False (Harness.Active ("TouchIcon(ArmLeft)"));
			foreach (string limb in Limbs)
				Assert.Equal ("Release", Top (limb));
			float body = IK ("Body").y;
			h.Run ("wait 1");
			Assert.True (IK ("Body").y < body - 5);

			h.Run ("wait 2.1");
			Assert.InRange (Timer.timer, timer - 10.2f, timer - 10);
			Assert.Equal (1, Score.attempt);
			Assert.False (MasterController.instance.pause);
			Assert.Equal (MoveStyle.FourPoint, Climber.moveState);
			Assert.Equal (Enumerable.Repeat (PartsHoldState.Hold, 4), Climber.gripState);
			Assert.All (Climber.grip, Assert.True);
			Assert.All (Climber.stamina, s => Assert.InRange (s, 99.5f, 100f));
			foreach (string limb in Limbs)
				Assert.Equal ("Hold", Top (limb));
			Near (new Vector3 (0, 0.38f, 4.15f), IK ("Body"));
			Near (new Vector3 (-0.25f, 0.4f, 4.15f), IK ("ArmLeft"));
			Near (new Vector3 (0.18f, -0.8f, 4.15f), IK ("LegRight"));
			Assert.True (Harness.Active ("TouchIcon(ArmLeft)"));

			// Outdoors at level 1 a fall costs a rope; with none left the climber checks out.
			Level (StageID.Watchman, 1, () => PlayerPrefs.SetInt ("inventoryItem1", 1));
			Assert.Equal ("x1", Harness.Label ("Label(RopeCounter)"));
			timer = Timer.timer;
			LetGo ();
			h.Run ("wait 3.1");
			Assert.Equal ("x0", Harness.Label ("Label(RopeCounter)"));
			Assert.Equal (0, PlayData.instance.inventory [(int)Item.Rope]);
			Assert.Equal (MoveStyle.FourPoint, Climber.moveState);
			Assert.False (MasterController.instance.pause);
			// Not charged: the count-up only paused for the fall.
			Assert.InRange (Timer.timer, timer, timer + 0.3f);
			LetGo ();
			h.Run ("wait 3.1");
			Assert.Equal ("Check out", Center);
			Assert.True (MasterController.instance.pause);
			h.Run ("wait 2.1");
			Assert.Equal (TextTable.text [86, (int)OptionSetting.instance.language], Harness.Label ("Window(ResultAdenpt)/Label(Result)"));
			Assert.Equal ("Rank E", Harness.Label ("Label(Rank)"));
		}

		// A swipe on the bare wall turns the main camera's pivot 0.2 degrees a pixel (camera drag on) and the
		// orbit pivot 10; the markers follow the screen; a tilt rolls the body (gyro on); the UI root scales.
		[Fact]
		public void SwipesTurnTheCameraTiltRollsTheBodyMarkersFollowAndTheUiScales ()
		{
			Level (StageID.TrainingGym, 0);
			Camera ngui = GameObject.Find ("NguiCamera").GetComponent<Camera> ();
			Assert.Equal (568, GameObject.Find ("UI Root").GetComponent<UIRoot> ().manualHeight);
			Vector3 goal = Camera.main.WorldToScreenPoint (GameObject.Find ("Goal(Clone)").transform.position);
			Vector3 marker = ngui.WorldToScreenPoint (GameObject.Find ("Marker(Goal)").transform.position);
			Assert.True (Mathf.Abs (goal.x - marker.x) < 0.5f && Mathf.Abs (goal.y - marker.y) < 0.5f);

			h.Run ("touch 0 began 320 1000", "touch 0 moved 370 1050", "touch 0 ended 370 1050", "wait 1");
			Vector3 turn = GameObject.Find ("CameraPivot").transform.eulerAngles;
			Assert.Equal (350f, turn.x, 3);
			Assert.Equal (10f, turn.y, 3);
			// Camera drag off, or a drag from a handle: the camera stays.
			OptionSetting.instance.cameraDrag = false;
			h.Run ("touch 0 began 320 1000", "touch 0 moved 370 1000", "touch 0 ended 370 1000");
			OptionSetting.instance.cameraDrag = true;
			Drag ("ArmLeft", -0.25f, 0.6f);
			Assert.Equal (turn, GameObject.Find ("CameraPivot").transform.eulerAngles);
			// CameraController's own pivot: 10 degrees a pixel on both swipes.
			Assert.Equal (1000f % 360, GameObject.Find ("CameraOrbit").transform.eulerAngles.y, 2);
			// The pitch clamped at -20 (kept as 340) stays there on the next swipe.
			Assert.Equal (340f, GameObject.Find ("CameraOrbit").transform.eulerAngles.x, 2);

			Vector3 moved = Camera.main.WorldToScreenPoint (GameObject.Find ("Goal(Clone)").transform.position);
			Assert.True (Mathf.Abs (moved.y - goal.y) > 5);
			marker = ngui.WorldToScreenPoint (GameObject.Find ("Marker(Goal)").transform.position);
			Assert.True (Mathf.Abs (moved.x - marker.x) < 0.5f && Mathf.Abs (moved.y - marker.y) < 0.5f);
			// The direction marker's up points from the climber to the goal on screen.
			Vector3 climber = Camera.main.WorldToScreenPoint (GameObject.Find ("PlayerAvatar").transform.position);
			Vector3 up = GameObject.Find ("Marker(Direction)").transform.rotation * Vector3.up;
			Vector3 toGoal = new Vector3 (moved.x - climber.x, moved.y - climber.y, 0).normalized;
			Assert.True (Vector3.Distance (up, toGoal) < 1e-3f, up + " " + toGoal);

			// Gyro: a sideways tilt of 0.5 rolls the body -30 degrees; with the option off it stays.
			h.Run ("tilt 0.5 0 0", "wait 3");
			Assert.Equal (330f, GameObject.Find ("InterfaceIK(Body)/IKtarget").transform.localEulerAngles.z, 1);
			OptionSetting.instance.gyroSencer = false;
			h.Run ("tilt -0.5 0 0", "wait 3");
			Assert.Equal (330f, GameObject.Find ("InterfaceIK(Body)/IKtarget").transform.localEulerAngles.z, 1);

			// The map camera is clipped to the map window's corners (UIViewport).
			h.Run ("tap Button(Map)");
			Camera map = GameObject.Find ("MapCamera").GetComponent<Camera> ();
			Assert.Equal (0.1f, map.rect.x, 2);
			Assert.Equal (0.25f, map.rect.y, 2);
			Assert.Equal (0.8f, map.rect.width, 2);
			Assert.Equal (0.6f, map.rect.height, 2);
			Assert.Equal (0.6f, map.orthographicSize, 2);
		}

		// PartsLimit on a leg (the climb drags an arm): inside its 0.45 sphere a target stays, outside it is pulled
		// back along the line onto the sphere.
		[Fact]
		public void PartsLimitKeepsALegWithinItsReach ()
		{
			Level (StageID.TrainingGym, 0);
			Vector3 leg = GameObject.Find ("ikLimiter(LegLeft)").transform.position;
			Near (leg + new Vector3 (-0.3f, -0.3f, 0), Touches.PartsLimit (BodyParts.LegLeft, leg + new Vector3 (-0.3f, -0.3f, 0)));
			Near (leg + new Vector3 (0.27f, -0.36f, 0), Touches.PartsLimit (BodyParts.LegLeft, leg + new Vector3 (0.6f, -0.8f, 0)));
		}

		// BodyLimit with hands at (-0.3, 1) and (0.3, 1), feet at (-0.2, 0) and (0.2, 0.2); grips are
		// left arm, right arm, left leg, right leg.
		[Theory]
		[InlineData ("1111", 0f, 1.2f, 0f, 1.2f)]			// inside: the band 0.45..1.4 and within 0.45 of a hand
		[InlineData ("1111", 0f, 2f, 0.1707f, 1.1724f)]		// band top, then pulled to 0.45 of the right hand
		[InlineData ("1110", 0f, 1.3f, 0f, 1.2f)]			// left foot only: band 0.45..1.2
		[InlineData ("1101", 0f, 1.3f, 0f, 1.3f)]			// right foot only: band 0.65..1.4
		[InlineData ("1100", 2f, 1f, 0.45f, 0.9f)]			// no foot: within 0.45 of the hands' midpoint, 0.1 below them
		[InlineData ("1100", 0f, -1f, 0f, 0.55f)]
		[InlineData ("1011", -0.3f, 0.3f, -0.3f, 0.775f)]	// left hand: floor 0.65, then 0.45 from the hand
		[InlineData ("1000", 0.5f, 1.5f, -0.3f, 0.8f)]		// left hand alone: under it, 0.2 to 0.65 below
		[InlineData ("0100", -0.5f, 0f, 0.3f, 0.35f)]
		[InlineData ("0011", 1f, 1f, 1f, 1f)]				// no hand: unchanged
		public void BodyLimitKeepsTheBodyBetweenTheGrippingLimbs (string grips, float x, float y, float ex, float ey)
		{
			Level (StageID.TrainingGym, 0);
			Vector2[] at = { new Vector2 (-0.3f, 1), new Vector2 (0.3f, 1), new Vector2 (-0.2f, 0), new Vector2 (0.2f, 0.2f) };
			for (int i = 0; i < 4; i++) {
				Touches.interfaceIK [i + 1].transform.position = new Vector3 (at [i].x, at [i].y, 4.15f);
				Climber.grip [i] = grips [i] == '1';
			}
			Near (new Vector3 (ex, ey, 4.15f), Touches.BodyLimit (new Vector3 (x, y, 4.15f)));
		}

		// UpdateStatus: the gripping limbs name the move state; both hands off starts a fall, unless fallFree.
		[Fact]
		public void UpdateStatusNamesTheMoveStateAndBothHandsOffFall ()
		{
			Level (StageID.TrainingGym, 0);
			var states = new[] {
				Tuple.Create ("1111", MoveStyle.FourPoint), Tuple.Create ("1100", MoveStyle.TwoHand),
				Tuple.Create ("1110", MoveStyle.TwoHand_LeftLeg), Tuple.Create ("1101", MoveStyle.TwoHand_RightLeg),
				Tuple.Create ("1011", MoveStyle.LeftHand_TwoLeg), Tuple.Create ("1000", MoveStyle.LeftHand),
				Tuple.Create ("1010", MoveStyle.LeftHand_LeftLeg), Tuple.Create ("1001", MoveStyle.LeftHand_RightLeg),
				Tuple.Create ("0111", MoveStyle.RightHand_TwoLeg), Tuple.Create ("0100", MoveStyle.RightHand),
				Tuple.Create ("0101", MoveStyle.RightHand_RightLeg), Tuple.Create ("0110", MoveStyle.RightHand_LeftLeg),
			};
			foreach (var s in states) {
				for (int i = 0; i < 4; i++)
					Climber.grip [i] = s.Item1 [i] == '1';
				Climber.UpdateStatus ();
				Assert.Equal (s.Item2, Climber.moveState);
			}
			MasterController.instance.fallFree = true;
			Climber.grip [0] = Climber.grip [1] = false;
			Climber.UpdateStatus ();
			Assert.Equal (MoveStyle.RightHand_LeftLeg, Climber.moveState);
			MasterController.instance.fallFree = false;
			Climber.UpdateStatus ();
			Assert.Equal (MoveStyle.Fall, Climber.moveState);
			Assert.True (MasterController.instance.pause);
		}

		// SetGrip on the left leg: without a drag, a grip keeps Rest or holds, a release turns Hold into Release
		// and the rest into Rest; while dragged it is Grip (keeping Hold-tagged points) or Release. A numb
		// limb and a falling climber ignore it.
		[Fact]
		public void SetGripSetsTheStateByDragAndKeepsOnlyHolds ()
		{
			Level (StageID.TrainingGym, 0);
			PlayerController climber = Climber;
			var plain = new[] {
				Tuple.Create (PartsHoldState.Hold, true, PartsHoldState.Hold), Tuple.Create (PartsHoldState.Rest, true, PartsHoldState.Rest),
				Tuple.Create (PartsHoldState.Release, true, PartsHoldState.Hold), Tuple.Create (PartsHoldState.Hold, false, PartsHoldState.Release),
				Tuple.Create (PartsHoldState.Release, false, PartsHoldState.Rest), Tuple.Create (PartsHoldState.Grip, false, PartsHoldState.Rest),
			};
			foreach (var c in plain) {
				climber.gripState [2] = c.Item1;
				climber.SetGrip (BodyParts.LegLeft, c.Item2, null);
				Assert.Equal (c.Item3, climber.gripState [2]);
				Assert.Equal (c.Item2, climber.grip [2]);
			}
			Assert.Equal ("Rest", Top ("LegLeft"));

			GameObject hold = GameObject.Find ("Hold(5)");
			GameObject.Find ("InterfaceTouch(LegLeft)").GetComponent<TouchInterface> ().isDrag = true;
			climber.SetGrip (BodyParts.LegLeft, true, hold);
			Assert.Equal (PartsHoldState.Grip, climber.gripState [2]);
			Assert.Same (hold, climber.holdPoint [2]);
			climber.SetGrip (BodyParts.LegLeft, true, GameObject.Find ("CheckPoint"));
			Assert.Same (hold, climber.holdPoint [2]);
			climber.SetGrip (BodyParts.LegLeft, false, null);
			Assert.Equal (PartsHoldState.Release, climber.gripState [2]);
			Assert.Null (climber.holdPoint [2]);
			Assert.Equal (MoveStyle.TwoHand_RightLeg, climber.moveState);

			climber.gripState [2] = PartsHoldState.Numbness;
			climber.SetGrip (BodyParts.LegLeft, true, hold);
			Assert.Equal (PartsHoldState.Numbness, climber.gripState [2]);
			Assert.False (climber.grip [2]);
			climber.gripState [3] = PartsHoldState.Hold;
			climber.moveState = MoveStyle.Fall;
			climber.SetGrip (BodyParts.LegRight, false, null);
			Assert.Equal (PartsHoldState.Hold, climber.gripState [3]);
			Assert.True (climber.grip [3]);
		}

		// ApplyStamina (the climb drains and numbs an arm): a released limb gains 0.2 a frame; a leg at zero lets go
		// and goes numb, and rests at 100. Paused or with free stamina nothing changes; paused gauges keep their fill.
		[Fact]
		public void ApplyStaminaRecoversReleasedLimbsAndNumbsALegAtZero ()
		{
			Level (StageID.TrainingGym, 0);
			PlayerController climber = Climber;
			climber.gripState [3] = PartsHoldState.Release;
			climber.stamina [3] = 50;
			climber.stamina [2] = 0.001f;
			EngineHost.Frame ();
			Assert.Equal (50.2f, climber.stamina [3], 4);
			Assert.Equal (PartsHoldState.Numbness, climber.gripState [2]);
			Assert.False (climber.grip [2]);
			Assert.Equal (MoveStyle.TwoHand_RightLeg, climber.moveState);
			Assert.Equal ("Numbness", Top ("LegLeft"));
			climber.stamina [2] = 99.9f;
			EngineHost.Frame ();
			Assert.Equal (PartsHoldState.Rest, climber.gripState [2]);
			Assert.Equal ("Rest", Top ("LegLeft"));

			MasterController.instance.freeStamina = true;
			float[] kept = (float[])climber.stamina.Clone ();
			h.Run ("wait 1");
			Assert.Equal (kept, climber.stamina);
			MasterController.instance.freeStamina = false;
			h.Run ("tap SideButton(Pause)");
			kept = (float[])climber.stamina.Clone ();
			float gauge = Fill ("Gauge(TopArmRight)");
			climber.stamina [1] = 10;
			h.Run ("wait 1");
			Assert.Equal (kept [0], climber.stamina [0]);
			Assert.Equal (gauge, Fill ("Gauge(TopArmRight)"));
			h.Run ("tap Button(Resume)");
			Assert.Equal (climber.stamina [1] / 100, Fill ("Gauge(TopArmRight)"), 0.002f);
		}

		// LoadBalance: two hands share 1 by their distance from the neck (the nearer takes more); on four points
		// the hands share 1.1 less their share of the hip distance, the feet the rest (0.9 less theirs) by hip
		// distance, so the four sum to 1. Moving a hand moves the bones and the split.
		[Fact]
		public void LoadBalanceSplitsByDistanceOnTwoHandsAndFourPoints ()
		{
			Level (StageID.TrainingGym, 0);
			Drag ("ArmLeft", -0.1f, 0.6f);
			Func<string, Vector3> bone = name => GameObject.Find (name).transform.position;
			float[] load = Climber.loadBalance;
			float left = Vector3.Distance (bone ("DEF-neck"), bone ("DEF-hand_L")), right = Vector3.Distance (bone ("DEF-neck"), bone ("DEF-hand_R"));
			float toeL = Vector3.Distance (bone ("DEF-hips"), bone ("DEF-toe_L")), toeR = Vector3.Distance (bone ("DEF-hips"), bone ("DEF-toe_R"));
			float up = Vector3.Distance (bone ("DEF-hips"), (bone ("DEF-hand_L") + bone ("DEF-hand_R")) / 2);
			float down = Vector3.Distance (bone ("DEF-hips"), (bone ("DEF-toe_L") + bone ("DEF-toe_R")) / 2);
			Assert.Equal (MoveStyle.FourPoint, Climber.moveState);
			Assert.True (load [0] > load [1]);
			Assert.Equal (1f, load.Sum (), 4);
			Assert.Equal (1.1f - up / (up + down), load [0] + load [1], 4);
			Assert.Equal (right / left, load [0] / load [1], 3);
			Assert.Equal (toeR / toeL, load [2] / load [3], 3);

			h.Run ("contact exit GripSensor(LegLeft) Hold(5)", "contact exit GripSensor(LegRight) Hold(6)", "wait 1");
			Assert.Equal (MoveStyle.TwoHand, Climber.moveState);
			load = Climber.loadBalance;
			left = Vector3.Distance (bone ("DEF-neck"), bone ("DEF-hand_L"));
			right = Vector3.Distance (bone ("DEF-neck"), bone ("DEF-hand_R"));
			Assert.Equal (right / (left + right), load [0], 4);
			Assert.Equal (1f, load [0] + load [1], 4);
			Assert.Equal (new[] { 0f, 0f }, load.Skip (2));
		}

		// Fall: bouldering charges 10 s and checks out when that uses the time up; an outdoor time attack
		// (level 0) is charged and goes on; outdoor level 1 spends a rope, saved at once.
		[Theory]
		[InlineData (StageID.TrainingGym, 0, 0, 8f, false, 0f, 0)]
		[InlineData (StageID.Watchman, 0, 0, 100f, true, 90f, 0)]
		[InlineData (StageID.Tower, 1, 2, 50f, true, 50f, 1)]
		public void FallChargesTimeOrARopeOrChecksOut (StageID stage, int level, int ropes, float timer, bool goesOn, float after, int ropesLeft)
		{
			Level (stage, level, () => PlayerPrefs.SetInt ("inventoryItem1", ropes));
			Timer.timer = timer;
			LetGo ();
			h.Run ("wait 3.05");
			Assert.Equal (goesOn ? MoveStyle.FourPoint : MoveStyle.Fall, Climber.moveState);
			Assert.Equal (!goesOn, Harness.Active ("Window(CenterMessage)"));
			if (!goesOn)
				Assert.Equal ("Check out", Center);
			Assert.Equal (after, Timer.timer, 0);
			Assert.Equal (ropesLeft, PlayData.instance.inventory [(int)Item.Rope]);
			PlayerPrefs.FilePath = h.Prefs;
			Assert.Equal (ropesLeft, PlayerPrefs.GetInt ("inventoryItem1"));
		}

		// ChangeState and ControllerActive on the leg slots: lifting the finger from a released right leg
		// rests it (slot 3, not 2); touching a resting leg wakes it to Release; a numb leg is not rested.
		[Fact]
		public void LiftingAReleasedLegRestsItsOwnSlotAndTouchingWakesIt ()
		{
			Level (StageID.TrainingGym, 0);
			h.Run ("contact exit GripSensor(LegRight) Hold(6)");
			Assert.Equal ("Release", Top ("LegRight"));
			string handle = OnScreen ("InterfaceTouch(LegRight)");
			h.Run ("touch 0 began " + handle);
			Assert.Equal (PartsHoldState.Release, Climber.gripState [3]);
			h.Run ("touch 0 ended " + handle);
			Assert.Equal ("Rest", Top ("LegRight"));
			Assert.Equal ("Hold", Top ("LegLeft"));
			h.Run ("touch 0 began " + handle);
			Assert.Equal ("Release", Top ("LegRight"));
			h.Run ("touch 0 ended " + handle);
			Assert.Equal (PartsHoldState.Rest, Climber.gripState [3]);

			Climber.gripState [3] = PartsHoldState.Numbness;
			Climber.ChangeState (BodyParts.LegRight);
			Assert.Equal (PartsHoldState.Numbness, Climber.gripState [3]);
			Climber.ChangeState (BodyParts.LegLeft);
			Assert.Equal (PartsHoldState.Rest, Climber.gripState [2]);
			Climber.ControllerActive (BodyParts.LegRight);
			Assert.Equal (PartsHoldState.Rest, Climber.gripState [3]);
		}
	}
}
