/*
 * Drives the avatar's feet, hands, body and gaze toward target transforms through the animator IK
 * callback, and otherwise makes those targets follow the animated pose. While ikActive is false,
 * Update copies the animator's IK positions and rotations into the targets, and OnAnimatorIK
 * zeroes every weight so the animation plays untouched. ActivateIK switches to IK mode, after
 * which OnAnimatorIK pins each assigned goal to its target. SetRestAnimation hands one arm back to
 * the animator.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IK : MonoBehaviour {

	protected Animator avatar;

	/// <summary>
	/// Master switch read by both OnAnimatorIK and Update; within this class only ActivateIK sets
	/// it.
	/// </summary>
	public bool ikActive = false;
	/// <summary>
	/// In IK mode an arm's goal is only set while its flag is true. With IK off, its target only
	/// tracks the animated hand while the flag is false.
	/// </summary>
	public bool ikArmLeft;
	public bool ikArmRight;
	public Transform bodyObj = null;
	public Transform leftFootObj = null;
	public Transform rightFootObj = null;
	public Transform leftHandObj = null;
	public Transform rightHandObj = null;
	public Transform lookAtObj = null;

	/// <summary>
	/// Nothing in this class changes these weights, so active goals are applied fully.
	/// </summary>
	private float leftFootWeightPosition = 1;
	private float leftFootWeightRotation = 1;
	private float rightFootWeightPosition = 1;
	private float rightFootWeightRotation = 1;

	private float leftHandWeightPosition = 1;
	private float leftHandWeightRotation = 1;
	private float rightHandWeightPosition = 1;
	private float rightHandWeightRotation = 1;

	[Range(0,1)] public float lookAtWeight = 1;
	   
	void Start ()
	{
		avatar = GetComponent<Animator>();
	}

	public void ActivateIK(){
		ikActive = true;
		ikArmLeft = true;
		ikArmRight = true;

		// Also sets RootMotionController's own ikActive so both components switch together; this
		// throws if that component is absent.
		this.GetComponent<RootMotionController>().ikActive = true;
		// Offsets each hand target 0.1 units along its parent's negative local z, while the parent
		// keeps the position Update last copied from the animation.
		leftHandObj.transform.localPosition = new Vector3(0,0,-0.1f);
		rightHandObj.transform.localPosition = new Vector3(0,0,-0.1f);
	}
	
	//a callback for calculating IK
	void OnAnimatorIK(int layerIndex)
	{
		if(avatar)
		{			
			//if the IK is active, set the position and rotation directly to the goal. 
			if(ikActive) 
			{			
				//positionのウェイト値⇒1が完全反映
				avatar.SetIKPositionWeight(AvatarIKGoal.LeftFoot,leftFootWeightPosition);
				avatar.SetIKRotationWeight(AvatarIKGoal.LeftFoot,leftFootWeightRotation);
				avatar.SetIKPositionWeight(AvatarIKGoal.RightFoot,rightFootWeightPosition);
				avatar.SetIKRotationWeight(AvatarIKGoal.RightFoot,rightFootWeightRotation);	
				avatar.SetIKPositionWeight(AvatarIKGoal.LeftHand,leftHandWeightPosition);
				avatar.SetIKRotationWeight(AvatarIKGoal.LeftHand,leftHandWeightRotation);
				avatar.SetIKPositionWeight(AvatarIKGoal.RightHand,rightHandWeightPosition);
				avatar.SetIKRotationWeight(AvatarIKGoal.RightHand,rightHandWeightRotation);
				// Arguments are the look-at weight, then body 0.3, head 0.6, eyes 1 and clamp 0.5.
				avatar.SetLookAtWeight(lookAtWeight,0.3f,0.6f,1f,0.5f);
				
				//Set the body position and rotation
				if(bodyObj != null){
					// The body is placed directly rather than through an IK goal.
					avatar.bodyPosition = bodyObj.position;
					avatar.bodyRotation = bodyObj.rotation;
				}
				
				//set left foot position,rotation
				if(leftFootObj != null){
					avatar.SetIKPosition(AvatarIKGoal.LeftFoot,leftFootObj.position);
					avatar.SetIKRotation(AvatarIKGoal.LeftFoot,leftFootObj.rotation);              
				}
				
				//set right foot position,rotation
				if(rightFootObj != null){
					avatar.SetIKPosition(AvatarIKGoal.RightFoot,rightFootObj.position);
					avatar.SetIKRotation(AvatarIKGoal.RightFoot,rightFootObj.rotation);              
				}
				//set left hand position,rotation
				if(leftHandObj != null && ikArmLeft){
					avatar.SetIKPosition(AvatarIKGoal.LeftHand,leftHandObj.position);
					avatar.SetIKRotation(AvatarIKGoal.LeftHand,leftHandObj.rotation);              
				}
				
				//set right hand position,rotation
				if(rightHandObj != null && ikArmRight){
					avatar.SetIKPosition(AvatarIKGoal.RightHand,rightHandObj.position);
					avatar.SetIKRotation(AvatarIKGoal.RightHand,rightHandObj.rotation);              
				}
				
				if(lookAtObj != null) {
					avatar.SetLookAtPosition(lookAtObj.position);   
				}				
			}			
			//if the IK is not active, set the position and rotation of the hand and head back to the original position
			else{

				//positionのウェイト値⇒0.3以上で操作可、1が完全反映
				avatar.SetIKPositionWeight(AvatarIKGoal.LeftFoot,0);
				avatar.SetIKRotationWeight(AvatarIKGoal.LeftFoot,0);
				avatar.SetIKPositionWeight(AvatarIKGoal.RightFoot,0);
				avatar.SetIKRotationWeight(AvatarIKGoal.RightFoot,0);	
				avatar.SetIKPositionWeight(AvatarIKGoal.LeftHand,0);
				avatar.SetIKRotationWeight(AvatarIKGoal.LeftHand,0);
				avatar.SetIKPositionWeight(AvatarIKGoal.RightHand,0);
				avatar.SetIKRotationWeight(AvatarIKGoal.RightHand,0);

				avatar.SetLookAtWeight(0);
			}
		}
	}

	// ゲーム開始時にIKOFFでアニメーション終了位置に遷移してから、IKをかける
	public void SetStartPosition(){
		avatar.SetBool("SetPosition",true);
	}

	// アニメーション同期
	void Update(){
		if(avatar){
			if(!ikActive){
				// avatarのポイントを表示
				if(bodyObj != null){
					// Position goes to the target's parent but rotation to the target itself, so
					// the target's local offset (see ActivateIK) is kept.
					bodyObj.transform.parent.position = avatar.bodyPosition;
					bodyObj.rotation = avatar.bodyRotation;
				}				
				if(leftFootObj != null){
					leftFootObj.transform.parent.position = avatar.GetIKPosition(AvatarIKGoal.LeftFoot);
					leftFootObj.rotation = avatar.GetIKRotation(AvatarIKGoal.LeftFoot);              
				}

				if(rightFootObj != null){
					rightFootObj.transform.parent.position = avatar.GetIKPosition(AvatarIKGoal.RightFoot);
					rightFootObj.rotation = avatar.GetIKRotation(AvatarIKGoal.RightFoot);              
				}
				// An arm syncs here only while its IK flag is off; ActivateIK sets both flags
				// true.
				if(leftHandObj != null && !ikArmLeft){
					leftHandObj.transform.parent.position = avatar.GetIKPosition(AvatarIKGoal.LeftHand);
					leftHandObj.rotation = avatar.GetIKRotation(AvatarIKGoal.LeftHand);              
				}
				if(rightHandObj != null && !ikArmRight){
					rightHandObj.transform.parent.position = avatar.GetIKPosition(AvatarIKGoal.RightHand);
					rightHandObj.rotation = avatar.GetIKRotation(AvatarIKGoal.RightHand);              
				}
			}
		}
	}

	// アニメーション同期OFF
	public void SetRestAnimation(BodyParts partsType,bool flag){
		// Only the two arms are handled; leg values pass through with no effect. A true flag plays
		// the arm's rest animation and stops IK from overriding that hand; false restores it.
		switch(partsType){
		case BodyParts.ArmLeft:{
			avatar.SetBool("RestLeftArm",flag);
			if(flag)
				ikArmLeft= false;
			else
				ikArmLeft= true;
			break;
		}
		case BodyParts.ArmRight:{
			avatar.SetBool("RestRightArm",flag);
			if(flag)
				ikArmRight= false;
			else
				ikArmRight= true;
			break;
		}
		}
	}
}
