/*
 * Presents a modal window with three options. Start passes its object to Util.AddChildInstantiate
 * under the game UI center and hides it. Open sets which buttons are usable and queues the window
 * in the UI sequence, and OnActivation turns on modal mode with a random tip. Each select handler
 * sends a request with use type 0, 1 or 2 before Hide clears the modal state and dequeues the
 * window.
 */
using UnityEngine;

public class RestZoneChoiceBhv : UISeqControl , ITutorialHelp
{
    public UIButton btnSelect1;
    public UIButton btnSelect2;
    public UIButton btnSelect3;

    int mUISeq;

    GameObject mTutorialStuff;

	void Start () 
    {
        Util.AddChildInstantiate(GameUIContext.center, gameObject);
        gameObject.SetActive(false);
	}

    public void Open(bool hasEquipSpell)
    {
        if (hasEquipSpell)
            btnSelect3.isEnabled = true;
        else
            btnSelect3.isEnabled = false;

        // The second option needs more than 200000 money and stays disabled on map 902. For
        // example, 200001 on any other map enables it.
        if (GameContext.localCharacter.Money > 200000)
            if (GameContext.gameStage.currentMapId == 902)
                btnSelect2.isEnabled = false;
            else
                btnSelect2.isEnabled = true;
        else
            btnSelect2.isEnabled = false;

        // The sequence id is kept so Hide removes this same entry.
        mUISeq = GameUIContext.AddUISequence(this, false);
    }

    public override void OnActivation()
    {
        base.OnActivation();
        GameUIContext.DoModal = true;

        GameUIContext.tipController.ShowGameTip(string.Format("rest_choice{0}", Util.RandInt(1, 3)));
    }

    /// <summary>
    /// Undoes Open and OnActivation: hides the tip and any tutorial message, clears modal mode,
    /// removes the sequence entry, then deactivates the window.
    /// </summary>
    public void Hide()
    {
        GameUIContext.tipController.HideGameTip();
        HideTutorial();

        if (NewTutorialMsgBhv.Instance != null)
            NewTutorialMsgBhv.Instance.Close();

        GameUIContext.DoModal = false;
        GameUIContext.RemoveUISequence(mUISeq);
        gameObject.SetActive(false);
    }


	/// <summary>
	/// The request is sent before Hide. Use types 0, 1 and 2 correspond to buttons 1 to 3.
	/// </summary>
	public void OnSelect1Pressed()
    {
        CG_SelectRestZoneReq request = new CG_SelectRestZoneReq();
        request.nUseType = 0;
        request.SendPacket();

        Hide();
    }

    public void OnSelect2Pressed()
    {
        CG_SelectRestZoneReq request = new CG_SelectRestZoneReq();
        request.nUseType = 1;
        request.SendPacket();

        Hide();
    }

    public void OnSelect3Pressed()
    {
        CG_SelectRestZoneReq request = new CG_SelectRestZoneReq();
        request.nUseType = 2;
        request.SendPacket();

        Hide();
    }

    public void ShowTutorial(int type)
	{
	}

	public void HideTutorial()
	{
	}
}
