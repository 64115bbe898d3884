/*
 * Joins the UI sequence with a stored deck action. On activation it hands the action type, zone
 * and pass flag to the local player and destroys itself. OnDestroy then removes it from the
 * sequence.
 */
using UnityEngine;

public class OpenDeckBhv : UISeqControl {

	private enCardDeckActType mActtype;
	private bool mPassbtn;
	private int mZoneId;
	private int mUISeq;
	
	public void SetOpenDeck(enCardDeckActType type, int nZoneId, bool passbtn)
	{
		mActtype = type;
		mPassbtn = passbtn;
		mZoneId = nZoneId;

		mUISeq = GameUIContext.AddUISequence(this, false);
	}

	void OnDestroy()
	{
		GameUIContext.RemoveUISequence (mUISeq);
	}

	public override void OnActivation ()
	{
		base.OnActivation ();
		GameContext.localPlayer.SetCardDeckActType(mActtype, mZoneId, mPassbtn);
		Destroy(gameObject);
	}
}
