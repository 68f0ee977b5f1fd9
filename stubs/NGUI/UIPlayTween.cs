// Stand-in for NGUI (UI toolkit): UIPlayTween, plays a tween on a target when clicked.
// No tween is animated here: the target is shown or hidden at once, as the tween would leave it.
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

	// True once the tween has been played forward (a toggle then plays it in reverse).
	bool playedForward;

	void OnClick()
	{
		if (enabled) {
			Play();
		}
	}

	public void Play()
	{
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;

		// A hidden target is only played when the condition says to show it first.
		if (!go.activeInHierarchy) {
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) {
				return;
			}
			go.SetActive(true);
		}

		Direction dir = playDirection;
		if (dir == Direction.Toggle) {
			dir = playedForward ? Direction.Reverse : Direction.Forward;
		}
		playedForward = (dir == Direction.Forward);

		// The tween ends at once; hide the target when it ends in the direction named.
		if ((int)disableWhenFinished != 0 && (int)disableWhenFinished == (int)dir) {
			go.SetActive(false);
		}
	}
}
