/*
 * Plays trails that fly from a zone through a middle point to the owner's honor marker, then
 * applies a money update. SetMoney must precede SetTarget, which clones the trails and joins the
 * UI sequence. OnActivation then starts one trail every mStartDelayTime seconds. Each PlayBurst
 * call reveals the next burst.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One trail, holding its object, its two tween legs, its burst copy, its started and burst flags,
/// and its sound sequence number.
/// </summary>
public class MoneyTrailUnit
{
	public GameObject 	obj;

	public TweenTransform twStartMiddle;
	public TweenTransform twMiddleEnd;
	public GameObject burstObj;

	public bool bStart;
	public bool bEnd;
	public int nSeqNo;

	public MoneyTrailUnit()
	{
		bStart = false;
		bEnd = false;
		nSeqNo = 0;
	}
}

public class MoneyTrailBhv : UISeqControl {

	private List<MoneyTrailUnit> mMoneyTrails = new List<MoneyTrailUnit> ();

	public float PlayTime = 1.0f;

	public GameObject startObj;
	public GameObject startParentObj;
	public Transform[] tfMiddles;
	public GameObject[] burstObjs;

	public Transform tfPlayer;
	public Transform tfZone;

	private Transform mTargetPlayer = null;
	private Transform mTargetZone = null;
	private Character mOwner = null;
	private int mUpdateMoney = 0;
	private int mUpdateAsset = 0;

	private int mTrailCount = 0;
	private float mStartDelayTime = 0.2f;

	private int mUISeq = 0;

	public void SetMoney(int money, int asset, int trailcount)
	{
		mUpdateMoney = money;
		mUpdateAsset = asset;
		mTrailCount = trailcount;
	}
	
	void SetHonorTrailUnit(GameObject obj, int nSeqNo)
	{
		obj.SetActive (false);
		MoneyTrailUnit unit = new MoneyTrailUnit();
		unit.obj = obj;
		unit.nSeqNo = nSeqNo;

		// A group 0 tween becomes the zone-to-middle leg, and any other group becomes the
		// middle-to-player leg; a later match replaces an earlier one.
		TweenTransform[] ztw = obj.GetComponents<TweenTransform> ();
		foreach (TweenTransform tw in ztw) {
			if( tw.tweenGroup == 0 ){
				unit.twStartMiddle = tw;
			}else{
				unit.twMiddleEnd = tw;
			}
		}
		mMoneyTrails.Add (unit);
	}
	
	public void SetTarget(Character chr, ZoneInfo zoneInfo)
	{
		int nSeqNo = 0;

		// With trailcount 2, the two clones get sequence numbers 0 and 1 and startObj gets 2, so
		// three trails play.
		for( int i = 0; i < mTrailCount; i++ ){

			GameObject newObj = Util.AddChildLocal(startParentObj, startObj);
			SetHonorTrailUnit(newObj, nSeqNo++);
		}

		SetHonorTrailUnit(startObj, nSeqNo++);

		mOwner = chr;
		mTargetPlayer = mOwner.PlayerInfo.GetHonorTF();
		mTargetZone = zoneInfo.mObjZone.transform;
		tfPlayer.position = mTargetPlayer.position;
		tfZone.position = Util.GuiPosFromWorldPos(mTargetZone.position);

		// The zone's line index picks the middle point the trails bend through.
		int nZoneLineIndex = GameDefine.GetZoneLineIndex(zoneInfo.mZoneId, GameContext.ZoneCount);
		Transform tfMiddle = tfMiddles[nZoneLineIndex];

		for (int i = 0; i < mMoneyTrails.Count; i++) {
			mMoneyTrails[i].twStartMiddle.from = tfZone;
			mMoneyTrails[i].twStartMiddle.to = tfMiddle;
			mMoneyTrails[i].twMiddleEnd.from = tfMiddle;
			mMoneyTrails[i].twMiddleEnd.to = tfPlayer;

			// Each trail gets its own copy of the burst for the owner's seat index, placed under
			// that burst's parent.
			GameObject parent = burstObjs[chr.PosIndex];
			mMoneyTrails[i].burstObj = NGUITools.AddChild(parent.transform.parent.gameObject, burstObjs[chr.PosIndex]);
			mMoneyTrails[i].burstObj.SetActive( false );
		}

		mUISeq = GameUIContext.AddUISequence(this, false);
	}

	public override void OnActivation ()
	{
		base.OnActivation ();
		_ActiveChild ();
	}

	public override void OnDeActivation ()
	{
	}

	void _ActiveChild()
	{
		// Starts only the first unstarted trail and reschedules itself. Once every trail has
		// started, no trail matches and the chain stops.
		for (int i = 0; i < mMoneyTrails.Count; i++) {
			if(mMoneyTrails[i].bStart == false){
				mMoneyTrails[i].bStart = true;
				GameObject newObj = mMoneyTrails[i].obj;
				newObj.SetActive(true);
				newObj.GetComponent<Animation>().Play(string.Format("honor_trail_{0}", Util.RandInt(4)));

				if( SceneSingleton<AudioController>.Instance != null )
				{
					SceneSingleton<AudioController>.Instance.GetHonor(mMoneyTrails[i].nSeqNo);
				}

				Invoke("_ActiveChild", mStartDelayTime);
				break;
			}
		}
	}
	
	public void PlayBurst()
	{
		for (int i = 0; i < mMoneyTrails.Count; i++) {
			if(mMoneyTrails[i].bEnd == false){
				
				mMoneyTrails[i].bEnd = true;
				mMoneyTrails[i].burstObj.SetActive(true);

				// Only the first burst applies the money. With three trails, fDelay = 0.8 + 3 *
				// 0.2 = 1.4, so the object leaves the sequence at 0.28 s and is destroyed at 1.4
				// s.
				if( i == 0 )
				{
					mOwner.UpdateMoneyInstantly(mUpdateMoney, mUpdateAsset);

					float fDelay = 0.8f + mMoneyTrails.Count * mStartDelayTime;
					Invoke("_PreDestroy", fDelay/5.0f);
					Invoke("_Destroy", fDelay);
				}

				break;
			}
		}
	}

	void _PreDestroy()
	{
		GameUIContext.RemoveUISequence (mUISeq);
	}

	void _Destroy()
	{
		Destroy (gameObject);
	}

	/// <summary>
	/// Keeps the tween endpoints on moving targets, converting the zone from world to GUI position.
	/// </summary>
	void Update()
	{
		if (mTargetPlayer != null) {
			tfPlayer.position = mTargetPlayer.position;
		}

		if (mTargetZone != null) {
			tfZone.position = Util.GuiPosFromWorldPos(mTargetZone.position);
		}
	}

}
