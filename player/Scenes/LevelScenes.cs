// The climbing level: scene 2 (wall, holds, checkpoint, camera, scene controller) and scene 3 (the in-game
// GUI and the climber, loaded additively by LevelLoader), and the prefabs they load.
using UnityEngine;

namespace Player
{
	public static class LevelScenes
	{
		// The wall's front face: the climber's IK targets and touch handles sit on it.
		public const float WallZ = 4.15f;

		// Blank holds in reach of the starting pose and a little above it, towards the goals of the hold list.
		static readonly Vector2[] holdSpots = {
			new Vector2 (-0.35f, 0.9f), new Vector2 (0.35f, 0.9f),
			new Vector2 (-0.3f, 1.4f), new Vector2 (0.3f, 1.4f),
			new Vector2 (-0.25f, -0.3f), new Vector2 (0.25f, -0.3f),
			new Vector2 (-0.2f, 0.3f), new Vector2 (0.2f, 0.3f),
		};

		/// <summary>Scene 2: the level itself. SceneController's Awake adds LevelLoader, which loads the rest.</summary>
		public static void Level ()
		{
			GameObject controller = Kit.Obj ("SceneController");
			controller.AddComponent<SceneController> ().sceneStatus = SceneStatus.MainLevel;
			controller.AddComponent<ScoreKeeper> ();
			controller.AddComponent<TimeKeeper> ().timeLimit = 360;

			// The camera sits on a pivot at the climber's chest, 6.15 in front of the wall, looking at it.
			GameObject pivot = Kit.Obj ("CameraPivot", null, new Vector3 (0, 0.5f, WallZ));
			GameObject cameraObject = Kit.Obj ("Main Camera", pivot, new Vector3 (0, 0, -6.15f));
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera> ();
			camera.orthographic = false;
			camera.fieldOfView = 60;

			// Limb handles and drags hit layer 11, the body drag layer 12: one flat face for each, both at WallZ.
			Wall ("Wall", 11);
			Wall ("Wall(Body)", 12);

			GameObject holds = Kit.Obj ("Holds");
			for (int i = 0; i < holdSpots.Length; i++) {
				GameObject hold = Kit.Obj ("Hold(" + (i + 1) + ")", holds, new Vector3 (holdSpots [i].x, holdSpots [i].y, WallZ));
				hold.tag = "Hold";
				Trigger (hold, new Vector3 (0.15f, 0.15f, 0.1f));
			}

			GameObject checkPoint = Kit.Obj ("CheckPoint", null, new Vector3 (0, 1.1f, WallZ));
			checkPoint.tag = "CheckPoint";
			Trigger (checkPoint, new Vector3 (0.2f, 0.2f, 0.1f));
			CheckPoint check = checkPoint.AddComponent<CheckPoint> ();
			check.checkPointId = 1;
			check.point = 100;
		}

		static void Wall (string name, int layer)
		{
			GameObject wall = Kit.Obj (name, null, new Vector3 (0, 1, WallZ + 0.5f));
			wall.tag = "Wall";
			wall.layer = layer;
			wall.AddComponent<BoxCollider> ().size = new Vector3 (12, 12, 1);
		}

		static BoxCollider Trigger (GameObject o, Vector3 size)
		{
			BoxCollider box = o.AddComponent<BoxCollider> ();
			box.size = size;
			box.isTrigger = true;
			return box;
		}

		/// <summary>
		/// Scene 3: the climber and the in-game GUI. Creation order matters: the result window's Start finds
		/// its labels before GuiController's Start hides the windows, so "Gui" comes last.
		/// </summary>
		public static void Gui ()
		{
			GameObject avatar = Avatar ();

			// CameraController orbits its own pivot; CameraDrug turns the main camera's pivot about the climber.
			GameObject orbit = Kit.Obj ("CameraOrbit");
			GameObject cameraPivot = GameObject.Find ("CameraPivot");

			GameObject nguiCamera;
			Kit.UiRoot (out nguiCamera, "NguiCamera");
			Camera ngui = nguiCamera.GetComponent<Camera> ();
			GameObject panel = Kit.Obj ("Panel(MainScreen)", nguiCamera);

			Kit.Label ("Label(Timer)", panel, "00:06:00:00");
			Kit.Label ("Label(RopeCounter)", panel).gameObject.AddComponent<ItemCounter> ().itemType = Item.Rope;
			TopStatus (panel);
			Kit.Button ("SideButton(Pause)", panel, ButtonType.MainPause);

			GameObject under = Kit.Obj ("UnderButtonGroup", panel);
			Kit.Button ("Button(Map)", under, ButtonType.ItemMap);
			ItemButton (under, "Button(Belay)", ButtonType.ItemBelaydevice, "Label(BelayCounter)", Item.Belay);
			ItemButton (under, "Button(Choco)", ButtonType.ItemChoco, "Label(ChocoCounter)", Item.Choco);
			ItemButton (under, "Button(Drink)", ButtonType.ItemWater, "Label(DrinkCounter)", Item.Drink);
			Kit.Localized ("Label", Kit.Button ("Button(Camera)", under, ButtonType.MainCamera), 73);
			Kit.Button ("Button(Share)", under, ButtonType.MainShare);

			GameObject center = Kit.Obj ("Window(CenterMessage)", panel);
			Kit.Label ("Label(CenterMessage)", center);

			GameObject map = Kit.Obj ("Window(Map)", panel);
			Kit.Sprite ("Sprite(Map)", map).gameObject.AddComponent<MapPreview> ();
			GameObject topLeft = Kit.Obj ("Anchor(MapTopLeft)", map, new Vector3 (-0.45f, 0.7f, 0));
			GameObject bottomRight = Kit.Obj ("Anchor(MapBottomRight)", map, new Vector3 (0.45f, -0.5f, 0));
			Kit.Button ("Button(CloseMap)", map, ButtonType.ItemMap);
			// The map camera looks at the whole wall from afar, drawn inside the map window's corners.
			GameObject mapCamera = Kit.Obj ("MapCamera", map);
			mapCamera.transform.position = new Vector3 (0, 1, WallZ - 12);
			mapCamera.AddComponent<Camera> ();
			UIViewport viewport = mapCamera.AddComponent<UIViewport> ();
			viewport.sourceCamera = ngui;
			viewport.topLeft = topLeft.transform;
			viewport.bottomRight = bottomRight.transform;

			ResultWindow (panel);
			PauseWindow (panel);

			GameObject alert = Kit.Obj ("AlertWindow", panel);
			Kit.Label ("Label(AlertMessage)", alert);
			GameObject closeAlert = Kit.Message ("Button(CloseAlert)", alert, null, "CloseAlert");
			Kit.Localized ("Label", closeAlert, 106);

			Kit.Sprite ("Marker(Direction)", panel, "DirectionMarker").gameObject.AddComponent<DirectionMarker> ();
			Kit.Sprite ("Marker(Goal)", panel, "GoalMarker").gameObject.AddComponent<GoalMarker> ();

			GameObject player = Kit.Obj ("PlayerController");
			player.AddComponent<PlayerController> ();
			player.AddComponent<TouchController> ();
			player.AddComponent<LoadBalance> ();
			CameraController cameraController = player.AddComponent<CameraController> ();
			cameraController.player = avatar.transform;
			cameraController.cameraPivot = orbit.transform;
			CameraDrug drug = player.AddComponent<CameraDrug> ();
			// With no offset the pivot stays on the climber's chest and a swipe turns the camera about it.
			drug.rotatetarget = cameraPivot != null ? cameraPivot.transform : orbit.transform;
			drug.targetObj = avatar.transform.FindChild ("CameraTarget");
			drug.distance = 0;
			drug.dy = 0;
			player.AddComponent<MoveMotion> ();

			GameObject gui = Kit.Obj ("Gui");
			gui.AddComponent<GuiController> ();
			closeAlert.GetComponent<UIButtonMessage> ().target = gui;
		}

		/// <summary>
		/// The climber: an Animator with IK and root motion, and the rig's end bones the scripts find. The bones
		/// hang under the avatar in the starting pose, so they move with it (root motion puts the avatar between
		/// the feet); GripSensors ride on the hand and toe bones.
		/// </summary>
		static GameObject Avatar ()
		{
			GameObject avatar = Kit.Obj ("PlayerAvatar", null, new Vector3 (0, -0.8f, WallZ - 0.1f));
			// The animated start pose: until IK takes over at START, IK copies it onto the IK targets, so it
			// is the pose TouchController sets up (body, hands and feet on the wall).
			Animator animator = avatar.AddComponent<Animator> ();
			animator.bodyPosition = new Vector3 (0, 0.38f, WallZ);
			animator.bodyRotation = Quaternion.Euler (-10, 0, 0);
			animator.SetIKPosition (AvatarIKGoal.LeftHand, new Vector3 (-0.25f, 0.4f, WallZ));
			animator.SetIKRotation (AvatarIKGoal.LeftHand, Quaternion.Euler (-90, 10, -0.1f));
			animator.SetIKPosition (AvatarIKGoal.RightHand, new Vector3 (0.25f, 0.4f, WallZ));
			animator.SetIKRotation (AvatarIKGoal.RightHand, Quaternion.Euler (-90, -10, -0.1f));
			animator.SetIKPosition (AvatarIKGoal.LeftFoot, new Vector3 (-0.18f, -0.8f, WallZ));
			animator.SetIKRotation (AvatarIKGoal.LeftFoot, Quaternion.Euler (45, -10, 10));
			animator.SetIKPosition (AvatarIKGoal.RightFoot, new Vector3 (0.18f, -0.8f, WallZ));
			animator.SetIKRotation (AvatarIKGoal.RightFoot, Quaternion.Euler (45, 10, -10));
			avatar.AddComponent<IK> ();
			avatar.AddComponent<RootMotionController> ();

			GameObject hips = Kit.Obj ("DEF-hips", avatar, new Vector3 (0, 0.98f, -0.1f));
			GameObject spine = Kit.Obj ("DEF-spine", hips, new Vector3 (0, 0.2f, 0));
			Kit.Obj ("DEF-neck", spine, new Vector3 (0, 0.15f, 0));
			GameObject forearmL = Kit.Obj ("DEF-forearm_L", spine, new Vector3 (-0.2f, 0.02f, 0.05f));
			GameObject forearmR = Kit.Obj ("DEF-forearm_R", spine, new Vector3 (0.2f, 0.02f, 0.05f));
			GameObject shinL = Kit.Obj ("DEF-shin_L", hips, new Vector3 (-0.15f, -0.5f, 0.05f));
			GameObject shinR = Kit.Obj ("DEF-shin_R", hips, new Vector3 (0.15f, -0.5f, 0.05f));
			// The avatar's bone map: the hips follow the body, the hand and toe bones their IK goals.
			animator.hips = hips.transform;
			animator.goalBones [AvatarIKGoal.LeftHand] = Kit.Obj ("DEF-hand_L", forearmL, new Vector3 (-0.05f, 0, 0.05f)).transform;
			animator.goalBones [AvatarIKGoal.RightHand] = Kit.Obj ("DEF-hand_R", forearmR, new Vector3 (0.05f, 0, 0.05f)).transform;
			animator.goalBones [AvatarIKGoal.LeftFoot] = Kit.Obj ("DEF-toe_L", shinL, new Vector3 (-0.03f, -0.48f, 0.05f)).transform;
			animator.goalBones [AvatarIKGoal.RightFoot] = Kit.Obj ("DEF-toe_R", shinR, new Vector3 (0.03f, -0.48f, 0.05f)).transform;

			// The dragged foot's IK target turns toward these, a little inside and above the toes.
			Kit.Obj ("ToeTargetLeft", avatar, new Vector3 (-0.05f, 0.4f, 0.3f));
			Kit.Obj ("ToeTargetRight", avatar, new Vector3 (0.05f, 0.4f, 0.3f));
			// The point the camera pivot follows: the climber's chest on the wall.
			Kit.Obj ("CameraTarget", avatar, new Vector3 (0, 1.3f, 0.1f));
			return avatar;
		}

		/// <summary>The top bar: GuiController's gauges and grip labels, UiGripState's, and the load gauges.</summary>
		static void TopStatus (GameObject panel)
		{
			GameObject top = Kit.Obj ("Panel(TopStatus)", panel);
			string[] limbs = { "ArmLeft", "ArmRight", "LegLeft", "LegRight" };
			int[] names = { 69, 70, 68, 71 };
			for (int i = 0; i < limbs.Length; i++) {
				GameObject slot = Kit.Obj ("Status(" + limbs [i] + ")", top);
				Kit.Localized ("Label(Name)", slot, names [i]);
				Kit.Sprite ("Gauge(" + limbs [i] + "Top)", slot, "Gauge");
				Kit.Label ("Label(" + limbs [i] + "Top)", slot, "Hold");
				Kit.Sprite ("Guage(Load" + limbs [i] + ")", slot, "Gauge");
			}
			GameObject gripState = Kit.Obj ("Panel(GripState)", top);
			for (int i = 0; i < limbs.Length; i++) {
				Kit.Sprite ("Gauge(Top" + limbs [i] + ")", gripState, "Gauge");
				Kit.Label ("Label(Top" + limbs [i] + ")", gripState, "Hold");
			}
			gripState.AddComponent<UiGripState> ();
		}

		static void ItemButton (GameObject parent, string name, ButtonType type, string counter, Item item)
		{
			Kit.Label (counter, Kit.Button (name, parent, type)).gameObject.AddComponent<ItemCounter> ().itemType = item;
		}

		static void ResultWindow (GameObject panel)
		{
			GameObject window = Kit.Obj ("Window(ResultAdenpt)", panel);
			Kit.Label ("Label(Result)", window);
			string[] rows = { "Mode", "Attempt", "Hold", "HoldAction", "Rank" };
			for (int i = 0; i < rows.Length; i++) {
				// Headings are rows 78-82: event, challenges, holds used, holds taken, evaluation.
				Kit.Localized ("Label(" + rows [i] + "Title)", window, 78 + i);
				Kit.Label ("Label(" + rows [i] + ")", window);
			}
			Kit.Label ("Label(Bonus)", window);
			Kit.Label ("Label(Time)", window);
			Kit.Label ("Label(Best)", window);
			Kit.Localized ("Label", Kit.Button ("Button(StageSelect)", window, ButtonType.MainStageSelect), 83);
			Kit.Localized ("Label", Kit.Button ("Button(Retry)", window, ButtonType.MainRetry), 84);
			window.AddComponent<ResultViewController> ();
		}

		static void PauseWindow (GameObject panel)
		{
			GameObject window = Kit.Obj ("Window(Pause)", panel);
			Kit.Localized ("Label", Kit.Button ("Button(Resume)", window, ButtonType.MainPause), 75);
			Kit.Localized ("Label", Kit.Button ("Button(Retry)", window, ButtonType.MainRetry), 76);
			Kit.Localized ("Label", Kit.Button ("Button(Giveup)", window, ButtonType.MainGiveup), 77);
			Kit.Localized ("Label", Kit.Button ("Button(StageSelect)", window, ButtonType.MainStageSelect), 83);
		}

		public static void RegisterPrefabs ()
		{
			EngineHost.RegisterPrefab ("Goal", root => {
				// Layer 10: the finger's ray passes through the goal.
				root.layer = 10;
				Trigger (root, new Vector3 (0.4f, 0.3f, 0.2f));
				root.AddComponent<GoalCheck> ();
			});
			EngineHost.RegisterPrefab ("TouchIcon", root => {
				GameObject sprite = Kit.Sprite ("Sprite(TouchIcon)", root, "TouchIcon").gameObject;
				foreach (string gauge in new[] { "Body", "HandL", "HandR", "FootL", "FootR" })
					Kit.Sprite ("Gauge(" + gauge + ")", sprite, "Gauge");
				root.AddComponent<TouchIcon> ();
			});
			EngineHost.RegisterPrefab ("Popup(Grip)", root => {
				Kit.Label ("Label(Grip)", root);
				root.AddComponent<PopupGrip> ();
			});
			foreach (string stage in new[] { "Watchman", "WoodSplitting", "Tower" })
				EngineHost.RegisterPrefab ("OutDoor/" + stage, root => { });
		}
	}
}
