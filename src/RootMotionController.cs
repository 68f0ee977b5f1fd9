/*
 * While ikActive is set, replaces the animator's root motion by placing this object midway between
 * the two leg transforms.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RootMotionController : MonoBehaviour {
		public bool ikActive = false;
		public Transform rightLegPos;
		public Transform leftLegPos;
		
		void OnAnimatorMove (){
				Animator anim = GetComponent<Animator>();
				
				if(anim && ikActive){
						transform.position = (leftLegPos.position + rightLegPos.position) / 2;
				}
		}
}
