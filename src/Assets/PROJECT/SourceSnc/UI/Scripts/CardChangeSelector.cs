/*
 * Runs a spell's zone-picking step. Reload fills the title and description from SpellTable, plays
 * the appear tween and adds itself to the UI sequence, and OnActivation disables each zone not in
 * selectableZones, highlights the rest and turns on modal mode. Update raycasts the mouse onto
 * zones, and a click on a selectable zone runs SelectZone, which re-enables all zones and switches
 * the local player's deck to spell change. UseSkill then casts the spell on that zone with the
 * chosen card, and Hide undoes the zone and modal state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardChangeSelector : UISeqControl
{
	public int spellId;
	public List<int> selectableZones;

	public UILabel descLabel;
	public UILabel titleLabel;
	public UITweener apearTween;

	GameObject mObjSelected;
	bool mInitialize = false;
	/// <summary>
	/// -1 means no zone picked yet; Update stops raycasting once it is set.
	/// </summary>
	int mSelectedZone = -1;

	int mUISeq = 0;

	public void Reload()
	{
		if (GameContext.cameraController != null)
		{
			GameContext.cameraController.SetTarget(null, false);
		}

		mInitialize = true;
		mSelectedZone = -1;

		Spell spell = SpellTable.Get(spellId);
		if (spell != null)
		{
			titleLabel.text = spell.mSpellName;
			descLabel.text = SpellTable.GetSpellActionDesc1(spellId);
		}

		if (apearTween != null)
		{
			apearTween.ResetToBeginning();
			apearTween.PlayForward();
		}

		mUISeq = GameUIContext.AddUISequence(this, false);
	}

	public override void OnActivation()
	{
		base.OnActivation();

		for (int i = 0; i < GameContext.ZoneCount; ++i)
		{
			ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			if (!selectableZones.Contains(i))
			{
				zoneInfo.Disabled();
			}
			else
			{
				zoneInfo.HighLight(false);
			}
		}

		GameUIContext.DoModal = true;
	}

	public int GetZoneId()
	{
		return mSelectedZone;
	}

	public void Hide()
	{
		// Makes Hide do nothing unless Reload ran since the last Hide, so the sequence is not
		// removed twice.
		if (mInitialize == false)
			return;

		EnableZones();

		mInitialize = false;
		mSelectedZone = -1;

		GameUIContext.DoModal = false;
		GameUIContext.RemoveUISequence(mUISeq);
		gameObject.SetActive(false);
	}

	void EnableZones()
	{
		for (int i = 0; i < GameContext.ZoneCount; ++i)
		{
			ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			if (zoneInfo != null)
			{
				zoneInfo.Enabled();
			}
		}
	}

	void Update()
	{
		if (mSelectedZone != -1)
			return;

		if (GameContext.cameraController.IsMoving())
			return;

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 10000, GameLayerIdx.ZoneMask))
		{
			mObjSelected = hit.collider.gameObject;

			if (Input.GetMouseButtonDown(0))
			{
				// Takes characters 4 and 5 of the hit object's name as the zone id: a name like
				// zone12 gives 12.
				int zoneId = int.Parse(mObjSelected.name.Substring(4, 2));
				if (selectableZones.Contains(zoneId))
				{
					SelectZone(zoneId);
				}
			}
		}
	}

	void SelectZone(int zoneId)
	{
		mSelectedZone = zoneId;

		ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);
		zoneInfo.Add3DEffectInstantly("game/touch_select", enZoneEffectPos.SelectPos);

		EnableZones();
		descLabel.text = SpellTable.GetSpellActionDesc2(spellId);

		GameContext.localPlayer.SetCardDeckActType(enCardDeckActType.Act_ChangeSpell, zoneId, true);
	}

	public void UseSkill(Card card)
	{
		Spell spell = SpellTable.Get(spellId);
		ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(mSelectedZone);

		if (spell != null && zoneInfo != null)
		{
			spell.Use(GameContext.localCharacter, zoneInfo.OwnerId, mSelectedZone, -1, card != null ? card.OID : Card.INVALID_OID);
		}

		Hide();
	}
}
