/*
 * Splits the climber's weight across the four limbs every frame and writes the shares into
 * PlayerController.loadBalance: left hand 0, right hand 1, left foot 2, right foot 3.
 * PlayerController's move style picks which limbs carry load, and unused limbs get 0. A lone hand
 * takes everything. Otherwise the load is first split between the upper and lower groups by their
 * distances from the hips, offset by PlayerController.weightBalance. Each group's share is then
 * split between its two limbs, if both are used, so that the nearer limb carries more.
 */
using UnityEngine;

public class LoadBalance : MonoBehaviour {
	PlayerController playerController;
	/// <summary>
	/// Bones looked up once in Start: 0 hips, 1 left hand, 2 right hand, 3 left toe, 4 right toe, 5
	/// neck. Each named bone must exist when Start runs, because Find returning null makes the
	/// .transform access throw.
	/// </summary>
	public Transform[] targetIKpoint;
	
	void Start () {
		playerController = GetComponent<PlayerController>();
		targetIKpoint = new Transform[6];
		targetIKpoint[0] = GameObject.Find("DEF-hips").transform;
		targetIKpoint[1] = GameObject.Find("DEF-hand_L").transform;
		targetIKpoint[2] = GameObject.Find("DEF-hand_R").transform;
		targetIKpoint[3] = GameObject.Find("DEF-toe_L").transform;
		targetIKpoint[4] = GameObject.Find("DEF-toe_R").transform;
		targetIKpoint[5] = GameObject.Find("DEF-neck").transform;
	}

	void Update () {
		// All working values are reset every frame; points and distances a case does not use stay
		// zero.
		Vector3 upPoint = Vector3.zero;
		Vector3 downPoint = Vector3.zero;
		float leftHandDistanceFromNeck = 0;
		float rightHandDistanceFromNeck = 0;
		// Group loads, which are shares of the total before being split between individual limbs.
		float upPartsLoad = 0;
		float downPartsLoad = 0;
		float leftFootDistanceFromHip = 0;
		float rightFootDistanceFromHip = 0;
		float upDistanceFromHip = 0;
		float downDistanceFromHip = 0;

		// A moveState with no matching case writes nothing, so loadBalance keeps last frame's
		// values.
		switch(playerController.moveState){

		case MoveStyle.TwoHand:
			/* upPoint & downPoint Setting */
			upPoint = (targetIKpoint[1].position + targetIKpoint[2].position) / 2;
			
			/* leftHandDistanceFromNeck & rightHandDistanceFromNeck Setting */
			leftHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[1].position); /* 首から左手の距離 */
			rightHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[2].position); /* 首から右手の距離 */

			// Inverse-distance split between the hands. With the neck 0.3 from the left hand and
			// 0.5 from the right, the sum is 0.8, so left gets 1 - 0.375 = 0.625 and right gets 1
			// - 0.625 = 0.375. For any nonzero sum the two shares add up to 1, and equal distances
			// give 0.5 each. If both distances are zero the division gives NaN.
			playerController.loadBalance[0] = 1 - leftHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck);	/* 左手の荷重率 */
			playerController.loadBalance[1] = 1 - rightHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck);	/* 右手の荷重率 */
			// With hands only, the feet carry nothing.
			playerController.loadBalance[2] = 0; 													/* 左足の荷重率 */
			playerController.loadBalance[3] = 0; 													/* 右足の荷重率 */
			break;

		case MoveStyle.TwoHand_LeftLeg:
			/* upPoint & downPoint Setting */
			upPoint = (targetIKpoint[1].position + targetIKpoint[2].position) / 2;
			// downPoint is the single standing foot, here the left toe.
			downPoint = targetIKpoint[3].position;
			
			/* leftHandDistanceFromNeck & rightHandDistanceFromNeck Setting */
			leftHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[1].position);		/* 首から左手の距離 */
			rightHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[2].position);	/* 首から右手の距離 */
			
			/* upPartsLoad & downPartsLoad Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から両手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から左足の距離 */
			// upPartsLoad is weightBalance[0] minus the upper group's fraction of the combined hip
			// distance. For example, weightBalance[0] = 1 with up 0.6 and down 0.4 gives 1 - 0.6 =
			// 0.4, so the farther group gets less. The two group loads add up to weightBalance[0]
			// + weightBalance[1] - 1, which is 1 only when both entries are 1.
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */
			
			// The upper share is divided between the hands with the same neck-distance ratio as
			// the two-hand case, so loadBalance[0] + loadBalance[1] equals upPartsLoad.
			playerController.loadBalance[0] = upPartsLoad * (1 - leftHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck));	/* 左手の荷重率 */
			playerController.loadBalance[1] = upPartsLoad * (1 - rightHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck));	/* 右手の荷重率 */
			// The one standing foot takes the whole lower share.
			playerController.loadBalance[2] = downPartsLoad; 																			/* 左足の荷重率 */
			playerController.loadBalance[3] = 0; 																						/* 右足の荷重率 */
			break;

		case MoveStyle.TwoHand_RightLeg:
			/* upPoint & downPoint Setting */
			upPoint = (targetIKpoint[1].position + targetIKpoint[2].position) / 2;
			// Mirror of the previous case with the right toe as the standing foot: loadBalance[3]
			// gets the lower share and loadBalance[2] is 0.
			downPoint = targetIKpoint[4].position;
			
			/* leftHandDistanceFromNeck & rightHandDistanceFromNeck Setting */
			leftHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[1].position);		/* 首から左手の距離 */
			rightHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[2].position);	/* 首から右手の距離 */
			
			/* upPartsLoad & downPartsLoad Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から両手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から右足の距離 */
			// Same group split as the left-foot case; only the lower point differs.
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */
			playerController.loadBalance[0] = upPartsLoad * (1 - leftHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck));	/* 左手の荷重率 */
			playerController.loadBalance[1] = upPartsLoad * (1 - rightHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck));	/* 右手の荷重率 */
			playerController.loadBalance[2] = 0; 																						/* 左足の荷重率 */
			playerController.loadBalance[3] = downPartsLoad; 																			/* 右足の荷重率 */
			break;

		case MoveStyle.FourPoint:
			/* upPoint & downPoint Setting */
			upPoint = (targetIKpoint[1].position + targetIKpoint[2].position) / 2;
			// With both feet down, the lower point is the midpoint of the toes, just as the upper
			// point is the midpoint of the hands.
			downPoint = (targetIKpoint[3].position + targetIKpoint[4].position) / 2;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から両手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から両足の距離 */
			
			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			// downPartsLoad mirrors upPartsLoad using weightBalance[1]; the group closer to the
			// hips gets the larger fraction.
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */

			leftHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[1].position);				/* 首から左手の距離 */
			rightHandDistanceFromNeck = Vector3.Distance(targetIKpoint[5].position,targetIKpoint[2].position);			/* 首から右手の距離 */
			// Feet are compared by their distance from the hips, not from the neck.
			leftFootDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,targetIKpoint[3].position);				/* 股から左足の距離 */
			rightFootDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,targetIKpoint[4].position);				/* 股から右足の距離 */
			
			playerController.loadBalance[0] = upPartsLoad * (1 - leftHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck));	/* 左手の荷重率 */
			playerController.loadBalance[1] = upPartsLoad * (1 - rightHandDistanceFromNeck / (leftHandDistanceFromNeck + rightHandDistanceFromNeck));	/* 右手の荷重率 */
			// Same inverse split for the feet: toes 0.2 and 0.6 from the hips give left 1 - 0.25 =
			// 0.75 and right 0.25 of downPartsLoad.
			playerController.loadBalance[2] = downPartsLoad * (1 - leftFootDistanceFromHip / (leftFootDistanceFromHip + rightFootDistanceFromHip)); 							/* 左足の荷重率 */
			playerController.loadBalance[3] = downPartsLoad * (1 - rightFootDistanceFromHip / (leftFootDistanceFromHip + rightFootDistanceFromHip)); 							/* 右足の荷重率 */
			break;

		case MoveStyle.LeftHand:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[1].position;

			// A lone hand takes the full load regardless of weightBalance, and no distances are
			// measured.
			playerController.loadBalance[0] = 1; /* 左手の荷重率 */
			playerController.loadBalance[1] = 0; /* 右手の荷重率 */
			playerController.loadBalance[2] = 0; /* 左足の荷重率 */
			playerController.loadBalance[3] = 0; /* 右足の荷重率 */
			break;

		case MoveStyle.LeftHand_LeftLeg:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[1].position;
			downPoint = targetIKpoint[3].position;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から左手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から左足の距離 */

			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */

			// Each single limb receives its group's load directly, with no further split.
			playerController.loadBalance[0] = upPartsLoad; 			/* 左手の荷重率 */
			playerController.loadBalance[1] = 0; 					/* 右手の荷重率 */
			playerController.loadBalance[2] = downPartsLoad; 		/* 左足の荷重率 */
			playerController.loadBalance[3] = 0; 					/* 右足の荷重率 */
			break;

		case MoveStyle.LeftHand_RightLeg:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[1].position;
			downPoint = targetIKpoint[4].position;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から左手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から右足の距離 */

			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			// Diagonal stance, with the left hand above and the right foot below; the split
			// matches the left-leg case.
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */
		
			playerController.loadBalance[0] = upPartsLoad; 			/* 左手の荷重率 */
			playerController.loadBalance[1] = 0; 					/* 右手の荷重率 */
			playerController.loadBalance[2] = 0; 					/* 左足の荷重率 */
			playerController.loadBalance[3] = downPartsLoad; 		/* 右足の荷重率 */
			break;

		case MoveStyle.LeftHand_TwoLeg:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[1].position;
			// With one hand and both feet, the hand takes the upper share whole and the lower
			// share is split between the feet as in the four-point case.
			downPoint = (targetIKpoint[3].position + targetIKpoint[4].position) / 2;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から左手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から両足の距離 */

			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */
		
			leftFootDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,targetIKpoint[3].position);						/* 股から左足の距離 */
			rightFootDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,targetIKpoint[4].position);						/* 股から右足の距離 */
			
			playerController.loadBalance[0] = upPartsLoad; 																/* 左手の荷重率 */
			playerController.loadBalance[1] = 0; 																		/* 右手の荷重率 */
			playerController.loadBalance[2] = downPartsLoad * (1 - leftFootDistanceFromHip / (leftFootDistanceFromHip + rightFootDistanceFromHip)); 			/* 左足の荷重率 */
			playerController.loadBalance[3] = downPartsLoad * (1 - rightFootDistanceFromHip / (leftFootDistanceFromHip + rightFootDistanceFromHip)); 			/* 右足の荷重率 */
			break;

		case MoveStyle.RightHand:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[2].position;
			
			// Right-hand mirror of the single-left-hand case.
			playerController.loadBalance[0] = 0; 		/* 左手の荷重率 */
			playerController.loadBalance[1] = 1; 		/* 右手の荷重率 */
			playerController.loadBalance[2] = 0; 		/* 左足の荷重率 */
			playerController.loadBalance[3] = 0; 		/* 右足の荷重率 */
			break;

		case MoveStyle.RightHand_LeftLeg:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[2].position;
			downPoint = targetIKpoint[3].position;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から右手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から左足の距離 */

			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */
			
			playerController.loadBalance[0] = 0; /* 左手の荷重率 */
			playerController.loadBalance[1] = upPartsLoad; /* 右手の荷重率 */
			playerController.loadBalance[2] = downPartsLoad; /* 左足の荷重率 */
			playerController.loadBalance[3] = 0; /* 右足の荷重率 */
			break;

		case MoveStyle.RightHand_RightLeg:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[2].position;
			downPoint = targetIKpoint[4].position;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から右手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から右足の距離 */
			
			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			// Group loads follow the same formula as the other cases that split between an upper
			// and a lower group.
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */
			
			playerController.loadBalance[0] = 0; /* 左手の荷重率 */
			playerController.loadBalance[1] = upPartsLoad; /* 右手の荷重率 */
			playerController.loadBalance[2] = 0; /* 左足の荷重率 */
			playerController.loadBalance[3] = downPartsLoad; /* 右足の荷重率 */
			break;

		case MoveStyle.RightHand_TwoLeg:
			/* upPoint & downPoint Setting */
			upPoint = targetIKpoint[2].position;
			// Both feet again share the lower load by their distance from the hips, as in the
			// left-hand version.
			downPoint = (targetIKpoint[3].position + targetIKpoint[4].position) / 2;
			
			/* upDistanceFromHip & downDistanceFromHip Setting */
			upDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,upPoint);	/* 股から右手の距離 */
			downDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,downPoint);	/* 股から両足の距離 */
			
			/* upPartsLoad & downPartsLoad Setting */
			upPartsLoad = playerController.weightBalance[0] - upDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 上体と下体の荷重率 */
			downPartsLoad = playerController.weightBalance[1] - downDistanceFromHip / (upDistanceFromHip + downDistanceFromHip);	/* 下体と上体の荷重率 */

			leftFootDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,targetIKpoint[3].position);						/* 股から左足の距離 */
			rightFootDistanceFromHip = Vector3.Distance(targetIKpoint[0].position,targetIKpoint[4].position);						/* 股から右足の距離 */

			playerController.loadBalance[0] = 0; 																		/* 左手の荷重率 */
			playerController.loadBalance[1] = upPartsLoad; 																/* 右手の荷重率 */
			playerController.loadBalance[2] = downPartsLoad * (1 - leftFootDistanceFromHip / (leftFootDistanceFromHip + rightFootDistanceFromHip)); 			/* 左足の荷重率 */
			playerController.loadBalance[3] = downPartsLoad * (1 - rightFootDistanceFromHip / (leftFootDistanceFromHip + rightFootDistanceFromHip)); 			/* 右足の荷重率 */
			break;
		}
	}
}
