/*
 * Animates honor trails that fly from a zone's on-screen position through a middle waypoint to the
 * owner's honor display, then bursts and destroys itself. SetHonor has to run before SetTarget,
 * because SetTarget reads mHonorCount to build the trail units. SetTarget then wires each unit's
 * two tweens and burst copy and registers the UI sequence. OnActivation starts the units one at a
 * time. Each PlayBurst call shows one burst, and the first call applies the honor values and
 * schedules teardown. Update keeps both tween endpoints following their targets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HonorTrailUnit {
	public GameObject obj;
	public TweenTransform twStartMiddle;
	public TweenTransform twMiddleEnd;
	public GameObject burstObj;
	public bool bStart = false;
	public bool bEnd = false;
	public int nSeqNo = 0;
}


public class HonorTrailBhv : UISeqControl {
	
	public GameObject startObj;
	public GameObject startParentObj;
	public Transform[] tfMiddles;
	
	public GameObject[] burstObjs;
	
	public Transform tfPlayer;
	public Transform tfZone;

	private Transform mTargetPlayer;
	private Transform mTargetZone;
	
	private Character mOwner;
	private int mHonor;
	private int mHonorRate;
	private int mHonorLv;
	private int mHonorCount;
	
	private int mUISeq;
	
	public float PlayTime = 1.0f;
	private List<HonorTrailUnit> mHonorTrails = new List<HonorTrailUnit>();
	
	private float mStartDelayTime = 0.2f;

	public void SetHonor(int honor, int honorrate, int honorlv, int honorcnt) {
		mHonor = honor;
		mHonorRate = honorrate;
		mHonorLv = honorlv;
		mHonorCount = honorcnt;
	}
	
	/// <summary>
	/// Units start hidden until _ActiveChild shows them. A tween in group 0 becomes the first leg
	/// and any other group becomes the second; if several tweens share a group, the last one found
	/// wins.
	/// </summary>
	private void SetHonorTrailUnit(GameObject obj, int nSeqNo) {
		obj.SetActive(false);
		HonorTrailUnit unit = new HonorTrailUnit();
		unit.obj = obj;
		unit.nSeqNo = nSeqNo; 
		
		TweenTransform[] tweens = obj.GetComponents<TweenTransform>();
		foreach( TweenTransform tween in tweens) {
			if ( tween.tweenGroup == 0 ) {
				unit.twStartMiddle = tween;
			}
			else {
				unit.twMiddleEnd = tween;
			}
		}
		
		mHonorTrails.Add(unit);
	}

	public void SetTarget( Character chr, ZoneInfo zoneInfo ) {
		
		int index = 0;
		// For example, with mHonorCount = 3 the clones get sequence numbers 0 to 2 and startObj
		// itself gets 3, giving four trails.
		for( int i = 0; i < mHonorCount; ++i ) {
			GameObject gameObj = Util.AddChildLocal(startParentObj, startObj);
			SetHonorTrailUnit( gameObj, index++ );
		}
		SetHonorTrailUnit( startObj, index++ );
		
		mOwner = chr;
		mTargetPlayer = mOwner.PlayerInfo.GetHonorTF();
		mTargetZone = zoneInfo.mObjZone.transform;
		
		tfPlayer.position = mTargetPlayer.position;
		tfZone.position = Util.GuiPosFromWorldPos( mTargetZone.position );
		
		// The line index picks the middle waypoint, so it must fall within tfMiddles.
		int lineIdx = GameDefine.GetZoneLineIndex(zoneInfo.mZoneId, GameContext.ZoneCount);
		
		Transform tfMiddle = tfMiddles[lineIdx];
	
		for ( int i = 0; i < mHonorTrails.Count; ++i ) {
			mHonorTrails[i].twStartMiddle.from = tfZone;
			mHonorTrails[i].twStartMiddle.to = tfMiddle;
			mHonorTrails[i].twMiddleEnd.from = tfMiddle;
			mHonorTrails[i].twMiddleEnd.to = tfPlayer;


			// The burst template is chosen by the owner's PosIndex, and each unit gets its own
			// hidden copy under the template's parent.
			GameObject burstObj = burstObjs[chr.PosIndex];
			mHonorTrails[i].burstObj = NGUITools.AddChild(burstObj.transform.parent.gameObject, burstObjs[chr.PosIndex]);
			mHonorTrails[i].burstObj.SetActive(false);
		}
		


				
		mUISeq = GameUIContext.AddUISequence( this, false );
	}
	
	public override void OnActivation()
	{
		base.OnActivation();
		_ActiveChild();
	}
	
	public override void OnDeActivation() {
	}
	
	/// <summary>
	/// Starts the first unit that has not started yet, then re-invokes itself after
	/// mStartDelayTime, so the units launch one by one until none are left.
	/// </summary>
	private void _ActiveChild() {
		for( int i = 0; i < mHonorTrails.Count; ++i ) {
			if ( mHonorTrails[i].bStart == false ) {
				mHonorTrails[i].bStart = true;
				GameObject obj = mHonorTrails[i].obj;
				obj.SetActive(true);
				obj.GetComponent<Animation>().Play(String.Format("honor_trail_{0}", Util.RandInt(4)) );
				
				if( SceneSingleton<AudioController>.Instance != null ) {
					SceneSingleton<AudioController>.Instance.GetHonor(mHonorTrails[i].nSeqNo);
				}
				
				Invoke("_ActiveChild", mStartDelayTime);
				break;
			}
		}
	}
	
	public void PlayBurst() {
		for ( int i = 0; i < mHonorTrails.Count; ++i ) {
			if ( mHonorTrails[i].bEnd == false ) {
				mHonorTrails[i].bEnd = true;
				mHonorTrails[i].burstObj.SetActive(true);
				if ( i == 0 ) {
					mOwner.PlayerInfo.UpdateHonor(mHonor, mHonorRate, mHonorLv);
					// For example, four trails give 0.8 + 4 × 0.2 = 1.6 s, so the UI sequence is
					// removed at 0.32 s and the object is destroyed at 1.6 s.
					float time = 0.8f +  mHonorTrails.Count*mStartDelayTime;
					Invoke("_PreDestroy", time/5.0f);
					Invoke("_Destroy", time);
				}
				break;
			}
		}
	}
	
	private void _PreDestroy() {
		GameUIContext.RemoveUISequence( mUISeq );
	}
	
	private void _Destroy() {
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
		// These checks leave the endpoints alone until SetTarget has supplied the targets.
		if ( mTargetPlayer != null ) {
			tfPlayer.position = mTargetPlayer.position;
		}
		
		if ( mTargetZone != null ) {
			tfZone.position = Util.GuiPosFromWorldPos( mTargetZone.position );
		}
	}
}
