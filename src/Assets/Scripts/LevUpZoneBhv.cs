/*
 * Applies a zone level change when its turn in GameUIContext's UI sequence comes. On activation it
 * sets the new level, plays the level-up label effect only if the level rose, and destroys itself.
 * OnDestroy removes the sequence entry.
 */
using UnityEngine;

public class LevUpZoneBhv : UISeqControl {
	
	private ZoneInfo mZoneInfo;
	private int mLevel;
	private int mUISeq;
	
	
	public void SetInfo( ZoneInfo zoneInfo, int nLevel ) {
		mZoneInfo = zoneInfo;
		mLevel = nLevel;
		mUISeq = GameUIContext.AddUISequence( this, false );
	}
	
	private void OnDestroy() {
		GameUIContext.RemoveUISequence( mUISeq );
	}
	
	public override void OnActivation()
	{
		base.OnActivation();
		
		// The old level is read before SetLevel, because it is needed to detect a rise.
		int originLevel = mZoneInfo.Level;
		mZoneInfo.SetLevel( mLevel, false );
		
		if ( originLevel < mLevel ) {	// 레벨 업
			mZoneInfo.Add2DLabelEffect("bundle/Zone_increase" ,string.Empty, enZoneHitSound.SoundLevUp, enZoneEffectPos.Troops, 2.2f);
		}
		
		Destroy(gameObject);
	}
}
