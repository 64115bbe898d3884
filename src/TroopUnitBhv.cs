/*
 * Shows or hides a troop unit. Hiding is immediate, and showing an already active unit does
 * nothing. Otherwise, bSyncGame snaps both tweens to their end state, while false replays them
 * from the start.
 */
using UnityEngine;

public class TroopUnitBhv : MonoBehaviour
{
	public UISprite sprOwner;
	public TweenPosition twAppear;
	public TweenAlpha twAlpha;

	public void SetState(bool bActive, bool bSyncGame)
	{
		if (!bActive) {
			gameObject.SetActive(false);
			return;
		}

		if (gameObject.activeSelf)
			return;

		gameObject.SetActive(true);

		if (bSyncGame) {
			if (twAppear != null) {
				twAppear.enabled = false;
				transform.localPosition = twAppear.to;
			}
			if (twAlpha != null) {
				twAlpha.enabled = false;
				twAlpha.value = twAlpha.to;
			}
		}
		else {
			if (twAppear != null) {
				twAppear.ResetToBeginning();
				twAppear.PlayForward();
			}
			if (twAlpha != null) {
				twAlpha.ResetToBeginning();
				twAlpha.PlayForward();
			}
		}
	}
}
