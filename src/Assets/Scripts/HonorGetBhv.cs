/*
 * Runs the honor reward popup for one character. SetInfo stores the HonorBhv, the amount and the
 * target transform, and queues the popup in GameUIContext's UI sequence. Activation plays a
 * position-specific animation, and at 1.3 s plays a tier sound and starts the flush and count-up.
 * After counting from 0 to the amount, it waits 0.4 s, tweens to the target, shows an end effect,
 * then applies the stored money, leaves the sequence and destroys itself. OnDeActivation skips
 * straight to that last step.
 */
using UnityEngine;
using System.Collections;

public class HonorGetBhv : UISeqControl {
	public GameObject[] objEff;
	public GameObject objEndEff;
	public UISprite sprLevel;
	public UILabel lbTotalHonor;
	public Transform tfTarget;
	public TweenTransform twMoveTarget;
	public Transform tfTroop;
	
	
	private int mGetMoney;
	private float mUpdateTime;
	private Transform mTfTarget;
	private int mUISeq;
	private HonorBhv mHonorBhv;
	private string mAniName;

	public void SetInfo(HonorBhv honorBhv, int nPosIndex, Transform tf, int getMoney) {
		// Position index 0 selects the animation "honor_get_P1".
		mAniName = string.Format("honor_get_P{0}", nPosIndex+1 );
		
		mHonorBhv = honorBhv;
		mGetMoney = getMoney;
		// Integer division turns the 1000 ms FlushTime into 1 second.
		mUpdateTime= HonorBhv.FlushTime/1000;
		mTfTarget = tf;
		tfTarget.position = mTfTarget.position;
		twMoveTarget.to = tf;
		
		mUISeq = GameUIContext.AddUISequence( this, false );
	}
	
	public override void OnActivation()
	{
		base.OnActivation();
		
		GetComponent<Animation>().Play(mAniName);		
	
		Invoke("_PlaySound", 1.3f);		// Highlight frame
		Invoke("_UpdateMoney", 1.3f);		// Highlight frame
	}
	
	private void _PlaySound() {
		
			// The effect and sound index follow the honor level: levels 0–1 use 0, levels 2–3 use
			// 1, and 4 or more use 2.
			if (mHonorBhv.level < 2){objEff[0].SetActive(true);
					if( SceneSingleton<AudioController>.Instance != null ) {
					SceneSingleton<AudioController>.Instance.InitHonor(0);
					}		
				}
			else if (mHonorBhv.level < 4){objEff[1].SetActive(true);
					 if( SceneSingleton<AudioController>.Instance != null ) {
					SceneSingleton<AudioController>.Instance.InitHonor(1);
					 }
				}
			else
				{objEff[2].SetActive(true);
					 if( SceneSingleton<AudioController>.Instance != null ) {
					SceneSingleton<AudioController>.Instance.InitHonor(2);
					 }
				}
	}
	

	public override void OnDeActivation() {
		// FlushHonor returns early if a flush is already running, so calling it here after
		// _UpdateMoney adds no second flush.
		mHonorBhv.FlushHonor();
		mHonorBhv.PlayUpdateMoney();
		GameUIContext.RemoveUISequence( mUISeq );				
		Destroy(this.gameObject);
	}
	
	private void _UpdateMoney() {
		mHonorBhv.FlushHonor();
		lbTotalHonor.gameObject.SetActive(true);
		StartCoroutine(PlayUpdateMoney());
	}
	
	private IEnumerator PlayUpdateMoney() {
		// If the label is missing, the coroutine waits one frame and still continues to the move.
		if ( lbTotalHonor == null ) {
			yield return 0;
		}
		else {
			int startMoney = 0;
			int endMoney = mGetMoney;
			
			float accumTime = 0.0f;	
			while( accumTime < mUpdateTime )
			{
				accumTime += Time.deltaTime;
				float t = accumTime / mUpdateTime;
				int currentMoney = Mathf.RoundToInt( Mathf.Lerp( startMoney, endMoney, t ) );
				
				if ( lbTotalHonor ) {
					lbTotalHonor.text = Util.DisplayMoneyHonor(currentMoney);
				}
				yield return 0;
			}
		}
		
		_Return();
	}
	
	private void _Return() {
		Invoke("_MoveTarget", 0.4f);
	}
	
	private void _MoveTarget() {
		twMoveTarget.enabled = true;
		twMoveTarget.PlayForward();
	}
	
	public void OnMoveComplete() {
		objEndEff.transform.localPosition = lbTotalHonor.transform.localPosition;
		objEndEff.SetActive(true);
		Invoke("_Destroy", 0.2f);
	}
	
	private void _Destroy() {
		mHonorBhv.PlayUpdateMoney();
		GameUIContext.RemoveUISequence( mUISeq );
		Destroy(this.gameObject);
	}
	
	private void Update() {
		// Each frame the popup is pinned to the GUI position of the world origin.
		Vector3 pos =	Util.GuiPosFromWorldPos(Vector3.zero);
		transform.position = pos;
	}
}
