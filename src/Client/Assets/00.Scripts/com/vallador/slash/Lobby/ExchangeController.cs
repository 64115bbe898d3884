/*
 * Exchange screen that trades fragments for special cards on two tracks: grade-up (type 1) and
 * composite (type 2). Refresh fills each grade's fragment cost, enables a button when the user has
 * enough fragments, and shows the owned card count. Each grade button loads the confirm popup with
 * its type and grade. When the server replies, OnSuccess refreshes the screen and turns on that
 * grade's effect. In the button handlers, index 0 is grade C up to 4 for SS.
 */
using UnityEngine;

public class ExchangeController : MonoBehaviour, ILobbyControl {

	public ExchangeConfirmPopup confirmPopup;

	/// <summary>
	/// These are parallel arrays indexed by grade. The Refresh loop runs to the length of
	/// gradeupFrgmtAmount, so the matching button and sprite arrays must be at least that long;
	/// null slots are skipped.
	/// </summary>
	public UILabel[] gradeupFrgmtAmount;
	public UILabel[] gradeupCardAmount;
	public UISprite[] gradeupCardAmtSpr;
	public UIButton[] gradeupButton;
	public GameObject[] gradeupEff;

	public UILabel[] compositeFrgmtAmount;
	public UILabel[] compositeCardAmount;
	public UISprite[] compositeCardAmtSpr;
	public UIButton[] compositeButton;
	public GameObject[] compositeEff;

	public UILabel gradeupCurrentAmount;
	public UILabel compositeCurrentAmount;

	private TweenAlpha ta;
	void OnEnable()
	{
		LobbyStage.SetState(LobbyState.Lobby_ExchangeCard);

		Refresh();
	}

	void OnDisable()
	{
		LobbyStage.SetState(LobbyState.Lobby_Main);
	}

	public void SetDefaultState()
	{
		gameObject.SetActive(false);
	}

	void Refresh()
	{
		gradeupCurrentAmount.text = string.Format(Localization.Get("oui_exchange_fragment_amount"), AccountSystem.User.GradeUpFragment);
		compositeCurrentAmount.text = string.Format(Localization.Get("oui_exchange_fragment_amount"), AccountSystem.User.CompositeFragment);

		// The loop covers every index from 0, although the grade-up handlers only use grades 2 to
		// 4.
		for ( int i=0; i<gradeupFrgmtAmount.Length; ++i )
		{
			int iFrgmtAmt = SpecialCardExchangeTable.GetAmount(1, i);
			
			if ( gradeupFrgmtAmount[i] != null )
				gradeupFrgmtAmount[i].text = string.Format(Localization.Get("oui_exchange_gradeup_fragment"), iFrgmtAmt);

			if ( gradeupButton[i] != null )
			{
				// A button is enabled when fragments are at least the cost: 30 fragments against a
				// cost of 30 enables it, while 29 disables it.
				if (AccountSystem.User.GradeUpFragment >= iFrgmtAmt ) gradeupButton[i].isEnabled = true;
				else gradeupButton[i].isEnabled = false;
			}

			if ( gradeupCardAmount[i] != null )
			{
				// The grade-up card id is 60000000 plus the grade index, so index 3 gives
				// 60000003.
				int iCardAmt = AccountSystem.User.GradeUpCardCount(60000000+i);
				
				gradeupCardAmount[i].text = string.Format(Localization.Get("oui_exchange_has_card"), iCardAmt);
				
				// label_r marks a grade the user already owns at least one card of; label_b marks
				// none.
				if ( iCardAmt > 0 )
					gradeupCardAmtSpr[i].spriteName = "label_r";
				else
					gradeupCardAmtSpr[i].spriteName = "label_b";
			}
		}

		for ( int i=0; i<compositeFrgmtAmount.Length; ++i )
		{
			int iFrgmtAmt = SpecialCardExchangeTable.GetAmount(2, i);
			
			if ( compositeFrgmtAmount[i] != null )
				compositeFrgmtAmount[i].text = string.Format(Localization.Get("oui_exchange_composite_fragment"), iFrgmtAmt);

			if ( compositeButton[i] != null )
			{
				if (AccountSystem.User.CompositeFragment >= iFrgmtAmt ) compositeButton[i].isEnabled = true;
				else compositeButton[i].isEnabled = false;
			}

			if ( compositeCardAmount[i] != null )
			{
				// Composite card ids start at 60000100, so index 1 gives 60000101.
				int iCardAmt = AccountSystem.User.CompositeCardCount(60000100+i);
				
				compositeCardAmount[i].text = string.Format(Localization.Get("oui_exchange_has_card"), iCardAmt);
				
				if ( iCardAmt > 0 )
					compositeCardAmtSpr[i].spriteName = "label_r";
				else
					compositeCardAmtSpr[i].spriteName = "label_b";
			}
		}
	}

	public void OnSuccess(GC_ExchangeSpecialCardRes pkt)
	{
		Refresh();

		if ( pkt.nType == 1 )
		{
			// Reverses the id mapping: 60000004 gives effect index 4. Any type other than 1 is
			// handled as composite.
			int idx = pkt.nGetCardId - 60000000;
			if ( gradeupEff[idx] != null )
				gradeupEff[idx].SetActive(true);
		}
		else
		{
			int idx = pkt.nGetCardId - 60000100;
			
			if ( compositeEff[idx] != null )
				compositeEff[idx].SetActive(true);
		}
	}
	
	public void OnBackButtonPressed()
	{
		// If the popup is open, back closes only the popup and stops there.
		if ( confirmPopup.gameObject.activeInHierarchy )
		{
			confirmPopup.OnCancelPressed();
			return;
		}

		LobbyStage.SetMainActive(true, this);
	}

	/// <summary>
	/// The popup's amount text is copied from that grade's cost label, so it shows whatever the
	/// last Refresh wrote there.
	/// </summary>
	public void OnGradeUpSSPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_gradeup_ss"));
		confirmPopup.lbAmount.text = gradeupFrgmtAmount[4].text;

		confirmPopup.nType = 1;
		confirmPopup.nGrade = 4;

		confirmPopup.gameObject.SetActive(true);
	}
	public void OnGradeUpSPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_gradeup_s"));
		confirmPopup.lbAmount.text = gradeupFrgmtAmount[3].text;

		confirmPopup.nType = 1;
		confirmPopup.nGrade = 3;

		confirmPopup.gameObject.SetActive(true);
	}
	public void OnGradeUpAPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_gradeup_a"));
		confirmPopup.lbAmount.text = gradeupFrgmtAmount[2].text;

		confirmPopup.nType = 1;
		confirmPopup.nGrade = 2;
		
		confirmPopup.gameObject.SetActive(true);
	}
	/// <summary>
	/// The composite handlers follow the same pattern with type 2, covering grades 0 (C) to 4 (SS).
	/// </summary>
	public void OnCompositeSSPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_composite_ss"));
		confirmPopup.lbAmount.text = compositeFrgmtAmount[4].text;

		confirmPopup.nType = 2;
		confirmPopup.nGrade = 4;
		
		confirmPopup.gameObject.SetActive(true);
	}
	public void OnCompositeSPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_composite_s"));
		confirmPopup.lbAmount.text = compositeFrgmtAmount[3].text;

		confirmPopup.nType = 2;
		confirmPopup.nGrade = 3;
		
		confirmPopup.gameObject.SetActive(true);
	}
	public void OnCompositeAPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_composite_a"));
		confirmPopup.lbAmount.text = compositeFrgmtAmount[2].text;

		confirmPopup.nType = 2;
		confirmPopup.nGrade = 2;
		
		confirmPopup.gameObject.SetActive(true);
	}
	public void OnCompositeBPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_composite_b"));
		confirmPopup.lbAmount.text = compositeFrgmtAmount[1].text;

		confirmPopup.nType = 2;
		confirmPopup.nGrade = 1;
		
		confirmPopup.gameObject.SetActive(true);
	}
	public void OnCompositeCPressed()
	{
		confirmPopup.lbDesc.text = string.Format(Localization.Get("oui_exchange_popup_desc"), Localization.Get("oui_exchange_composite_c"));
		confirmPopup.lbAmount.text = compositeFrgmtAmount[0].text;

		confirmPopup.nType = 2;
		confirmPopup.nGrade = 0;
		
		confirmPopup.gameObject.SetActive(true);
	}
}
