/*
 * Shows one character's honor as a gauge, a level tier and a money label equal to honor × 100 plus
 * a base bonus. SetHonor animates the label, and Update then raises the gauge toward the target
 * rate, filling and wrapping once per level gained. InitHonor spawns a HonorGetBhv popup and
 * stores the money, asset and ranks to apply later. That popup calls FlushHonor, which makes
 * Update drain the gauge level by level and sends trails toward it, and PlayUpdateMoney, which
 * applies the stored values. Update does nothing unless mbNeedUpdated is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HonorBhv : MonoBehaviour
{
	public static int FlushTime = 1000; // ms
	public static int AddTime = 300; // ms

	public UISprite guage;
	public UILabel lvLabel;
	public GameObject lvEffObj;
	public GameObject objTitle;
	public GameObject honorEff;
	public GameObject[] objEffLvStep;

	public int honor;
	public int rate;
	public int level;

	private int mTargetRate = 0;
	private int mTargetLv = 0;
	private bool mInitHonor = false;
	private int mRemainTime;
	private int mRemainTimePerLev;
	private float mFullTime;
	private int mTotalAddTime = 0;
	private Character mOwner;
	private int mMoney;
	private int mAsset;
	private List<int> mRanks;
	private int mBaseMoney;
	private HonorGetBhv mHonorGetBhv;
	private bool mbNeedUpdated = false;
	
	void Start ()
	{
	}
	
	/// <summary>
	/// Returns the gauge to level 0 and its first sprite, ends any flush, and shows the base money
	/// alone.
	/// </summary>
	private void Reset() {
		
		honor = 0;
		rate = 0;
		level = 0;
		mTargetRate = 0;
		mTargetLv = 0;
		mInitHonor = false;
		mRemainTime = 500;
		
		guage.spriteName = "guage_honor_bar01";
		
		if ( objEffLvStep.Length > 1 ) {
			objEffLvStep[0].SetActive(false);
			objEffLvStep[1].SetActive(false);
		}
		
		guage.fillAmount = 0;
		mbNeedUpdated = false;
		lvLabel.text = Util.DisplayMoneyHonor(mBaseMoney);
	}
	
	public void Init( Character chr ) {
		Reset();
		mOwner = chr;
		// The base money is the owner's START_BONUS lord option plus the stage's start bonus.
		mBaseMoney = mOwner.GetLordOption(enLordOptionType.START_BONUS) + GameContext.gameStage.StartBonus;
		lvLabel.text = Util.DisplayMoneyHonor(mBaseMoney);
	}
	
	/// <summary>
	/// Sets state at once, with no animation. Levels above 4 use bar03 and the second step effect,
	/// levels 3–4 use bar02 and the first, and lower levels keep the current sprite.
	/// </summary>
	public void SyncHonor( int nHonor, int nRate, int nLv ) {
		honor = nHonor;
		rate = nRate;
		level = nLv;
		
		

		if ( level > 4 ) {
			if ( objEffLvStep.Length > 1 ) {
				objEffLvStep[0].SetActive(false);
				objEffLvStep[1].SetActive(true);
			}
			
			guage.spriteName = "guage_honor_bar03";
		}
		else if ( level > 2 ) {
			if ( objEffLvStep.Length > 0 ) {
				objEffLvStep[0].SetActive(true);
			}
			guage.spriteName = "guage_honor_bar02";
		}

		// The rate is a percentage, so 40 fills the gauge to 0.4.
		guage.fillAmount = (float)(nRate)/100.0f;
		
		
		// For example, honor 12 with base 500 shows 1700.
		int startMoney = honor * 100 + mBaseMoney;
		lvLabel.text = Util.DisplayMoneyHonor(startMoney);
		
	}
	
	public void SetHonor( int nHonor, int nRate, int nLv ) {
		int startMoney = honor * 100 + mBaseMoney;
		int endMoney = nHonor * 100 + mBaseMoney;
		honor = nHonor;
		mTargetRate = nRate;
		mTargetLv = nLv;
		
		// Gives one AddTime for each level gained plus one more. Going from level 1 to level 3
		// takes 900 ms.
		mTotalAddTime = (mTargetLv - level) * AddTime + AddTime;
		// The label animation runs apart from the gauge, which Update advances once mbNeedUpdated
		// is set.
		StartCoroutine(SetHonor_Coroutine(startMoney, endMoney));
		
		mbNeedUpdated = true;
	}
	
	
	/// <summary>
	/// Interpolates the label from startMoney to endMoney over mTotalAddTime, rounding each frame's
	/// value.
	/// </summary>
	private IEnumerator SetHonor_Coroutine( int startMoney, int endMoney ) {
		if ( lvLabel == null ) {
			yield return 0;
			yield break;
		}
		
		float accumTime = 0.0f;	
		while( accumTime < (mTotalAddTime/1000.0f) )
		{
			accumTime += Time.deltaTime;
			float t = accumTime / (mTotalAddTime/1000.0f);
			int currentMoney = Mathf.RoundToInt( Mathf.Lerp( startMoney, endMoney, t ) );
			
			if ( lvLabel ) {
				lvLabel.text = Util.DisplayMoneyHonor(currentMoney);
			}
			yield return 0;
		}
		
	}
	
	/// <summary>
	/// The money, asset and ranks are held until PlayUpdateMoney applies them. Setting mTargetLv to
	/// 0 makes a later flush drain every level.
	/// </summary>
	public void InitHonor( Character chr, int addmoney, int money, int asset, List<int> ranks ) {
		mTargetLv = 0;
		mTargetRate = 0;
		mOwner = chr;
		mMoney = money;
		mAsset = asset;
		mRanks = ranks;
		
		GameObject honorgetObj = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/honor_get") as GameObject);
		mHonorGetBhv = honorgetObj.GetComponent<HonorGetBhv>();
		if ( mHonorGetBhv != null ) {
			mHonorGetBhv.SetInfo( this, chr.PosIndex, chr.GetCenterTF(), addmoney );
		}
		mbNeedUpdated = true;
	}
	
	public void FlushHonor() {
		
		if ( mInitHonor == true ) {	// already flusing
			return;
		}
		
		mInitHonor = true;
		
		// Splits FlushTime across the levels to drain. For example, level 3 with a target of 0
		// gives 333 ms per level, and level 0 gets the full 1000 ms.
		if ( mTargetLv == level ) {
			mRemainTimePerLev = FlushTime;
		}
		else {
			mRemainTimePerLev = FlushTime / (level - mTargetLv);
		}
		
		mRemainTime = mRemainTimePerLev;
		// Scaling by the current fill makes the gauge fall linearly from its present value: with
		// fill 0.5, mFullTime is 2000, so after 500 ms the fill is 0.25.
		mFullTime = mRemainTime / guage.fillAmount;
		PlayHonorGetTrail();
	}
	
	private void PlayHonorGetTrail() {
		// Spawns one trail per level plus one, 0.2 s apart. Level 2 gives trails at 0, 0.2 and 0.4
		// s.
		for ( int i = 0; i < level+1; ++i ) {
			Invoke("_PlayHonorGetTrail", i*0.2f );
		}
	}
	
	private void _PlayHonorGetTrail() {
		GameObject trailObj = Util.AddChildLocal(GameUIContext.center, Resources.Load("game/honor_get_trail") as GameObject);
		
		HonorGetTrailBhv trailBhv = trailObj.GetComponent<HonorGetTrailBhv>();
		trailBhv.SetTarget( transform, mHonorGetBhv );

	}
	
	public void PlayUpdateMoney() {
		// Honor is cleared to 0 here because the stored money and asset replace it.
		mOwner.Money = mMoney;
		mOwner.Asset = mAsset;
		mOwner.Honor = 0;
		mOwner.OnMoneyUpdated();
		GameContext.gameStage.SendMessage("UpdateCharRanks", mRanks);
	}
	
	private void Update() {
		if ( !mbNeedUpdated ) return;
		
		honorEff.transform.localScale = new Vector3( guage.fillAmount, 1.0f, 1.0f);
		// While flushing, each expired timer above level 0 refills the gauge and drops one level.
		// At level 0, the expiry calls Reset, which also ends the flush.
		if ( mInitHonor == true ) {
			if ( level <= 0 ) {
				if ( mRemainTime > 0 ) {
					mRemainTime -= (int)(Time.deltaTime * 1000f);
					if ( mRemainTime >= 0 ) {
						guage.fillAmount = ((float)mRemainTime / (float)mFullTime);
					}
				}
				else {
					Reset();
				}
			}
			else if ( level > 0 ){
				if ( mRemainTime > 0 ) {
					mRemainTime -= (int)(Time.deltaTime * 1000f);
					
					if ( mRemainTime >= 0 ) {
						guage.fillAmount = ((float)mRemainTime / (float)mFullTime);
					}
				}
				else {
					guage.fillAmount = 1.0f;
					mRemainTime = mRemainTimePerLev;
					mFullTime = mRemainTime / guage.fillAmount;
					--level;
				}
			}
		}
		else {
			// At the target level, the fill rises by 1/3 per second for gaps under 10 points and
			// by 1/2 otherwise. Once it reaches the target, updates stop and rate is committed.
			if ( mTargetLv == level ) {
				if ( mTargetRate > rate ) {
					if ( mTargetRate > guage.fillAmount*100.0f ) {
						if ( mTargetRate - rate < 10 ) {
							guage.fillAmount += Time.deltaTime / 3.0f;
						}
						else {
							guage.fillAmount += Time.deltaTime / 2.0f;
						}
					}
					else {
						mbNeedUpdated = false;
						rate = mTargetRate;
					}
				}
			}
			else if ( mTargetLv > level ) {
				// Below the target level, the fill rises at 1 per second. Each time it fills, it
				// wraps to 0, the level goes up, the tier sprite is updated and a copy of lvEffObj
				// is spawned.
				if ( guage.fillAmount < 1.0f ) {
					guage.fillAmount += Time.deltaTime;
				}
				else {
					guage.fillAmount = 0;
					rate = 0;
					++level;
					if ( level > 4 ) {
						if ( objEffLvStep.Length > 1 ) {
							objEffLvStep[0].SetActive(false);
							objEffLvStep[1].SetActive(true);
						}
						
						guage.spriteName = "guage_honor_bar03";
					}
					else if ( level > 2 ) {
						if ( objEffLvStep.Length > 0 ) {
							objEffLvStep[0].SetActive(true);
						}
						guage.spriteName = "guage_honor_bar02";
					}
					
					GameObject lvLevObj = Util.AddChildLocal(this.gameObject, lvEffObj);
					lvLevObj.SetActive(true);
				}
			}
		}
	}
}
