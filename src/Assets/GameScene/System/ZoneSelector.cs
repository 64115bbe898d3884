/*
 * Runs a modal zone-picking step for one spell or one of the special selectors, then sends the
 * chosen zone. Reload fills the labels, plays the appear tween and registers the control as a UI
 * sequence; OnActivation disables or highlights zones, plays a voice line or tips, and turns modal
 * mode on. Update turns a left click on a zone collider into Select, which uses the spell or sends
 * a request packet, shows a touch effect and calls Hide. Hide re-enables the zones, ends modal
 * mode and deactivates the object; mInitialize makes it do nothing unless Reload ran since the
 * last Hide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZoneSelector : UISeqControl
{
	public int spellId;
	public List<int> selectableZones;

	/// <summary>
	/// These ids reach their packet branches in Select only when SpellTable.Get returns null for
	/// them, because the spell branch is tried first.
	/// </summary>
	public const int LEVUP_SELECTOR = 910;
	public const int ARENA_SELECTOR = 911;
	public const int PORTAL_SELECTOR = 912;
	public const int ARENA_DEF_SELECTOR = 913;
	public const int SUDDEN_SELECTOR = 914;
	public UILabel descLabel;
	public UILabel titleLabel;
	public UITweener apearTween;

	/// <summary>
	/// Clicks are ignored until fTimer reaches at least 0.4 seconds, or the current frame's delta
	/// if that is larger; at 60 fps that is about 24 frames.
	/// </summary>
	float fInterval = 0.4f;
	GameObject mObjSelected;
	bool mInitialize = false;

	float fTimer = 0.0f;

	int mUISeq = 0;

	// Use this for initialization
	void Start()
	{
	}

	public void Reload()
	{
		if (GameContext.cameraController != null)
		{
			// Clears the camera's follow target while the player picks a zone.
			GameContext.cameraController.SetTarget(null, false);
		}
			

		mInitialize = true;

		// A real spell shows its name and first description; a special selector has no table
		// entry, so both labels come from the description lookups.
		Spell spell = SpellTable.Get(spellId);
		if (spell != null)
		{
			titleLabel.text = spell.mSpellName;
			descLabel.text = SpellTable.GetSpellActionDesc1(spellId);
		}
		else
		{
			titleLabel.text = SpellTable.GetSpellActionDesc1(spellId);
			descLabel.text = SpellTable.GetSpellActionDesc2(spellId);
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

		// With an explicit list, zones outside it are disabled. With an empty list, only the
		// portal selector highlights anything, and it highlights the non-portal zones.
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
					zoneInfo.HighLight(false);
				}
			}
		}
		else if (spellId == PORTAL_SELECTOR)
		{
			for (int i = 0; i < GameContext.ZoneCount; ++i)
			{
				ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
				if (zoneInfo.MainType != enZoneMainType.Portal)
				{
					zoneInfo.HighLight(false);
				}
			}
		}

		if (spellId == LEVUP_SELECTOR)
		{
			if(SceneSingleton<VoiceAudioController>.Instance != null && !GameContext.gameStage.IsTutorialVoiceTurnOn)
			{
				SceneSingleton<VoiceAudioController>.Instance.StartLevelUp();
			}
		}
		else if (spellId == SUDDEN_SELECTOR)
		{
			if(SceneSingleton<VoiceAudioController>.Instance != null && !GameContext.gameStage.IsTutorialVoiceTurnOn)
			{
				SceneSingleton<VoiceAudioController>.Instance.SuddenSelect();
			}

			// 1회만 팁을 띄움. 이미 띄웠는지도 1회분 세이브.
			bool bShow = GameUIContext.tipController.ShowOnceGameTip("sudden_att_select1", 2.0f);
			if (!bShow)
			{
				bShow = GameUIContext.tipController.ShowOnceGameTip("sudden_att_select2", 2.0f);
			}
		}
		else if (spellId == ARENA_SELECTOR)
		{
			if(SceneSingleton<VoiceAudioController>.Instance != null && !GameContext.gameStage.IsTutorialVoiceTurnOn)
			{
				SceneSingleton<VoiceAudioController>.Instance.ArenaZoneSelect();
			}
		}

		else if (spellId == ARENA_DEF_SELECTOR)
		{
			if(SceneSingleton<VoiceAudioController>.Instance != null && !GameContext.gameStage.IsTutorialVoiceTurnOn)
			{
				SceneSingleton<VoiceAudioController>.Instance.Arena2Select();
			}
		}
		GameUIContext.DoModal = true;
	}

	public void Hide()
	{
		if (mInitialize == false)
			return;

		for (int i = 0; i < GameContext.ZoneCount; ++i)
		{
			ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
			// Null zones are skipped here, although the other loops in this class call into each
			// zone without a null check.
			if(zoneInfo != null)
			{
				zoneInfo.Enabled();
			}
		}

		mInitialize = false;

		GameUIContext.DoModal = false;
		GameUIContext.RemoveUISequence(mUISeq);
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		float deltaTime = fInterval;
		if (Time.deltaTime > deltaTime)
			deltaTime = Time.deltaTime;

		// Returning here also skips the timer increment, so the delay does not count down while
		// the camera moves.
		if (GameContext.cameraController.IsMoving())
			return;

		if (fTimer >= deltaTime)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			int layerMask = GameLayerIdx.ZoneMask;
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 10000, layerMask))
			{
				mObjSelected = hit.collider.gameObject;

				if (Input.GetMouseButtonDown(0))
				{
					string str = mObjSelected.name;
					// The two characters at indexes 4 and 5 of the hit object's name are read as
					// the id, so "07" there gives zone 7; int.Parse throws if they are not digits.
					int zoneId = int.Parse(str.Substring(4, 2));

					// With an empty list, any zone except the local character's current position
					// can be picked.
					if (selectableZones.Count > 0)
					{
						if (selectableZones.Contains(zoneId))
						{
							Select(zoneId);
						}
					}
					else if (zoneId != GameContext.localCharacter.GetCurrentPos())
					{
						Select(zoneId);
					}
					
				}
			}
		}
		fTimer += Time.deltaTime;
	}

	void Select(int zoneId)
	{
		Spell spell = SpellTable.Get(spellId);

		ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);

		if (spell != null)
		{
			// The zone's current owner is passed as the target.
			spell.Use(GameContext.localCharacter, zoneInfo.OwnerId, zoneId, -1, 999);
		}
		else if (spellId == LEVUP_SELECTOR)
		{
			CG_LevUpStartReq pakcet = new CG_LevUpStartReq();
			pakcet.zId = zoneId;
			pakcet.SendPacket();
		}

		else if (spellId == ARENA_SELECTOR || spellId == ARENA_DEF_SELECTOR)
		{
			CG_RewardEventArenaReq pakcet = new CG_RewardEventArenaReq();
			pakcet.zoneId = zoneId;
			pakcet.SendPacket();
		}

		else if (spellId == PORTAL_SELECTOR)
		{
			CG_UsePortalReq pakcet = new CG_UsePortalReq();
			pakcet.sender = GameContext.localCharacter.Id;
			pakcet.targetzone = zoneId;
			pakcet.SendPacket();
		}
		else if (spellId == SUDDEN_SELECTOR)
		{
			CG_SelectSuddenAttackReq pakcet = new CG_SelectSuddenAttackReq();
			pakcet.zoneId = zoneId;
			pakcet.SendPacket();
		}

		// The effect is added before Hide deactivates this object.
		zoneInfo.Add3DEffectInstantly("game/touch_select", enZoneEffectPos.SelectPos);

		Hide();
	}
}
