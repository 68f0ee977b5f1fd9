/*
 * Tracks grip, stamina and hold state for the climber's four limbs, using index 0 for the left
 * arm, 1 for the right arm, 2 for the left leg and 3 for the right leg. Each frame Update drains
 * stamina on holding limbs and refills it on the others. A limb that runs out goes numb and lets
 * go, and UpdateStatus then recomputes the move style and starts the Fall coroutine once both arms
 * are off. Fall pauses play and, after three seconds, either respawns the climber or ends the
 * game.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
		IK ik;
		GuiController gui;
		public MoveStyle moveState;
		public Vector3[] restartPoint;
		/// <summary>
		/// Body weight in the stamina drain formula, so a heavier climber tires faster on every
		/// held limb.
		/// </summary>
		public int weight = 78;
		public PartsHoldState[] gripState;
		public GameObject[] holdPoint;
		public bool[] grip;
		public float[] stamina;
		/// <summary>
		/// Created as all zeros in Start. The drain is proportional to these values, so a limb
		/// whose entry stays 0 loses no stamina while holding.
		/// </summary>
		public float[] loadBalance;
		public float[] weightBalance;

		/// <summary>
		/// grip and gripState are created here rather than in Start, so they exist before any
		/// component's Start calls SetGrip or UpdateStatus.
		/// </summary>
		protected void Awake (){
				grip = new bool[] { true, true, true, true };
				gripState = new PartsHoldState[4];
		}

		protected void Start (){
				ik = GameObject.Find("PlayerAvatar").GetComponent<IK>();
				gui = GameObject.Find("Gui").GetComponent<GuiController>();
				holdPoint = new GameObject[4];
				loadBalance = new float[4];
				print("セーブデータからスタミナ値を読み取り");
				stamina = new float[4];
				stamina[0] = 100f;
				stamina[1] = 100f;
				stamina[2] = 100f;
				stamina[3] = 100f;
				// Five slots indexed by BodyParts. These defaults stay in place until a Belay
				// overwrites them with the limbs' current positions.
				restartPoint = new Vector3[5];
				restartPoint[0] = new Vector3(0, 0.38f, 4.15f);
				restartPoint[1] = new Vector3(-0.25f, 0.4f, 4.15f);
				restartPoint[2] = new Vector3(0.25f, 0.4f, 4.15f);
				restartPoint[3] = new Vector3(-0.18f, -0.8f, 4.15f);
				restartPoint[4] = new Vector3(0.18f, -0.8f, 4.15f);
				weightBalance = new float[2] { 1.1f, 0.9f };
		}
		
		void Update (){
				ApplyStamina();
		}

	/// <summary>
	/// Each branch checks its count in the PlayData inventory, spends one, refreshes that item's
	/// counter label, applies the effect and saves. With none left it only calls gui.NotEnough. An
	/// Item value with no case here does nothing.
	/// </summary>
	public void ItemUse (Item itemType){
				switch(itemType){
	case Item.Belay:
			print("Belay");
			if(MonoSingleton<PlayData>.instance.inventory[(int)Item.Belay] > 0){
					MonoSingleton<PlayData>.instance.inventory[(int)Item.Belay]--;
					GameObject.Find("Label(BelayCounter)").GetComponent<ItemCounter>().UpdateCounter();
					TouchController tc = GetComponent<TouchController>();
					// Belay stores where the TouchController's IK handles are right now as the new
					// restart points.
					restartPoint[(int)BodyParts.ArmLeft] = tc.interfaceIK[(int)BodyParts.ArmLeft].transform.position;
					restartPoint[(int)BodyParts.ArmRight] = tc.interfaceIK[(int)BodyParts.ArmRight].transform.position;
					restartPoint[(int)BodyParts.LegLeft] = tc.interfaceIK[(int)BodyParts.LegLeft].transform.position;
					restartPoint[(int)BodyParts.LegRight] = tc.interfaceIK[(int)BodyParts.LegRight].transform.position;
					// restartPoint has five slots; Body is slot 0.
					restartPoint[(int)BodyParts.Body] = tc.interfaceIK[(int)BodyParts.Body].transform.position;
					MonoSingleton<PlayData>.instance.SavePlaydata();
			}else{
					gui.NotEnough();
			}
			break;
		case Item.Choco:
			print("Choco");
			if(MonoSingleton<PlayData>.instance.inventory[(int)Item.Choco] >=1 ){
				MonoSingleton<PlayData>.instance.inventory[(int)Item.Choco]--;
					GameObject.Find("Label(ChocoCounter)").GetComponent<ItemCounter>().UpdateCounter();
					// Adds 25 to every limb, capped at 100: a limb at 80 goes to 105 and is
					// clamped to 100. A numb limb refilled this way becomes Rest on the next
					// ApplyStamina pass.
					for(int i = 0; i <= 3; i++){
							stamina[i] += 25;
							if(stamina[i] >= 100){
									stamina[i] = 100;
							}
					}
					MonoSingleton<PlayData>.instance.SavePlaydata();
			}else{
					gui.NotEnough();
			}
			break;
		case Item.Drink:
			print("Drink");
			if(MonoSingleton<PlayData>.instance.inventory[(int)Item.Drink] >= 1){
				MonoSingleton<PlayData>.instance.inventory[(int)Item.Drink]--;
					GameObject.Find("Label(DrinkCounter)").GetComponent<ItemCounter>().UpdateCounter();
					for(int i = 0; i <= 3; i++){
							// Same as Choco but adds 15: a limb at 90 reaches 105 and is clamped
							// to 100.
							stamina[i] += 15;
							if(stamina[i] >= 100){ stamina[i] = 100;}
					}
					MonoSingleton<PlayData>.instance.SavePlaydata();
			}else{
					gui.NotEnough();
			}
			break;
		}
	}

		/// <summary>
		/// Runs once per frame from Update and uses no time delta, so the drain and recovery rates
		/// are per frame. Nothing changes while the game is paused or stamina is free.
		/// </summary>
		void ApplyStamina (){
				if(MonoSingleton<MasterController>.instance.pause
				   || MonoSingleton<MasterController>.instance.freeStamina){ return;}

				for(int i = 0; i < 4; i++){
						if(gripState[i] == PartsHoldState.Hold || gripState[i] == PartsHoldState.Grip){
								// Legs (i >= 2) divide by 800 and arms by 500. For example, weight
								// 78 with loadBalance 0.5 on an arm drains 78 × 0.5 / 500 = 0.078
								// per frame, which empties a full 100 in about 1282 frames.
								stamina[i] -= i >= 2 ? weight * loadBalance[i] / 800 : weight * loadBalance[i] / 500;
								// At zero the limb loses its grip and goes numb. UpdateStatus can
								// then start a fall. Only the arms switch to the rest animation.
								if(stamina[i] <= 0){
										stamina[i] = 0;
										grip[i] = false;
										gripState[i] = PartsHoldState.Numbness;
										UpdateStatus();
										if(i == 0){ ik.SetRestAnimation(BodyParts.ArmLeft, true);}
										if(i == 1){ ik.SetRestAnimation(BodyParts.ArmRight, true);}
								}
						}else{
								// Limbs that are not holding recover 0.2 per frame, so 0 to 100
								// takes 500 frames. A numb limb stays numb until it is full again,
								// and only then becomes Rest.
								stamina[i] += 0.2f;
								if(stamina[i] >= 100){
										stamina[i] = 100;
										if(gripState[i] == PartsHoldState.Numbness){
												if(i == 0){ ik.SetRestAnimation(BodyParts.ArmLeft, false);}
												if(i == 1){ ik.SetRestAnimation(BodyParts.ArmRight, false);}
												gripState[i] = PartsHoldState.Rest;
												UpdateStatus();
										}
								}
						}
				}
		}

	/// <summary>
	/// Ignored entirely while falling. A numb limb keeps its state, but UpdateStatus still runs at
	/// the end, so the move style and fall check are refreshed on every call.
	/// </summary>
	public void SetGrip (BodyParts partsType, bool flag,GameObject pointObject){
				if(moveState == MoveStyle.Fall){ return;}
				switch(partsType){
				case BodyParts.ArmLeft:
						if(gripState[0] != PartsHoldState.Numbness){
								grip[0] = flag;
								gui.GripStateUpdate(BodyParts.ArmLeft, flag);
								// While that limb's touch interface is dragging, the state becomes
								// Grip or Release directly. The hold object is recorded only if it
								// is tagged "Hold", and an untagged target leaves the previous
								// holdPoint in place.
								if(GameObject.Find("InterfaceTouch(ArmLeft)").GetComponent<TouchInterface>().isDrag){
										gripState[0] = flag ? PartsHoldState.Grip : PartsHoldState.Release;
										if(flag){
												if(pointObject != null && (pointObject.gameObject.tag == "Hold")){ holdPoint[0] = pointObject;}
										}else{
												holdPoint[0] = null;
										}
								}else{
										// Without a drag, gripping keeps Rest or becomes Hold.
										// Releasing turns Hold into Release and anything else into
										// Rest.
										gripState[0] = flag ? gripState[0] == PartsHoldState.Rest ? PartsHoldState.Rest : PartsHoldState.Hold : gripState[0] == PartsHoldState.Hold ? PartsHoldState.Release : PartsHoldState.Rest;
								}
						}
						break;
				case BodyParts.ArmRight:
						if(gripState[1] != PartsHoldState.Numbness){
								grip[1] = flag;
								gui.GripStateUpdate(BodyParts.ArmRight, flag);
								if(GameObject.Find("InterfaceTouch(ArmRight)").GetComponent<TouchInterface>().isDrag){
										gripState[1] = flag ? PartsHoldState.Grip : PartsHoldState.Release;
										if(flag){
												if(pointObject != null && (pointObject.gameObject.tag == "Hold")){ holdPoint[1] = pointObject;}
										}else{
												holdPoint[1] = null;
										}
								}else{
										gripState[1] = flag ? gripState[1] == PartsHoldState.Rest ? PartsHoldState.Rest : PartsHoldState.Hold : gripState[1] == PartsHoldState.Hold ? PartsHoldState.Release : PartsHoldState.Rest;
								}
						}
						break;
				case BodyParts.LegLeft:
						if(gripState[2] != PartsHoldState.Numbness){
								grip[2] = flag;
								gui.GripStateUpdate(BodyParts.LegLeft, flag);
								if(GameObject.Find("InterfaceTouch(LegLeft)").GetComponent<TouchInterface>().isDrag){
										gripState[2] = flag ? PartsHoldState.Grip : PartsHoldState.Release;
										if(flag){
												if(pointObject != null && (pointObject.gameObject.tag == "Hold")){ holdPoint[2] = pointObject;}
										}else{
												holdPoint[2] = null;
										}
								}else{
										gripState[2] = flag ? gripState[2] == PartsHoldState.Rest ? PartsHoldState.Rest : PartsHoldState.Hold : gripState[2] == PartsHoldState.Hold ? PartsHoldState.Release : PartsHoldState.Rest;
								}
						}
						break;
				case BodyParts.LegRight:
						if(gripState[3] != PartsHoldState.Numbness){
								grip[3] = flag;
								gui.GripStateUpdate(BodyParts.LegRight, flag);
								if(GameObject.Find("InterfaceTouch(LegRight)").GetComponent<TouchInterface>().isDrag){
										gripState[3] = flag ? PartsHoldState.Grip : PartsHoldState.Release;
										if(flag){
												if(pointObject != null && (pointObject.gameObject.tag == "Hold")){ holdPoint[3] = pointObject;}
										}else{
												holdPoint[3] = null;
										}
								}else{
										gripState[3] = flag ? gripState[3] == PartsHoldState.Rest ? PartsHoldState.Rest : PartsHoldState.Hold : gripState[3] == PartsHoldState.Hold ? PartsHoldState.Release : PartsHoldState.Rest;
								}
						}
						break;
				}
				// Runs even when the limb was numb and nothing changed.
				UpdateStatus();
		}

		/// <summary>
		/// Started by name from UpdateStatus. Setting pause also stops ApplyStamina, and setting
		/// moveState to Fall makes SetGrip ignore input and keeps UpdateStatus from starting a
		/// second fall.
		/// </summary>
		IEnumerator Fall (){
				print("Fall");
				SceneController sc = GameObject.Find("SceneController").GetComponent<SceneController>();
				gui.TouchControllerDisable();
				GameObject.Find("SceneController").GetComponent<ScoreKeeper>().attempt++;
				sc.Fall();
				MonoSingleton<MasterController>.instance.pause = true;
				moveState = MoveStyle.Fall;
				grip[0] = false;
				grip[1] = false;
				grip[2] = false;
				grip[3] = false;
				gripState[0] = PartsHoldState.Release;
				gripState[1] = PartsHoldState.Release;
				gripState[2] = PartsHoldState.Release;
				gripState[3] = PartsHoldState.Release;
				
				// The falling animation and scene handling get three seconds before the outcome is
				// decided.
				yield return new WaitForSeconds(3);
				// On these three stages at level 1, continuing costs one Rope, and with no rope
				// the game ends. In every other case TimeKeeper.Fall() decides whether the climber
				// may continue.
				if(MonoSingleton<MasterController>.instance.stageId == StageID.Watchman || MonoSingleton<MasterController>.instance.stageId == StageID.WoodSplitting || MonoSingleton<MasterController>.instance.stageId == StageID.Tower){
						if(MonoSingleton<MasterController>.instance.stageLevel == 1){
								if(MonoSingleton<PlayData>.instance.inventory[(int)Item.Rope] >= 1){
										MonoSingleton<PlayData>.instance.inventory[(int)Item.Rope]--;
										if(MonoSingleton<PlayData>.instance.inventory[(int)Item.Rope] <= 0){
												MonoSingleton<PlayData>.instance.inventory[(int)Item.Rope] = 0;
										}
										GameObject.Find("Label(RopeCounter)").GetComponent<ItemCounter>().UpdateCounter();
										MonoSingleton<PlayData>.instance.SavePlaydata();
										// The grips and Hold states set here are set again by
										// Respawn. moveState is set here because Respawn never
										// sets it.
										ik.ActivateIK();
										grip[0] = true;
										grip[1] = true;
										grip[2] = true;
										grip[3] = true;
										gripState[0] = PartsHoldState.Hold;
										gripState[1] = PartsHoldState.Hold;
										gripState[2] = PartsHoldState.Hold;
										gripState[3] = PartsHoldState.Hold;
										moveState = MoveStyle.FourPoint;
										Respawn();
								}else{
										sc.GameCheckout();
								}
						}else{
								if(GameObject.Find("SceneController").GetComponent<TimeKeeper>().Fall()){
										ik.ActivateIK();
										grip[0] = true;
										grip[1] = true;
										grip[2] = true;
										grip[3] = true;
										gripState[0] = PartsHoldState.Hold;
										gripState[1] = PartsHoldState.Hold;
										gripState[2] = PartsHoldState.Hold;
										gripState[3] = PartsHoldState.Hold;
										moveState = MoveStyle.FourPoint;
										Respawn();
								}else{
										sc.GameCheckout();
								}
						}
				}else{
						if(GameObject.Find("SceneController").GetComponent<TimeKeeper>().Fall()){
								ik.ActivateIK();
								grip[0] = true;
								grip[1] = true;
								grip[2] = true;
								grip[3] = true;
								gripState[0] = PartsHoldState.Hold;
								gripState[1] = PartsHoldState.Hold;
								gripState[2] = PartsHoldState.Hold;
								gripState[3] = PartsHoldState.Hold;
								moveState = MoveStyle.FourPoint;
								Respawn();
						}else{
								sc.GameCheckout();
						}
				}
		}

		/// <summary>
		/// Refills every limb, re-enables touch control, resets the TouchController, puts the
		/// avatar at the world origin, unpauses and sets all four limbs to Hold. It does not call
		/// UpdateStatus, so the caller must set moveState.
		/// </summary>
		public void Respawn (){
				print("PlayerController: Respawn");
				stamina[0] = 100f;
				stamina[1] = 100f;
				stamina[2] = 100f;
				stamina[3] = 100f;
				gui.TouchControllerActive();
				GetComponent<TouchController>().RestartCharactor();
				GameObject.Find("PlayerAvatar").transform.position = Vector3.zero;
				MonoSingleton<MasterController>.instance.pause = false;
				grip[0] = true;
				grip[1] = true;
				grip[2] = true;
				grip[3] = true;
				gripState[0] = PartsHoldState.Hold;
				gripState[1] = PartsHoldState.Hold;
				gripState[2] = PartsHoldState.Hold;
				gripState[3] = PartsHoldState.Hold;
				gui.GripStateChange();
		}
	/// <summary>
	/// With fallFree set, this returns before updating anything, including the GUI.
	/// </summary>
	public void UpdateStatus (){
				if(MonoSingleton<MasterController>.instance.fallFree){ return;}
				// Only the arms decide a fall, and leg grips do not matter. StartCoroutine runs
				// Fall up to its first yield, so moveState is already Fall when the checks below
				// run, and because none of them matches a state with both arms off, it stays Fall.
				if(!MonoSingleton<MasterController>.instance.fallFree && moveState != MoveStyle.Fall && !grip[0] && !grip[1]){ StartCoroutine("Fall");}
				// Each grip combination with at least one arm holding maps to one move style. The
				// states for both arms off are left to Fall.
				if(grip[0] && grip[1] && grip[2] && grip[3]){ moveState = MoveStyle.FourPoint;}
				if(grip[0] && grip[1] && !grip[2] && !grip[3]){ moveState = MoveStyle.TwoHand;}
				if(grip[0] && grip[1] && grip[2] && !grip[3]){ moveState = MoveStyle.TwoHand_LeftLeg;}
				if(grip[0] && grip[1] && !grip[2] && grip[3]){ moveState = MoveStyle.TwoHand_RightLeg;}
				if(grip[0] && !grip[1] && grip[2] && grip[3]){ moveState = MoveStyle.LeftHand_TwoLeg;}
				if(grip[0] && !grip[1] && !grip[2] && !grip[3]){ moveState = MoveStyle.LeftHand;}
				if(grip[0] && !grip[1] && grip[2] && !grip[3]){ moveState = MoveStyle.LeftHand_LeftLeg;}
				if(grip[0] && !grip[1] && !grip[2] && grip[3]){ moveState = MoveStyle.LeftHand_RightLeg;}
				if(!grip[0] && grip[1] && grip[2] && grip[3]){ moveState = MoveStyle.RightHand_TwoLeg;}
				if(!grip[0] && grip[1] && !grip[2] && !grip[3]){ moveState = MoveStyle.RightHand;}
				if(!grip[0] && grip[1] && !grip[2] && grip[3]){ moveState = MoveStyle.RightHand_RightLeg;}
				if(!grip[0] && grip[1] && grip[2] && !grip[3]){ moveState = MoveStyle.RightHand_LeftLeg;}
				gui.GripStateChange();
		}

	/// <summary>
	/// Sets the limb to Rest with the rest animation off. Unlike ChangeState, there is no Numbness
	/// check, so this also clears a numb limb.
	/// </summary>
	public void ControllerActive (BodyParts partsType){
				switch(partsType){
				case BodyParts.ArmLeft:
						ik.SetRestAnimation(BodyParts.ArmLeft, false);
						gripState[0] = PartsHoldState.Rest;
						break;
				case BodyParts.ArmRight:
						ik.SetRestAnimation(BodyParts.ArmRight, false);
						gripState[1] = PartsHoldState.Rest;
						break;
				case BodyParts.LegLeft:
						ik.SetRestAnimation(BodyParts.LegLeft, false);
						gripState[2] = PartsHoldState.Rest;
						break;
				case BodyParts.LegRight:
						ik.SetRestAnimation(BodyParts.LegRight, false);
						gripState[3] = PartsHoldState.Rest;
						break;

				}
		}

		/// <summary>
		/// Puts a limb into Rest with the rest animation on. A numb limb is left alone, so it still
		/// recovers only through ApplyStamina.
		/// </summary>
		public void ChangeState(BodyParts partsType){
				switch(partsType){
				case BodyParts.ArmLeft:
						if(gripState[0] != PartsHoldState.Numbness){
								ik.SetRestAnimation(BodyParts.ArmLeft, true);
								gripState[0] = PartsHoldState.Rest;
						}
						break;
				case BodyParts.ArmRight:
						if(gripState[1] != PartsHoldState.Numbness){
								ik.SetRestAnimation(BodyParts.ArmRight, true);
								gripState[1] = PartsHoldState.Rest;
						}
						break;
				case BodyParts.LegLeft:
						if(gripState[2] != PartsHoldState.Numbness){
								ik.SetRestAnimation(BodyParts.LegLeft, true);
								gripState[2] = PartsHoldState.Rest;
						}
						break;
				case BodyParts.LegRight:
						if(gripState[3] != PartsHoldState.Numbness){
								ik.SetRestAnimation(BodyParts.LegRight, true);
								gripState[3] = PartsHoldState.Rest;
						}
						break;
				}
		}
}
