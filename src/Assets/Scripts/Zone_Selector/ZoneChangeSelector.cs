/*
 * Runs a two-zone spell selection as a UI sequence step. Reload resets both choices, fills the
 * labels, replays the appear tween and registers this control with GameUIContext. OnActivation
 * then marks selectableZones. In Update, a click on an allowed zone first fills mFirstSelectedZone
 * and switches the allowed set to selectableZones2 through ReloadSecondZones. A second click fills
 * mSecondSelectedZone and calls UseSkill. UseSkill casts with the first zone's owner and both ids,
 * then Hide re-enables every zone, removes the sequence entry and deactivates the object, so
 * Reload is needed before each reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZoneChangeSelector : UISeqControl 
{
	public int spellId = 0;
	/// <summary>
	/// When empty, OnActivation leaves all zones as they are, and Update still rejects every first
	/// click, since Contains is false for every id.
	/// </summary>
	public List<int> selectableZones;
	/// <summary>
	/// Same rule as selectableZones, applied to the second pick.
	/// </summary>
	public List<int> selectableZones2;

	public UILabel descLabel;
	public UILabel titleLabel;
	public UITweener apearTween;
	
	GameObject mObjSelected;	

	bool mInitialize = false;
	bool mSecondInitialize = false;

	/// <summary>
	/// Handle returned by AddUISequence. Hide passes it back to RemoveUISequence.
	/// </summary>
	int mUISeq;
	int mFirstSelectedZone = -1;
	int mSecondSelectedZone = -1;
	
	// Use this for initialization
	void Start () 
	{}

    /// <summary>
    /// Resets both picks to -1 so that Update accepts clicks again, and sets mInitialize, which
    /// Hide requires before it does anything.
    /// </summary>
    public void Reload()
    {
        if (GameContext.cameraController != null)
        {
            GameContext.cameraController.SetTarget(null);
        }

        mInitialize = true;
        mSecondInitialize = false;
        mFirstSelectedZone = -1;
        mSecondSelectedZone = -1;

        Spell spell = SpellTable.Get(spellId);
        if (spell != null)
        {
            titleLabel.text = spell.mSpellName;
            descLabel.text = SpellTable.GetSpellActionDesc1(spellId);
        }
        //spell발동시 UI 표시 이펙트 추가
        if (apearTween != null)
        {
            apearTween.ResetToBeginning();
            apearTween.PlayForward();
        }
        mUISeq = GameUIContext.AddUISequence(this, false);
    }
	
	/// <summary>
	/// Zones outside the first set are disabled and those inside are highlighted with
	/// HighLight(true).
	/// </summary>
	public override void OnActivation()
	{
		base.OnActivation();
		
		if (selectableZones.Count > 0)
		{
            for (int i = 0; i < GameContext.ZoneCount; ++i)
            {
                ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
				if (!selectableZones.Contains(i))
				{
					zoneInfo.Disabled();
				}	
				else
				{
					zoneInfo.HighLight(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Every zone is re-enabled first, so zones disabled for the first pick do not stay disabled
	/// for the second.
	/// </summary>
	void ReloadSecondZones()
	{
		descLabel.text = SpellTable.GetSpellActionDesc2(spellId);

		mSecondInitialize = true;

		for (int i = 0; i < GameContext.ZoneCount; ++i)
		{
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			if (zoneInfo != null)
				zoneInfo.Enabled();
		}

		if (selectableZones2.Count > 0)
		{
            for (int i = 0; i < GameContext.ZoneCount; ++i)
            {
                ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
				if (!selectableZones2.Contains(i))
				{
					zoneInfo.Disabled();
				}	
				else
				{
					zoneInfo.HighLight(true);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless Reload has run since the last Hide, so repeated calls restore zones and
	/// remove the sequence only once.
	/// </summary>
	public void Hide()
	{
		if (!mInitialize)
			return;
		
		for (int i = 0; i < GameContext.ZoneCount; ++i)
		{
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			if (zoneInfo != null)
				zoneInfo.Enabled();
		}

		mInitialize = false;
		mSecondInitialize = false;
		GameUIContext.RemoveUISequence(mUISeq);

		gameObject.SetActive(false);
	}
	
	void Update() 
	{
        if (GameContext.cameraController.IsMoving())
            return;

        // After both picks, clicks are ignored until Reload clears them.
        if (mFirstSelectedZone != -1 && mSecondSelectedZone != -1)
            return;


        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		int zoneLayerIdx = GameLayerIdx.ZoneMask;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000.0f, zoneLayerIdx )) 
		{
			mObjSelected = hit.collider.gameObject;
			string objName = mObjSelected.name;
			// Names shorter than six characters are skipped so that Substring(4, 2) cannot throw.
			if (objName.Length < 6)
				return;
			
			int zoneId = int.Parse (objName.Substring(4, 2));
			
			// The allowed set depends on the step: selectableZones for the first pick,
			// selectableZones2 for the second.
			if (mFirstSelectedZone == -1)
			{
				if (!selectableZones.Contains(zoneId))
					return;
			}
			else if (mSecondSelectedZone == -1)
			{
				if (!selectableZones2.Contains(zoneId))
					return;
			}
			
			if (Input.GetMouseButtonDown(0)) 
			{
				// 첫번째 선택된 구역이다 너는 데려가거나 바꿀녀석이다.
				if (mFirstSelectedZone == -1)
				{
					mFirstSelectedZone = zoneId;

					ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(mFirstSelectedZone);
					if (zoneInfo != null)
					{
                        zoneInfo.Add3DEffectInstantly("game/touch_select", enZoneEffectPos.SelectPos);
					}

					if (!mSecondInitialize)
					{
						ReloadSecondZones();
					}
				}
				// 그 다음 구역이다.
				else if (mSecondSelectedZone == -1)
				{
					mSecondSelectedZone = zoneId;

					ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(mSecondSelectedZone);
					if (zoneInfo != null)
					{
                        zoneInfo.Add3DEffectInstantly("game/touch_select", enZoneEffectPos.SelectPos);
					}
					UseSkill();
				}
			}
        }
	}

	public void UseSkill()
	{
		Spell spell = SpellTable.Get(spellId);
		if (spell != null)
		{
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(mFirstSelectedZone);
			if (zoneInfo != null)
			{
                // The first zone's OwnerId is passed as the target character, followed by the
                // first and second zone ids.
                spell.Use(GameContext.localCharacter, zoneInfo.OwnerId, mFirstSelectedZone, mSecondSelectedZone, 999);
			}
			else
			{
                spell.Use(GameContext.localCharacter, Character.INVALID_ID, -1, -1, 999);
			}
		}
		
		// Hide runs even when the spell is not found, so the zones are restored either way.
		Hide();
	}
}
