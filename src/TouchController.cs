/*
 * Turns screen touches into positions for the climbing avatar's body and limb IK targets. At setup
 * it builds five draggable touch handles, five IK pivot objects with target children, four
 * reach-limit points and grip sensors, and hands those targets to the avatar's IK and root-motion
 * components. Each frame, a touch that begins on a handle claims it by finger id. Dragging that
 * finger across a "Wall" collider moves the handle, and a second ray from the handle's RayOrigin
 * picks the point the IK pivot goes to, after PartsLimit or BodyLimit clamps it to reach. Ending
 * the touch turns a gripping limb into a held one and reports the hold, while ReleaseMove lets the
 * body settle under whatever still holds on. Grip states and the move state live in the
 * PlayerController on the same object, which Start looks up before any of this runs.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {
	
	/// <summary>
	/// Supplies moveState, gripState, grip, holdPoint and restartPoint; Update, ReleaseMove,
	/// BodyLimit and RestartCharactor all read it, so Start must have found it first.
	/// </summary>
	PlayerController playerController;
	/// <summary>
	/// Indexed by touch fingerId; a slot holds the handle that finger grabbed and is set back to
	/// null when the touch ends. Start replaces any assigned array with five empty slots.
	/// </summary>
	public GameObject[] interfaceTouch;
	/// <summary>
	/// Slot order is body, left arm, right arm, left leg, right leg; Update indexes it with a
	/// part's integer value, so the BodyParts order must match this layout.
	/// </summary>
	public GameObject[] interfaceIK;
	/// <summary>
	/// Left arm, right arm, left leg and right leg limit points, parented under the body IK target
	/// so they follow the body; PartsLimit measures limb reach from their world positions.
	/// </summary>
	Transform[] limitTarget;
	/// <summary>
	/// Only the two legs get an IKdirectionController, left at 0 and right at 1; each is switched
	/// on only while that leg's handle is dragged.
	/// </summary>
	IKdirectionController[] ikd;
	/// <summary>
	/// isDrag is one flag for all fingers, so any touch that ends on a handle clears it; isBodyDrag
	/// marks that the body handle is held.
	/// </summary>
	public bool isDrag, isBodyDrag;
	/// <summary>
	/// When true, the body pivot no longer turns to face the wall triangle under it, and a notice
	/// is printed instead.
	/// </summary>
	public bool sideLimit;
	/// <summary>
	/// Reach used by BodyLimit and ReleaseMove; a body point farther than this from the chosen
	/// gripping hand is pulled back onto a sphere of this radius around it.
	/// </summary>
	public float armLength = 0.45f;
	/// <summary>
	/// Used as a per-second rate in Lerp factors, not as an acceleration: at 60 frames it gives
	/// about 9.8 × 0.0167 ≈ 0.16, and Vector3.Lerp clamps anything above 1, so on frames longer
	/// than about 0.1 s the body snaps to its target.
	/// </summary>
	public float fallVelocity = 9.8f;
	/// <summary>
	/// Height offsets for BodyLimit: [0] and [1] are added to a gripping leg's height for the upper
	/// and lower body bounds, while [2] and [3] are subtracted from the higher hand when no leg
	/// grips.
	/// </summary>
	public float[] limitOffset;
	public LayerMask bodyLayer;
	/// <summary>
	/// Order matters here: limitTarget must exist before SetupPlayerAvator fills it, and
	/// limitOffset is written only after setup, overriding any inspector values.
	/// </summary>
	void Start () {
		playerController = GetComponent<PlayerController>();
		interfaceTouch = new GameObject[5];
		limitTarget = new Transform[4];
		SetupPlayerAvator();
		limitOffset = new float[4]{1.2f, 0.45f, 0.1f, 0.72f};
		// Mask with only bit 12 set, the layer the body handle's wall probe in Update is cast
		// against.
		bodyLayer = (1 << 12);
	}
	/// <summary>
	/// Setups the player avator.
	/// </summary>
	public void SetupPlayerAvator(){
		// Each of the five passes creates an unnamed IK pivot with an "IKtarget" child, then the
		// switch builds that slot's touch handle: a TouchInterface, a trigger sphere and a
		// "RayOrigin" child. RayOrigin sits at the negated handle offset and two units back on
		// local z, so the later probe ray starts behind the handle, shifted back toward the limb's
		// own point. The pivot start positions set here are the same values RestartCharactor
		// writes back into restartPoint.
		interfaceIK = new GameObject[5];
		GameObject[] ikTarget = new GameObject[5];
		ikd = new IKdirectionController[2];
		for(int i=0; i<5; i++){
			interfaceIK[i] = new GameObject();
			ikTarget[i] = new GameObject("IKtarget");
			ikTarget[i].transform.parent = interfaceIK[i].transform;
			switch(i){
			case 0:
				GameObject bodyRobj = new GameObject("InterfaceTouch(body)");
				bodyRobj.transform.position = new Vector3(0.78f, 0, 4.15f);
				bodyRobj.tag = "TouchCollider";
				bodyRobj.layer = 9;
				TouchInterface bodyRtouch = bodyRobj.AddComponent<TouchInterface>();
				bodyRtouch.bodyParts = BodyParts.Body;
				bodyRtouch.offset = new Vector3(0.68f,-0.20f,0);
				SphereCollider bodyR = bodyRobj.AddComponent<SphereCollider>();
				bodyR.isTrigger = true;
				bodyR.radius = 0.45f;
				GameObject bodyRayOrigin = new GameObject("RayOrigin");
				bodyRayOrigin.transform.parent = bodyRobj.transform;
				bodyRayOrigin.transform.localPosition = new Vector3(-0.68f,0.2f,-2f);

				// The body pivot shares z 4.15 with every handle; its target is nudged down and
				// back and tilted ten degrees.
				interfaceIK[0].gameObject.name = "InterfaceIK(Body)";
				interfaceIK[0].transform.position = new Vector3(0,0.38f,4.15f);
				ikTarget[0].transform.localPosition = new Vector3(0,-0.2f,-0.2f);
				ikTarget[0].transform.localEulerAngles = new Vector3(-10,0,0);
				bodyRtouch.ikTarget = interfaceIK[0].gameObject;

				// The four limiters hang off the body's IK target, so the limb limits move and
				// turn with the body rather than staying at these start positions.
				GameObject bodyLimitL = new GameObject("ikLimiter(ArmLeft)");//左腕可動域
				bodyLimitL.transform.parent = ikTarget[0].transform;
				bodyLimitL.transform.localPosition = new Vector3(-0.35f,0.35f,0.1f);
				limitTarget[0] = bodyLimitL.transform;
				
				GameObject bodyLimitR = new GameObject("ikLimiter(ArmRight)");//右腕可動域
				bodyLimitR.transform.parent = ikTarget[0].transform;
				bodyLimitR.transform.localPosition = new Vector3(0.35f,0.35f,0.1f);
				limitTarget[1] = bodyLimitR.transform;
				
				GameObject bodyLimitLL = new GameObject("ikLimiter(LegLeft)");//左足可動域
				bodyLimitLL.transform.parent = ikTarget[0].transform;
				bodyLimitLL.transform.localPosition = new Vector3(-0.25f,-0.5f,0.1f);
				limitTarget[2] = bodyLimitLL.transform;
				
				GameObject bodyLimitRL = new GameObject("ikLimiter(LegRight)");//右足可動域
				bodyLimitRL.transform.parent = ikTarget[0].transform;
				bodyLimitRL.transform.localPosition = new Vector3(0.25f,-0.5f,0.15f);
				limitTarget[3] = bodyLimitRL.transform;
				break;
			case 1:
				GameObject lobj = new GameObject("InterfaceTouch(ArmLeft)");
				lobj.transform.position = new Vector3(-0.80f, 0.20f, 4.15f);
				lobj.tag = "TouchCollider";
				lobj.layer = 9;
				TouchInterface ltouch = lobj.AddComponent<TouchInterface>();
				ltouch.bodyParts = BodyParts.ArmLeft;
				ltouch.offset = new Vector3(-0.73f, -0.83f, 0);
				SphereCollider lt = lobj.AddComponent<SphereCollider>();
				lt.isTrigger = true;
				lt.radius = 0.4f;
				GameObject rayOrigin = new GameObject("RayOrigin");
				rayOrigin.transform.parent = lobj.transform;
				rayOrigin.transform.localPosition = new Vector3(0.73f, 0.83f, -2);
				
				interfaceIK[1].gameObject.name = "InterfaceIK(ArmLeft)";
				interfaceIK[1].gameObject.layer = 9;
				interfaceIK[1].transform.position = new Vector3(-0.25f,0.4f,4.15f);
				ikTarget[1].transform.localEulerAngles = new Vector3(-90,10,-90+ 89.9f);
				ikTarget[1].transform.localPosition = new Vector3(0 ,0 , 0);
				ltouch.ikTarget = interfaceIK[1].gameObject;
				
				//GripSensor for Arm left
				GameObject lGrip = new GameObject("GripSensor(ArmLeft)");
				// Each grip sensor is a small trigger box; the kinematic Rigidbody without gravity
				// lets its trigger report contacts without physics moving the object.
				BoxCollider colL = lGrip.AddComponent<BoxCollider>();
				colL.center = new Vector3(-0.1f,0f,0.02f);
				colL.size = new Vector3(0.1f, 0.1f, 0.1f);
				colL.isTrigger = true;
				lGrip.AddComponent<Rigidbody>();
				lGrip.rigidbody.isKinematic = true;
				lGrip.rigidbody.useGravity = false;
				lGrip.tag = "GripSensor";
				lGrip.layer = 9;
				GripSensor lGripSensor = lGrip.AddComponent<GripSensor>();
				lGripSensor.bodyParts = BodyParts.ArmLeft;
				break;
			case 2:
				GameObject robj = new GameObject("InterfaceTouch(ArmRight)");
			    robj.transform.position = new Vector3(0.8f, 0.2f, 4.15f);
				robj.tag = "TouchCollider";
				robj.layer = 9;
				TouchInterface rtouch = robj.AddComponent<TouchInterface>();
				rtouch.bodyParts = BodyParts.ArmRight;
				rtouch.offset = new Vector3(0.73f, -0.83f, 0);
				SphereCollider rt = robj.AddComponent<SphereCollider>();
				rt.isTrigger = true;
				rt.radius = 0.4f;
				rayOrigin = new GameObject("RayOrigin");
				rayOrigin.transform.parent = robj.transform;
				rayOrigin.transform.localPosition = new Vector3(-0.73f, 0.83f, -2);

				interfaceIK[2].gameObject.name = "InterfaceIK(ArmRight)";
				interfaceIK[2].gameObject.layer = 9;
				interfaceIK[2].transform.position = new Vector3(0.25f,0.4f,4.15f);
				ikTarget[2].transform.localEulerAngles = new Vector3(-90,-10,-90+ 89.9f);
				ikTarget[2].transform.localPosition = new Vector3(0 ,0 , 0);
				rtouch.ikTarget = interfaceIK[2].gameObject;

				//GripSensor for Arm right
				GameObject rGrip = new GameObject("GripSensor(ArmRight)");
				BoxCollider colR = rGrip.AddComponent<BoxCollider>();
				colR.center = new Vector3(-0.1f,0f,0.02f);
				colR.size = new Vector3(0.1f, 0.1f, 0.1f);
				colR.isTrigger = true;
				rGrip.AddComponent<Rigidbody>();
				rGrip.rigidbody.isKinematic = true;
				rGrip.rigidbody.useGravity = false;
				rGrip.tag = "GripSensor";
				rGrip.layer = 9;
				GripSensor rGripSensor = rGrip.AddComponent<GripSensor>();
				rGripSensor.bodyParts = BodyParts.ArmRight;
				break;
			case 3:
				GameObject lrobj = new GameObject("InterfaceTouch(LegLeft)");
				lrobj.transform.position = new Vector3(-0.68f, -1.38f, 4.15f);
				lrobj.tag = "TouchCollider";
				lrobj.layer = 9;
				TouchInterface lrtouch = lrobj.AddComponent<TouchInterface>();
				lrtouch.bodyParts = BodyParts.LegLeft;
				lrtouch.offset = new Vector3(-0.53f, -0.83f, 0);
				SphereCollider lrt = lrobj.AddComponent<SphereCollider>();
				lrt.isTrigger = true;
				lrt.radius = 0.4f;
				rayOrigin = new GameObject("RayOrigin");
				rayOrigin.transform.parent = lrobj.transform;
				rayOrigin.transform.localPosition = new Vector3(0.53f, 0.83f, -2);
				
				interfaceIK[3].gameObject.name = "InterfaceIK(LegLeft)";
				interfaceIK[3].gameObject.layer = 9;
				interfaceIK[3].transform.position = new Vector3(-0.18f,-0.8f,4.15f);
				ikTarget[3].transform.localEulerAngles = new Vector3(45,-10,10);
				ikTarget[3].transform.localPosition = new Vector3(0 ,0 , -0.1f);
				lrtouch.ikTarget = interfaceIK[3].gameObject;
				// The direction controller sits on the leg's IK pivot; Update enables it only
				// between the Began and Ended phases of a touch on this leg.
				ikd[0] = interfaceIK[3].AddComponent<IKdirectionController>();
				ikd[0].bodyParts = BodyParts.LegLeft;

				//GripSensor for Leg left
				GameObject LLGrip = new GameObject("GripSensor(LegLeft)");
				BoxCollider colLL = LLGrip.AddComponent<BoxCollider>();
				colLL.center = new Vector3(0,-0.05f,0.04f);
				colLL.size = new Vector3(0.15f, 0.1f, 0.1f);
				colLL.isTrigger = true;
				LLGrip.AddComponent<Rigidbody>();
				LLGrip.rigidbody.isKinematic = true;
				LLGrip.rigidbody.useGravity = false;
				LLGrip.tag = "GripSensor";
				LLGrip.layer = 9;
				GripSensor LLGripSensor = LLGrip.AddComponent<GripSensor>();
				LLGripSensor.bodyParts = BodyParts.LegLeft;
				break;
			case 4:
				GameObject rrobj = new GameObject("InterfaceTouch(LegRight)");
				rrobj.transform.position = new Vector3(0.68f, -1.38f, 4.15f);
				rrobj.tag = "TouchCollider";
				rrobj.layer = 9;
				TouchInterface rrtouch = rrobj.AddComponent<TouchInterface>();
				rrtouch.bodyParts = BodyParts.LegRight;
				rrtouch.offset = new Vector3(0.53f, -0.83f, 0);
				SphereCollider rrt = rrobj.AddComponent<SphereCollider>();
				rrt.isTrigger = true;
				rrt.radius = 0.4f;
				rayOrigin = new GameObject("RayOrigin");
				rayOrigin.transform.parent = rrobj.transform;
				rayOrigin.transform.localPosition = new Vector3(-0.53f, 0.83f, -2);
				
				interfaceIK[4].gameObject.name = "InterfaceIK(LegRight)";
				interfaceIK[4].gameObject.layer = 9;
				interfaceIK[4].transform.position = new Vector3(0.18f,-0.8f,4.15f);
				ikTarget[4].transform.localEulerAngles = new Vector3(45,10,-10);
				ikTarget[4].transform.localPosition = new Vector3(0, 0, -0.1f);
				rrtouch.ikTarget = interfaceIK[4].gameObject;
				ikd[1] = interfaceIK[4].AddComponent<IKdirectionController>();
				ikd[1].bodyParts = BodyParts.LegRight;
				
				//GripSensor for Leg Right
				GameObject RLGrip = new GameObject("GripSensor(LegRight)");
				BoxCollider colRL = RLGrip.AddComponent<BoxCollider>();
				colRL.center = new Vector3(0,0.05f,0.04f);
				colRL.size = new Vector3(0.15f, 0.1f, 0.1f);
				colRL.isTrigger = true;
				RLGrip.tag = "GripSensor";
				RLGrip.layer = 9;
				RLGrip.AddComponent<Rigidbody>();
				RLGrip.rigidbody.isKinematic = true;
				RLGrip.rigidbody.useGravity = false;
				GripSensor RLGripSensor = RLGrip.AddComponent<GripSensor>();
				RLGripSensor.bodyParts = BodyParts.LegRight;
				break;
			}	
		}

		//set IK guidance
		IK playerIK = GameObject.Find("PlayerAvatar").GetComponent<IK>();
		// A scene object named "PlayerAvatar" with an IK component must exist, or this lookup
		// throws; the avatar's body, hands and feet then follow the five IK targets in the same
		// order as interfaceIK.
		playerIK.bodyObj = ikTarget[0].transform;
		playerIK.leftHandObj = ikTarget[1].transform;
		playerIK.rightHandObj = ikTarget[2].transform;
		playerIK.leftFootObj = ikTarget[3].transform;
		playerIK.rightFootObj = ikTarget[4].transform;

		//set root motion target
		if(MonoSingleton<MasterController>.instance.debug)print("RootMotionController setup");
		// The RootMotionController lookup relies on the same "PlayerAvatar" object.
		RootMotionController rm = GameObject.Find("PlayerAvatar").GetComponent<RootMotionController>();
		// Root-motion IK starts disabled, and only the two foot targets are shared with it.
		rm.ikActive = false;
		rm.leftLegPos = ikTarget[3].transform;
		rm.rightLegPos = ikTarget[4].transform;

		//Setup LookIK Target
		GameObject lookTarget = new GameObject();
		// The look target is parented to the body pivot one unit above it in local space, so the
		// head direction follows the body handle.
		playerIK.lookAtObj = lookTarget.transform;
		playerIK.lookAtObj.name = "LookTarget";
		playerIK.lookAtObj.parent = interfaceIK[0].transform;
		playerIK.lookAtObj.localPosition = new Vector3(0,1,0);
	}
	/// <summary>
	/// Moves the five IK pivots to PlayerController.restartPoint, then resets those points to the
	/// start positions from SetupPlayerAvator. A second restart with no new checkpoint therefore
	/// returns to the start pose. The touch handles are not moved, and restartPoint needs at least
	/// five entries.
	/// </summary>
	public void RestartCharactor(){
		print("RestartCharactor");
		interfaceIK[0].transform.position = playerController.restartPoint[0];
		interfaceIK[1].transform.position = playerController.restartPoint[1];
		interfaceIK[2].transform.position = playerController.restartPoint[2];
		interfaceIK[3].transform.position = playerController.restartPoint[3];
		interfaceIK[4].transform.position = playerController.restartPoint[4];

		playerController.restartPoint[0] = new Vector3(0,0.38f,4.15f);
		playerController.restartPoint[1] = new Vector3(-0.25f,0.4f,4.15f);
		playerController.restartPoint[2] = new Vector3(0.25f,0.4f,4.15f);
		playerController.restartPoint[3] = new Vector3(-0.18f,-0.8f,4.15f);
		playerController.restartPoint[4] = new Vector3(0.18f,-0.8f,4.15f);
	}
	void  Update () {
		// While falling, the body pivot drops 0.4 units every frame, independent of frame time.
		if(playerController.moveState == MoveStyle.Fall){
			interfaceIK[0].transform.position = new Vector3(interfaceIK[0].transform.position.x, interfaceIK[0].transform.position.y - 0.4f,interfaceIK[0].transform.position.z);
		}
		// ReleaseMove runs when nothing is dragged. It also runs during a drag when the avatar
		// hangs from one hand, or from a hand and the leg on the same side, so the body keeps
		// settling under that support.
		if(isDrag == false){
			ReleaseMove();
		}
		else if(playerController.moveState == MoveStyle.LeftHand || playerController.moveState == MoveStyle.RightHand ){
			ReleaseMove();
		}
		else if(playerController.moveState == MoveStyle.LeftHand_LeftLeg || playerController.moveState == MoveStyle.RightHand_RightLeg){
			ReleaseMove();
		}

		for(int n=0; n<Input.touchCount; n++){
			Touch t = Input.GetTouch(n);
			// A handle is kept under the finger's id, which stays the same while other fingers lift;
			// fingers beyond the five slots grab nothing.
			int i = t.fingerId;
			if(i >= interfaceTouch.Length){ continue; }
			// Requires a camera tagged as main; the ray goes from the touch's screen point into
			// the scene.
			Ray ray = Camera.main.ScreenPointToRay(t.position);
			int layerMask = 1 << 10;
			layerMask =  ~layerMask;//めんどーくさなるので指Rayのみ(10)レイヤーは検知しないように
			switch(t.phase){
			case TouchPhase.Began:
				RaycastHit hit;
				// A touch only grabs a handle when it begins on a "TouchCollider". The handle is
				// stored under the touch's finger id.
				if(Physics.Raycast(ray,out hit, Mathf.Infinity, layerMask)){
					if(hit.collider.tag == "TouchCollider"){
						interfaceTouch[i] = hit.collider.gameObject;
						// The TouchInterface is marked as dragged for the whole time this finger
						// owns it.
						interfaceTouch[i].GetComponent<TouchInterface>().isDrag = true;
						isDrag = true;
						if(interfaceTouch[i].GetComponent<TouchInterface>().bodyParts == BodyParts.Body){
							isBodyDrag = true;
						}
						TouchInterface touchtmp = interfaceTouch[i].GetComponent<TouchInterface>();
						if(touchtmp.bodyParts == BodyParts.LegLeft){
							ikd[0].ikActive = true;
						}
						if(touchtmp.bodyParts == BodyParts.LegRight){
							ikd[1].ikActive = true;
						}
						// Per limb, gripState indices 0 to 3 are left arm, right arm, left leg and
						// right leg. Hold becomes Grip. Otherwise a limb in Rest is first passed
						// to ControllerActive, and any state except Numbness becomes Release, so a
						// numb limb keeps its state. A body grab changes no grip state.
						switch(touchtmp.bodyParts){
						case BodyParts.ArmLeft:
							if(playerController.gripState[0] == PartsHoldState.Hold){
								playerController.gripState[0] = PartsHoldState.Grip;
							}else{
								if(playerController.gripState[0] == PartsHoldState.Rest){
									playerController.ControllerActive(BodyParts.ArmLeft);
								}
								if(playerController.gripState[0] != PartsHoldState.Numbness){
									playerController.gripState[0] = PartsHoldState.Release;
								}
							}
							break;
						case BodyParts.ArmRight:
							if(playerController.gripState[1] == PartsHoldState.Hold){
								playerController.gripState[1] = PartsHoldState.Grip;
							}else{
								if(playerController.gripState[1] == PartsHoldState.Rest){
									playerController.ControllerActive(BodyParts.ArmRight);
								}
								if(playerController.gripState[1] != PartsHoldState.Numbness){
									playerController.gripState[1] = PartsHoldState.Release;
								}
							}
							break;
						case BodyParts.LegLeft:
							if(playerController.gripState[2] == PartsHoldState.Hold){
								playerController.gripState[2] = PartsHoldState.Grip;
							}else{
								if(playerController.gripState[2] == PartsHoldState.Rest){
									playerController.ControllerActive(BodyParts.LegLeft);
								}
								if(playerController.gripState[2] != PartsHoldState.Numbness){
									playerController.gripState[2] = PartsHoldState.Release;
								}
							}
							break;
						case BodyParts.LegRight:
							if(playerController.gripState[3] == PartsHoldState.Hold){
								playerController.gripState[3] = PartsHoldState.Grip;
							}else{
								if(playerController.gripState[3] == PartsHoldState.Rest){
									playerController.ControllerActive(BodyParts.LegRight);
								}
								if(playerController.gripState[3] != PartsHoldState.Numbness){
									playerController.gripState[3] = PartsHoldState.Release;
								}
							}
							break;
						}
						// UpdateStatus is called once after the switch, for body and limb grabs
						// alike.
						playerController.UpdateStatus();
					}
				}
				break;
			case TouchPhase.Moved:
				// Moved casts through all layers up to 100 units and acts on every "Wall" hit in
				// the order RaycastAll returns them, so with several wall colliders on the ray the
				// last one processed decides. A finger that grabbed no handle does nothing.
				RaycastHit[] hits = Physics.RaycastAll(ray.origin,ray.direction,100);
				for(int k=0; k<hits.Length; k++){
					hit = hits[k];
					if(hit.collider.tag == "Wall"){
						if(interfaceTouch[i] != null){
							interfaceTouch[i].transform.position = hit.point;
							RaycastHit result;
							// Limb handles probe layer 11 and the body handle probes layer 12,
							// from RayOrigin along its forward axis for up to 20 units; with no
							// hit there, the IK pivot stays where it was.
							int layerTmp = 1 << 11;
							if(interfaceTouch[i].GetComponent<TouchInterface>().bodyParts == BodyParts.Body){
								layerTmp = 1 << 12;
							}
							if(Physics.Raycast(interfaceTouch[i].transform.FindChild("RayOrigin").transform.position,interfaceTouch[i].transform.FindChild("RayOrigin").transform.forward,out result,20,layerTmp)){
								if(interfaceTouch[i].GetComponent<TouchInterface>().bodyParts == BodyParts.Body){
									// The body pivot eases toward the clamped point with factor
									// deltaTime × 10, about 0.17 at 60 frames, instead of jumping
									// to it.
									interfaceIK[(int)interfaceTouch[i].GetComponent<TouchInterface>().bodyParts].transform.position =  Vector3.Lerp(interfaceIK[(int)interfaceTouch[i].GetComponent<TouchInterface>().bodyParts].transform.position, BodyLimit(result.point), Time.deltaTime * 10);
									try{
										// If the hit collider is not a MeshCollider, the cast
										// yields null and the next line throws into the catch,
										// which only prints the collider's name; the position set
										// above is kept.
										MeshCollider meshCollider = result.collider as MeshCollider;
										Mesh mesh = meshCollider.sharedMesh;
										var vertices = mesh.vertices;
										var tri = mesh.triangles;
										// triangleIndex selects three consecutive entries of the
										// triangle list; the vertices are in mesh space and are
										// turned into world points below.
										Vector3 p0 = vertices[tri[result.triangleIndex * 3 + 0]];
										Vector3 p1 = vertices[tri[result.triangleIndex * 3 + 1]];
										Vector3 p2 = vertices[tri[result.triangleIndex * 3 + 2]];
										Transform hittedT = result.collider.transform;
										p0 = hittedT.TransformPoint(p0);
										p1 = hittedT.TransformPoint(p1);
										p2 = hittedT.TransformPoint(p2);
										if(sideLimit){
											print ("未処理）左右の可動リミット計算をinverseモードで計算し直せば左側の範囲の斑を解消できる");
										}
										if(!sideLimit){
											// GetNormal(p1,p0,p2) crosses p0−p1 with p2−p1, and
											// LookRotation turns the body pivot toward that face.
											// The Slerp factor is Time.time × 0.1, which Slerp
											// clamps at 1 after ten seconds of play, so from then
											// on the turn is immediate.
											interfaceIK[0].transform.localRotation = Quaternion.Slerp(interfaceIK[(int)interfaceTouch[i].GetComponent<TouchInterface>().bodyParts].transform.localRotation, Quaternion.LookRotation(GetNormal(p1,p0,p2)),Time.time*0.1f);
										}
										if(MonoSingleton<MasterController>.instance.debug){
											Debug.DrawLine(p0, p1);
											Debug.DrawLine(p1, p2);
											Debug.DrawLine(p2, p0);
										}
									}catch{
										print("error :"+ result.collider.gameObject.name);
									}
								}else{	
									// A limb's gripState index is its part value minus one,
									// because interfaceIK slot 0 is the body. A limb in Numbness
									// ignores the drag; otherwise its pivot is placed directly at
									// the PartsLimit result, without easing.
									if(playerController.gripState[(int)interfaceTouch[i].GetComponent<TouchInterface>().bodyParts-1] != PartsHoldState.Numbness){//麻痺じゃないなら
										interfaceIK[(int)interfaceTouch[i].GetComponent<TouchInterface>().bodyParts].transform.position = PartsLimit(interfaceTouch[i].GetComponent<TouchInterface>().bodyParts, result.point);
									}
								}
							}
						}
					}
				}
				break;
			case TouchPhase.Ended:
				// An ending touch that grabbed no handle is ignored.
				if(interfaceTouch[i] != null){
					TouchInterface touchtmp = interfaceTouch[i].GetComponent<TouchInterface>();
					touchtmp.RemovePosition();
					touchtmp.isDrag = false;

					//ホバー状態かつ対象が既存のHoldPointにあるならholdpointを更新
					ScoreKeeper scoreKeeper = GameObject.Find("SceneController").GetComponent<ScoreKeeper>();
					// A limb still in Grip when released becomes Hold, and if PlayerController has
					// a hold point for it, that hold's id goes to ScoreKeeper.ApplyHold; any other
					// state is passed to ChangeState.
					switch(touchtmp.bodyParts){
					case BodyParts.ArmLeft:
						if(playerController.gripState[0] == PartsHoldState.Grip){
							playerController.gripState[0] = PartsHoldState.Hold;
							if(playerController.holdPoint[0] != null){
								scoreKeeper.ApplyHold(playerController.holdPoint[0].gameObject.GetComponent<HoldPoint>().holdPointId);
							}
						}else{
							playerController.ChangeState(BodyParts.ArmLeft);
						}
						break;
					case BodyParts.ArmRight:
						if(playerController.gripState[1] == PartsHoldState.Grip){
							playerController.gripState[1] = PartsHoldState.Hold;
							if(playerController.holdPoint[1] != null){
								scoreKeeper.ApplyHold(playerController.holdPoint[1].gameObject.GetComponent<HoldPoint>().holdPointId);
							}
						}else{
							playerController.ChangeState(BodyParts.ArmRight);
						}
						break;
					case BodyParts.LegLeft:
						if(playerController.gripState[2] == PartsHoldState.Grip){
							playerController.gripState[2] = PartsHoldState.Hold;
							if(playerController.holdPoint[2] != null){
								scoreKeeper.ApplyHold(playerController.holdPoint[2].gameObject.GetComponent<HoldPoint>().holdPointId);
							}
						}else{
							playerController.ChangeState(BodyParts.LegLeft);
						}
						break;
					case BodyParts.LegRight:
						if(playerController.gripState[3] == PartsHoldState.Grip){
							playerController.gripState[3] = PartsHoldState.Hold;
							if(playerController.holdPoint[3] != null){
								scoreKeeper.ApplyHold(playerController.holdPoint[3].gameObject.GetComponent<HoldPoint>().holdPointId);
							}
						}else{
							playerController.ChangeState(BodyParts.LegRight);
						}
						break;
					}
					playerController.UpdateStatus();

					// Leg direction control ends with the drag. The isDrag clear below happens
					// even if another finger still holds a handle.
					if(touchtmp.bodyParts == BodyParts.LegLeft){
						ikd[0].ikActive = false;
					}
					if(touchtmp.bodyParts == BodyParts.LegRight){
						ikd[1].ikActive = false;
					}

					if(interfaceTouch[i].GetComponent<TouchInterface>().bodyParts == BodyParts.Body){
						isBodyDrag = false;
					}
					isDrag = false;
					interfaceTouch[i] = null;
				}
				break;
			}
		}
	}
	/// <summary>
	/// Keeps a limb within a sphere around its limiter, radius 0.68 for arms and 0.45 for legs.
	/// Beyond the radius the point is pulled onto the sphere: with the limiter at (0,0,0) and a hit
	/// at (1.36,0,0), dist is 1.36, t = 0.68/1.36 = 0.5 and the result is (0.68,0,0). Inside, the
	/// hit is returned unchanged. Update passes only limb parts, and dist ≥ radius &gt; 0 keeps the
	/// division safe.
	/// </summary>
	public Vector3 PartsLimit(BodyParts partsType, Vector3 hitPos){
		Vector3 setPos = hitPos;
		Vector3 limitPos = Vector3.zero;
		float radius = 0;
		switch(partsType){
		case BodyParts.ArmLeft:
			limitPos = limitTarget[0].position;
			radius = 0.68f;
			break;
		case BodyParts.ArmRight:
			limitPos = limitTarget[1].position;
			radius = 0.68f;
			break;
		case BodyParts.LegLeft:
			limitPos = limitTarget[2].position;
			radius = 0.45f;
			break;
		case BodyParts.LegRight:
			limitPos = limitTarget[3].position;
			radius = 0.45f;
			break;
		}
		float dist = Vector3.Distance(hitPos, limitPos);
		if(dist >= radius){
			setPos = Vector3.Lerp(limitPos, hitPos, radius/dist);
		}
		return setPos;
	}
	/// <summary>
	/// Pulls the body pivot toward a hanging point below the supporting hand or hands, at
	/// fallVelocity × deltaTime per frame. FourPoint and the mixed states at the end leave it
	/// alone.
	/// </summary>
	public void ReleaseMove(){
		Vector3 releasePos = Vector3.zero;
		switch(playerController.moveState){
		case MoveStyle.FourPoint:
			//何もしない
			break;
		case MoveStyle.TwoHand:
			// Example: hands at (-0.25,1.0,4.15) and (0.25,1.2,4.15) give midpoint x 0 and the
			// higher hand's y of 1.2; minus 0.45, the body eases toward (0,0.75,4.15).
			releasePos = (interfaceIK[1].transform.position + interfaceIK[2].transform.position) / 2f;
			releasePos.y = interfaceIK[1].transform.position.y > interfaceIK[2].transform.position.y ? interfaceIK[1].transform.position.y: interfaceIK[2].transform.position.y;
			releasePos.y = releasePos.y - 0.45f;
			interfaceIK[0].transform.position = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, fallVelocity * Time.deltaTime);
			break;
		case MoveStyle.LeftHand:
			releasePos = interfaceIK[1].transform.position;
			releasePos.y = releasePos.y - 0.45f;
			interfaceIK[0].transform.position = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, fallVelocity * Time.deltaTime);
			break;
		case MoveStyle.RightHand:
			releasePos = interfaceIK[2].transform.position;
			releasePos.y = releasePos.y - 0.45f;
			interfaceIK[0].transform.position = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, fallVelocity * Time.deltaTime);
			break;
		case MoveStyle.LeftHand_LeftLeg:
			// releasePos starts at zero and takes x and z from the left hand, with y 0.45 below
			// it. dist is therefore that 0.45 gap, so with armLength 0.45 the ratio is 1 and the
			// first Lerp returns releasePos. A larger ratio is clamped to 1; a smaller one stops
			// partway from the body.
			releasePos.x = interfaceIK[1].transform.position.x;
			releasePos.z = interfaceIK[1].transform.position.z;
			releasePos.y = interfaceIK[1].transform.position.y - 0.45f;
			float dist = Vector3.Distance(releasePos, interfaceIK[1].transform.position);//0.52f
			releasePos = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, armLength/dist);
			interfaceIK[0].transform.position = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, fallVelocity * Time.deltaTime);
			break;
		case MoveStyle.RightHand_RightLeg:
			// Mirrors the left-hand case using the right hand.
			releasePos.x = interfaceIK[2].transform.position.x;
			releasePos.z = interfaceIK[2].transform.position.z;
			releasePos.y = interfaceIK[2].transform.position.y - 0.45f;
			float dist2 = Vector3.Distance(releasePos, interfaceIK[2].transform.position);//0.52f
			releasePos = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, armLength/dist2);
			interfaceIK[0].transform.position = Vector3.Lerp(interfaceIK[0].transform.position, releasePos, fallVelocity * Time.deltaTime);
			break;
		case MoveStyle.TwoHand_LeftLeg:
			break;
		case MoveStyle.TwoHand_RightLeg:
			break;
		case MoveStyle.LeftHand_RightLeg:
			break;
		case MoveStyle.LeftHand_TwoLeg:
			break;
		case MoveStyle.RightHand_LeftLeg:
			break;
		case MoveStyle.RightHand_TwoLeg:
			break;
		}
	}
	/// <summary>
	/// Returns where the body may go for a wall point, chosen by which limbs grip. grip[0] and
	/// grip[1] are the arms and grip[2] and grip[3] the legs, matching posArmLeg. With no arm
	/// gripping, the hit point comes back unchanged.
	/// </summary>
	public Vector3 BodyLimit(Vector3 hitPos){
		Vector3 setPos = hitPos;
		Vector3[] posArmLeg = new Vector3[4]{interfaceIK[1].transform.position, interfaceIK[2].transform.position, interfaceIK[3].transform.position, interfaceIK[4].transform.position};

		float dist = Vector3.Distance(hitPos, posArmLeg[0]);//左腕との距離
		float dist2 = Vector3.Distance(hitPos, posArmLeg[1]);//右腕
		float hoverMax = 0;
		float hoverMin = 0;
		// Both arms: the height is first kept between the lower leg + limitOffset[1] and the
		// higher leg + limitOffset[0]; legs at y −0.8 and −0.6 give −0.35 to 0.6. The one-leg and
		// no-leg cases below then apply their own bounds.
		if(playerController.grip[0]&&playerController.grip[1]){
			//wallに触った高さが掴んでいる腕より高い場合，低すぎる場合は高さ補正
			if(posArmLeg[2].y > posArmLeg[3].y){
				hoverMax = posArmLeg[2].y + limitOffset[0];
				hoverMin = posArmLeg[3].y + limitOffset[1];
			}else{
				hoverMax = posArmLeg[3].y + limitOffset[0];
				hoverMin = posArmLeg[2].y + limitOffset[1];
			}
			if(setPos.y >= hoverMax){//hit範囲制限
				setPos.y = hoverMax;
			}
			if(setPos.y <= hoverMin){
				setPos.y = hoverMin;
			}
			// Both legs as well: only when the point is at least armLength from both hands is it
			// pulled onto the armLength sphere of the nearer hand; dist ≥ armLength keeps the
			// division safe.
			if(playerController.grip[2]&&playerController.grip[3]){
				if(dist>=armLength && dist2 >=armLength){
					//片腕グリップのみ，両足グリップの長さ制限
					if(dist < dist2){
						setPos = Vector3.Lerp(posArmLeg[0],setPos,armLength/dist);
					}else{
						setPos = Vector3.Lerp(posArmLeg[1],setPos,armLength/dist2);
					}
				}
			}else if(playerController.grip[2]&&!playerController.grip[3]){
				// One leg: the bounds come from that leg alone and are tested on the raw hit
				// height, then the same nearer-hand reach limit applies.
				hoverMax = posArmLeg[2].y + limitOffset[0];
				hoverMin = posArmLeg[2].y + limitOffset[1];
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist>=armLength && dist2 >=armLength){
					//片腕グリップのみ，両足グリップの長さ制限
					if(dist < dist2){
						setPos = Vector3.Lerp(posArmLeg[0],setPos,armLength/dist);
					}else{
						setPos = Vector3.Lerp(posArmLeg[1],setPos,armLength/dist2);
					}
				}
			}else if(!playerController.grip[2]&&playerController.grip[3]){
				hoverMax = posArmLeg[3].y + limitOffset[0];
				hoverMin = posArmLeg[3].y + limitOffset[1];
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist>=armLength && dist2 >=armLength){
					//片腕グリップのみ，両足グリップの長さ制限
					if(dist < dist2){
						setPos = Vector3.Lerp(posArmLeg[0],setPos,armLength/dist);
					}else{
						setPos = Vector3.Lerp(posArmLeg[1],setPos,armLength/dist2);
					}
				}
			}else if(!playerController.grip[2]&&!playerController.grip[3]){
				//両足握っていない場合，左右限界値
				Vector3 centerPos = (posArmLeg[0] + posArmLeg[1])/2;
				// No legs: the body stays within a circle around the hands' midpoint whose radius
				// is 0.75 minus half the hand spacing. Hands 0.5 apart give 0.5, so a hit 1.0 from
				// the midpoint is pulled to 0.5. With hands 1.5 or more apart the radius is zero
				// or negative, Lerp clamps the factor to 0, and the body sits on the midpoint.
				float limitDist = 0.75f - Vector3.Distance(centerPos, posArmLeg[0]);
				if(Vector3.Distance(centerPos, hitPos) >= limitDist){
					setPos = Vector3.Lerp(centerPos, hitPos, limitDist/Vector3.Distance(centerPos, hitPos));
				}
				// The height is then kept between 0.72 and 0.1 below the higher hand.
				hoverMax = posArmLeg[0].y>posArmLeg[1].y ? posArmLeg[0].y - limitOffset[2]: posArmLeg[1].y - limitOffset[2];
				hoverMin = posArmLeg[0].y>posArmLeg[1].y ? posArmLeg[0].y - limitOffset[3]: posArmLeg[1].y - limitOffset[3];
				if(setPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(setPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
			}
		}else if(playerController.grip[0]&&!playerController.grip[1]){
			if(playerController.grip[2]&&playerController.grip[3]){
				// Left arm with both legs: the lower bound is 0.75 under the hand, raised to the
				// higher leg + limitOffset[1] if that is higher. The top is the higher leg +
				// limitOffset[0], and reach is measured from the left hand alone.
				hoverMin = posArmLeg[0].y - 0.75f;//片腕リミット
				if(posArmLeg[2].y > posArmLeg[3].y){//足4つ対応
					hoverMax = posArmLeg[2].y + limitOffset[0];
					if(hoverMin < posArmLeg[2].y + limitOffset[1]){
						hoverMin = posArmLeg[2].y + limitOffset[1];
					}
				}else{
					hoverMax = posArmLeg[3].y + limitOffset[0];
					if(hoverMin < posArmLeg[3].y + limitOffset[1]){
						hoverMin = posArmLeg[3].y + limitOffset[1];
					}
				}
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist >= armLength){
					setPos = Vector3.Lerp(posArmLeg[0],setPos,armLength/dist);
				}
			}else if(playerController.grip[2]&&!playerController.grip[3]){
				// Left arm with one leg: the same rule applied to that leg.
				hoverMax = posArmLeg[2].y + limitOffset[0];
				hoverMin = posArmLeg[0].y - 0.75f;
				if(hoverMin < posArmLeg[2].y + limitOffset[1]){
					hoverMin = posArmLeg[2].y + limitOffset[1];
				}
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist >= armLength){
					setPos = Vector3.Lerp(posArmLeg[0],setPos,armLength/dist);
				}
			}else if(!playerController.grip[2]&&playerController.grip[3]){
				hoverMax = posArmLeg[3].y + limitOffset[0];
				hoverMin = posArmLeg[0].y - 0.75f;
				if(hoverMin < posArmLeg[3].y + limitOffset[1]){
					hoverMin = posArmLeg[3].y + limitOffset[1];
				}
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist >= armLength){
					setPos = Vector3.Lerp(posArmLeg[0],setPos,armLength/dist);
				}
			}else if(!playerController.grip[2]&&!playerController.grip[3]){
				//迷う。左腕片方のみでは9足場が動かない
				setPos.x = posArmLeg[0].x;
				// Hanging from the left hand alone: x is locked under the hand and y is kept
				// between 0.65 and 0.2 below it, while z follows the hit.
				hoverMax = posArmLeg[0].y - 0.2f;
				hoverMin = posArmLeg[0].y - 0.65f;
				if(hitPos.y >= hoverMax){//hit範囲制限
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
			}
		}else if(!playerController.grip[0]&&playerController.grip[1]){
			// Right-arm branches mirror the left ones with posArmLeg[1] and dist2, except that
			// with a single leg gripping, the lower bound comes from that leg alone, without the
			// 0.75 under-hand limit.
			if(playerController.grip[2]&&playerController.grip[3]){
				hoverMin = posArmLeg[1].y - 0.75f;//片腕リミット
				if(posArmLeg[2].y > posArmLeg[3].y){//足4つ対応
					hoverMax = posArmLeg[2].y + limitOffset[0];
					if(hoverMin < posArmLeg[2].y + limitOffset[1]){
						hoverMin = posArmLeg[2].y + limitOffset[1];
					}
				}else{
					hoverMax = posArmLeg[3].y + limitOffset[0];
					if(hoverMin < posArmLeg[3].y + limitOffset[1]){
						hoverMin = posArmLeg[3].y + limitOffset[1];
					}
				}
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist2 >= armLength){
					setPos = Vector3.Lerp(posArmLeg[1],setPos,armLength/dist2);
				}
			}else if(playerController.grip[2]&&!playerController.grip[3]){
				hoverMax = posArmLeg[2].y + limitOffset[0];
				hoverMin = posArmLeg[2].y + limitOffset[1];
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist2 >= armLength){
					setPos = Vector3.Lerp(posArmLeg[1],setPos,armLength/dist2);
				}
			}else if(!playerController.grip[2]&&playerController.grip[3]){
				hoverMax = posArmLeg[3].y + limitOffset[0];
				hoverMin = posArmLeg[3].y + limitOffset[1];
				if(hitPos.y >= hoverMax){
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
				if(dist2 >= armLength){
					setPos = Vector3.Lerp(posArmLeg[1],setPos,armLength/dist2);
				}
			}else if(!playerController.grip[2]&&!playerController.grip[3]){
				//迷う。右腕片方のみでは9足場が動かない
				setPos.x = posArmLeg[1].x;
				// Hanging from the right hand alone: x is locked under that hand, and y is kept
				// between 0.65 and 0.2 below it.
				hoverMax = posArmLeg[1].y - 0.2f;
				hoverMin = posArmLeg[1].y - 0.65f;
				if(hitPos.y >= hoverMax){//hit範囲制限
					setPos.y = hoverMax;
				}
				if(hitPos.y <= hoverMin){
					setPos.y = hoverMin;
				}
			}
		}else if(!playerController.grip[0]&&!playerController.grip[1] ){
	  	}
		return setPos;
	}
	/// <summary>
	/// Returns q followed by the turn that carries q's rotated axis onto direction; the turn axis
	/// is their cross product and the angle is the unsigned angle between them.
	/// </summary>
	public Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction)
	{
		// 「q」を使って、「axis」軸からターゲットへの回転行列を求める
		// 1.指定したクォータニオン（q）をオブジェクトのローカル軸座標として扱い、世界座標系に変換
		Vector3 lookAxis = q * axis;
		
		// 2.ルックベクトル、ターゲットベクトルと垂直な法線ベクトル（軸）を求める
		Vector3 perpendicularAxis = Vector3.Cross(lookAxis, direction);
		
		// 3.ルックベクトルとターゲットベクトルの角度を求める
		float angle = Vector3.Angle(lookAxis, direction);
		
		// 4.「2」「3」で求めたデータをquaternionに加算して求める
		return Quaternion.AngleAxis(angle, perpendicularAxis) * q;
	}
	/// <summary>
	/// Unit normal of triangle a, b, c by the right-hand rule on (b−a)×(c−a); swapping two
	/// arguments flips which side it faces.
	/// </summary>
	private Vector3 GetNormal(Vector3 a, Vector3 b, Vector3 c)
	{
		var side1 = b - a;
		var side2 = c - a;
		Vector3 H = Vector3.Cross(side1, side2);
		return H.normalized;
	}
}
