/*
 * Lets the player pick a character as the target of a spell. Start clears the camera target, and
 * Update waits until the camera stops moving before building the selection UI once. That step
 * shows the spell dialog, turns on each eligible character's "choice" marker and wires its button
 * to OnClickedCharButton. A click casts the spell from the local character onto the chosen
 * character and destroys this component. OnDestroy then hides the dialog and the markers again.
 */
using UnityEngine;

public class PlayerSelector : MonoBehaviour 
{
	public int SpellId = 0;
	public bool IncludeLocalPlayer = true;

	/// <summary>
	/// Set by InitSelector so that Update builds the selection UI only once.
	/// </summary>
	bool mInitialize = false;
	
	// Use this for initialization
	void Start () 
	{
        if (GameContext.cameraController != null)
        {
            GameContext.cameraController.SetTarget(null);
        }
	}
	
	void InitSelector() 
	{
		mInitialize = true;

		if (GameUIContext.dlgSpellUserSelect == null) 
		{
			// The dialog is created on first use and kept in GameUIContext, so later selectors
			// reuse the same instance.
			GameUIContext.dlgSpellUserSelect = Util.AddChildLocal(GameUIContext.center, Resources.Load("IngameUI/spell/SpellUserSelectDlg") as GameObject);
		}
		
		SpellSelectDlgBhv dlg = GameUIContext.dlgSpellUserSelect.GetComponent<SpellSelectDlgBhv>();
		Spell spell = SpellTable.Get(SpellId);
		if (spell != null) 
		{
			dlg.SetInfo(spell.mSpellName, SpellTable.GetSpellActionDesc1(SpellId));
			GameUIContext.dlgSpellUserSelect.SetActive(true);
		}

		int nCharacterCount = GameContext.gameStage.GetCharacterCount();
		for (int i = 0; i < nCharacterCount; ++i) 
		{
			Character character = GameContext.gameStage.GetCharacterByIndex(i);
			// When IncludeLocalPlayer is false the local character gets no marker, and OnDestroy
			// applies the same filter.
			if (character.LocalCharacter && !IncludeLocalPlayer)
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
					// The character id is stored on the button so that OnClickedCharButton can map
					// a click back to a character.
					btnBhv.charId = character.Id;
					UIEventListener.Get(charButton.gameObject).onClick = OnClickedCharButton;					
				}
			}
			
		}
		
	}

	void OnDestroy() 
	{		
		if (GameUIContext.dlgSpellUserSelect != null)
			GameUIContext.dlgSpellUserSelect.SetActive(false);

		int nCharacterCount = GameContext.gameStage.GetCharacterCount();
		for (int i = 0; i < nCharacterCount; ++i) 
		{
			Character character = GameContext.gameStage.GetCharacterByIndex(i);
			if (character.LocalCharacter && !IncludeLocalPlayer)
				continue;
			
			GameObject creatureObj = character.GetUIObject();
			Transform choiceTrans = Util.FindChildTransform(creatureObj.transform, "choice");
			if (choiceTrans != null) 
			{
				choiceTrans.gameObject.SetActive(false);
			}
			
		}
	}

	void Update() 
	{
        // The selector is built on the first frame the camera is not moving, and is never rebuilt
        // after that.
        if (GameContext.cameraController.IsMoving())
            return;

        if (!mInitialize && !GameContext.cameraController.IsMoving())
        {
            InitSelector();
            return;
        }
	}
	
	public void OnClickedCharButton(GameObject go)
	{
		CharButtonBhv charBtn = go.GetComponent<CharButtonBhv>();
		if (charBtn != null) {
			// Buttons without a CharButtonBhv are ignored.
			UseSkill(charBtn.charId);
		}
	}
	
	private void UseSkill(int charId)
	{
		Spell spell = SpellTable.Get(SpellId);
		if (spell != null) 
		{
            // The local character casts the spell and the chosen id is passed as the target.
            spell.Use(GameContext.localCharacter, charId, -1, -1, 999);
		}
		
		// Destroying the object runs OnDestroy, which ends the selection even if no spell was
		// found.
		Destroy(gameObject);
	}
}
