/*
 * Runs a two-step target pick for a spell. On the first frame the camera is still, InitSelector
 * shows a zone dialog, puts an arrow over each zone the local character holds and disables every
 * other zone. A left click on one of those zones stores it in mFirstSelectedZone, and
 * InitSecondSelector then swaps to a character dialog with a choice button on each non-local
 * character. A click on one of those buttons casts the spell with the stored zone and that
 * character and destroys the selector. If the local character holds no zones, the spell is cast at
 * once with zone -1 and an invalid character id. OnDestroy undoes the zone states, dialogs and
 * choice buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DonateSelector : MonoBehaviour 
{
	/// <summary>
	/// Looked up in SpellTable for the dialog texts and for the cast, so it must be set before the
	/// first Update calls InitSelector.
	/// </summary>
	public int SpellId = 0;

    GameObject mObjSelected;
	/// <summary>
	/// Arrows are built in InitSelector and destroyed either in InitSecondSelector or in OnDestroy,
	/// whichever comes first.
	/// </summary>
	List<GameObject> mObjArrows = new List<GameObject>();
	/// <summary>
	/// -1 means no zone is chosen yet. Once it is set, Update stops raycasting, and the value
	/// becomes the zone argument of the cast.
	/// </summary>
	int mFirstSelectedZone = -1;
	/// <summary>
	/// Filled by InitSelector. Update reads it only after mInitialize is true.
	/// </summary>
	List<int> mZones;

	/// <summary>
	/// Set at the start of InitSelector, so the early return for a character with no zones still
	/// keeps Update from calling it again.
	/// </summary>
	bool mInitialize = false;
	/// <summary>
	/// Tells OnDestroy whether the arrows and zone states were already restored by InitSelector's
	/// successor step.
	/// </summary>
	bool mSecondInitialize = false;
	
	// Use this for initialization
	void Start () 
	{
        // Passes null as the camera target when a controller exists.
        if (GameContext.cameraController != null)
        {
            GameContext.cameraController.SetTarget(null);
        }
	}
	
	void InitSelector() 
	{
		mInitialize = true;

		// The dialog is created once and cached in GameUIContext, then reused by later selectors.
		if (GameUIContext.dlgSpellZoneSelect == null) 
		{
			GameUIContext.dlgSpellZoneSelect = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/spell/SpellZoneSelectDlg") as GameObject);
		}

		SpellSelectDlgBhv dlg = GameUIContext.dlgSpellZoneSelect.GetComponent<SpellSelectDlgBhv>();
		Spell spell = SpellTable.Get(SpellId);
		// If the spell is not found, the dialog text is left unchanged and the dialog is not
		// activated here.
		if (spell != null) 
		{
			dlg.SetInfo(spell.mSpellName, SpellTable.GetSpellActionDesc1(SpellId));
			GameUIContext.dlgSpellZoneSelect.SetActive(true);
		}
		
		bool isSelectable = true;
        mZones = GameContext.gameStage.GetMyZoneInCreature(GameContext.localCharacter.Id);
        if (mZones.Count == 0)
            isSelectable = false;

		if (!isSelectable) 
		{
			// 나의 구역을 아무 곳도 가지고 있지 않으므로 
			// 바로 아무 구역에 아무 PC나 선택한 것으로 처리한다
			UseSkill(-1, Character.INVALID_ID);
			// UseSkill destroys this object, so returning here skips building arrows for a
			// selector that is going away.
			return;
		}

		foreach (int index in mZones) 
		{
			ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(index);

			GameObject objArrow = Util.AddChildWithLocalPosition(GameUIContext.center, Resources.Load("IngameUI/InGame/Arrow") as GameObject);
			Arrow arrow = objArrow.GetComponent<Arrow>();
			arrow.target = zoneInfo.mObjZone;
			arrow.UpdateCamera();
			
			mObjArrows.Add(objArrow);
		}

		// Zones outside mZones are disabled. Held zones get HighLight(false).
		for (int i = 0; i < GameContext.ZoneCount; ++i) 
		{
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);

			if (!mZones.Contains(i)) 
			{
				zoneInfo.Disabled();
			}	
			else
			{
				zoneInfo.HighLight(false);
			}
		}
	}

	/// <summary>
	/// Called from Update on the first valid click. It moves from zone choice to character choice.
	/// </summary>
	void InitSecondSelector()
	{
		mSecondInitialize = true;
		
		GameUIContext.dlgSpellZoneSelect.SetActive(false);

		// 탈환할 구역의 기본 색깔로 되돌린다.
		if (mObjArrows.Count != 0) 
		{
            // Zones are re-enabled only when arrows exist, which means InitSelector got past the
            // empty-zones return.
            for (int i = 0; i < GameContext.ZoneCount; ++i)
			{
                ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
                if (zoneInfo != null)
                    zoneInfo.Enabled();
			}
		}
		
		foreach (GameObject obj in mObjArrows) 
		{
			GameObject.Destroy(obj);
		}
		mObjArrows.Clear();
		
		if (GameUIContext.dlgSpellUserSelect == null) 
		{
			GameUIContext.dlgSpellUserSelect = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/spell/SpellUserSelectDlg") as GameObject);
		}
		
		SpellSelectDlgBhv dlg = GameUIContext.dlgSpellUserSelect.GetComponent<SpellSelectDlgBhv>();
		Spell spell = SpellTable.Get(SpellId);
		if (spell != null) 
		{
			dlg.SetInfo(spell.mSpellName, SpellTable.GetSpellActionDesc2(SpellId));
			GameUIContext.dlgSpellUserSelect.SetActive(true);
		}
		
		
		// The user dialog is shown whether or not the spell was found.
		GameUIContext.dlgSpellUserSelect.SetActive(true);

		int nCharacterCount = GameContext.gameStage.GetCharacterCount();
		for (int i = 0; i < nCharacterCount; ++i) 
		{
			Character character = GameContext.gameStage.GetCharacterByIndex(i);
			// The local character gets no choice button.
			if (character.LocalCharacter)
				continue;
			
			GameObject creatureObj = character.GetUIObject();
			Transform choiceTrans = Util.FindChildTransform(creatureObj.transform, "choice");
			if (choiceTrans != null) 
			{
				choiceTrans.gameObject.SetActive(true);
				Transform charButtonTrans = choiceTrans.Find("btn_chr");
				if (charButtonTrans != null) 
				{
					UIButton charButton = charButtonTrans.GetComponent<UIButton>();
					CharButtonBhv btnBhv = charButtonTrans.GetComponent<CharButtonBhv>();
					// OnClickedCharButton reads this id back from the clicked button.
					btnBhv.charId = character.Id;
					// Assigning onClick replaces any handler a previous selector set on the same
					// button.
					UIEventListener.Get(charButton.gameObject).onClick = OnClickedCharButton;										
				}
			}
			
		}
		
	}

	/// <summary>
	/// When the second step ran, the arrows are already gone and the zones re-enabled, so only the
	/// dialogs and choice buttons are cleaned up here.
	/// </summary>
	void OnDestroy() 
	{		
		if (!mSecondInitialize)
		{
			if (mObjArrows.Count != 0) 
			{
                for (int i = 0; i < GameContext.ZoneCount; ++i)
                {
                    ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(i);
					if (zoneInfo != null)
						zoneInfo.Enabled();
				}
			}
			
			foreach (GameObject obj in mObjArrows) 
			{
				GameObject.Destroy(obj);
			}
			mObjArrows.Clear();
		}

		if (GameUIContext.dlgSpellZoneSelect != null)
			GameUIContext.dlgSpellZoneSelect.SetActive(false);

		if (GameUIContext.dlgSpellUserSelect != null)
			GameUIContext.dlgSpellUserSelect.SetActive(false);

		int nCharacterCount = GameContext.gameStage.GetCharacterCount();
		for (int i = 0; i < nCharacterCount; ++i) 
		{
			Character character = GameContext.gameStage.GetCharacterByIndex(i);
			if (character.LocalCharacter)
				continue;
			
			GameObject creatureObj = character.GetUIObject();
			Transform choiceTrans = Util.FindChildTransform(creatureObj.transform, "choice");
			if (choiceTrans != null) 
			{
				choiceTrans.gameObject.SetActive(false);
			}
			
		}
	}

	/// <summary>
	/// Each frame: wait while the camera moves. On the first still frame, initialise. After a zone
	/// is chosen, do nothing. Otherwise raycast for a zone under the pointer.
	/// </summary>
	void Update() 
	{
        if (GameContext.cameraController.IsMoving())
            return;

        if (!mInitialize && !GameContext.cameraController.IsMoving())
        {
            InitSelector();
            return;
        }
		
		// 첫 번째 구역이 선택되지 않았으면 무조건 갈 수 있다.
        if (mFirstSelectedZone != -1)
            return;

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		int zoneLayerIdx = GameLayerIdx.ZoneMask;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000.0f, zoneLayerIdx )) 
		{
			mObjSelected = hit.collider.gameObject;
			string objName = mObjSelected.name;
			// The zone id is read from the characters at indexes 4 and 5 of the hit object's name.
			// For example, a name whose fifth and sixth characters are "12" gives zone 12. Names
			// shorter than six characters or non-digits there make Substring or int.Parse throw.
			int zoneId = int.Parse (objName.Substring(4, 2));
			
			// Hovering a zone the local character does not hold returns before any click is
			// checked.
			if (mFirstSelectedZone == -1 && !mZones.Contains(zoneId))
                return;

			if (Input.GetMouseButtonDown(0)) 
			{
				// 첫번째 선택된 구역이다 너는 나의 구역이어야 한다.
				if (mFirstSelectedZone == -1)
				{
					mFirstSelectedZone = zoneId;					

					if (!mSecondInitialize)
					{
						InitSecondSelector();
					}
				}
			}
        }
	}
	
	/// <summary>
	/// The handler wired in InitSecondSelector. It pairs the stored zone with the charId kept on
	/// the clicked button.
	/// </summary>
	public void OnClickedCharButton(GameObject go)
	{
		CharButtonBhv charBtn = go.GetComponent<CharButtonBhv>();
		if (charBtn != null) {
			UseSkill(mFirstSelectedZone, charBtn.charId);
		}
	}
	
	/// <summary>
	/// If GetZoneInfo finds the zone, the spell is cast on that zone and character. Otherwise it is
	/// cast with zone -1 and Character.INVALID_ID.
	/// </summary>
	private void UseSkill(int zoneId, int charId)
	{
		Spell spell = SpellTable.Get(SpellId);
		if (spell != null) 
		{
            ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);
			if (zoneInfo != null)
			{
                spell.Use(GameContext.localCharacter, charId, zoneId, -1, 999);
			}
			else
			{
                spell.Use(GameContext.localCharacter, Character.INVALID_ID, -1, -1, 999);
			}
		}
		
		// The object is destroyed even when the spell is missing, which runs OnDestroy's cleanup.
		Destroy(gameObject);
	}
}
