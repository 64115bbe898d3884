/*
 * Shows a two-button choice after a capture, kill for the displayed sum or forgive, and sends the
 * result as CG_ForgiveBankruptReq. Start attaches the popup under GameUIContext.center, fills the
 * fixed labels and hides it; SetInfo enables the buttons for the allowed choice and registers the
 * UI sequence, OnActivation makes the UI modal and shows a tip, and Hide reverses all of that.
 * ShowTutorial and HideTutorial manage one tutorial marker on a button.
 */
using UnityEngine;

public class ForgiveChoiceBhv : UISeqControl,ITutorialHelp
{
    public UILabel titleLabel;
    public UILabel descLabel;

    public UILabel killBtnLabel;
    public UILabel killMoneyLabel;
    public UILabel forgiveBtnLabel;

    public UILabel tipLabel;

    public UIButton killButton;
    public UIButton forgiveButton;

    public GameObject effKillObj;
    public GameObject effForgiveObj;

    /// <summary>
    /// Only the most recent tutorial marker is tracked; another ShowTutorial call replaces the
    /// reference without destroying the previous one.
    /// </summary>
    private GameObject mTutorialStuff;

    private int mUISeq;
	// Use this for initialization
	void Start ()
	{
        Util.AddChildInstantiate(GameUIContext.center, gameObject);

        titleLabel.text = Localization.Get("ui_forgive1");
        killBtnLabel.text = Localization.Get("ui_forgive3");
        forgiveBtnLabel.text = Localization.Get("ui_forgive4");
        tipLabel.text = Localization.Get("ui_forgive5");
        gameObject.SetActive(false);
	}

    public void SetInfo(Character chr, int nSumPay, enCaptureChoiceType type)
    {
        // Kill type allows only the kill button and marks it with the selection effect, Free does
        // the same for forgive, and any other type enables both without an effect.
        if (type == enCaptureChoiceType.Kill)
        {
            killButton.enabled = true;
            killBtnLabel.color = Color.white;
            killMoneyLabel.color = Color.white;
            forgiveButton.enabled = false;
            forgiveBtnLabel.color = Color.gray;
            effKillObj = Util.AddChildLocal(killButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
        }
        else if (type == enCaptureChoiceType.Free)
        {
            killButton.enabled =  false;
            killBtnLabel.color = Color.gray;
            killMoneyLabel.color = Color.gray;
            forgiveButton.enabled = true;
            forgiveBtnLabel.color = Color.white;
            effForgiveObj = Util.AddChildLocal(forgiveButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
        }
        else
        {
            killButton.enabled = true;
            killBtnLabel.color = Color.white;
            killMoneyLabel.color = Color.white;
            forgiveButton.enabled = true;
            forgiveBtnLabel.color = Color.white;
        }
        // The sum goes on the kill button label; the description embeds the character's name in
        // its player color.
        killMoneyLabel.text = Util.DisplayMoney(nSumPay);
        descLabel.text = string.Format(Localization.Get("ui_forgive2"), Util.GetColoredLabelString(chr.Name, chr.PlayerColor));

        // Registration happens here, and Hide removes it, so each shown choice needs its own
        // SetInfo call.
        mUISeq = GameUIContext.AddUISequence(this);
    }

    public override void OnActivation()
    {
        base.OnActivation();
        GameUIContext.DoModal = true;
        // Picks one of three tips; any value other than 0 or 1 shows the third.
        int nRand = Util.RandInt(3);
        if (nRand == 0)
            GameUIContext.tipController.ShowGameTip("capture_choice1");
        else if (nRand == 1)
            GameUIContext.tipController.ShowGameTip("capture_choice2");
        else
            GameUIContext.tipController.ShowGameTip("capture_choice3");
    }
	

	public void Hide()
    {
        // Closes tip and tutorial first, then releases the modal state and sequence; the selection
        // effects from SetInfo are destroyed so the next SetInfo starts clean.
        GameUIContext.tipController.HideGameTip();
        HideTutorial();
        if ( NewTutorialMsgBhv.Instance != null )
        {
            NewTutorialMsgBhv.Instance.Close();
        }

        GameUIContext.DoModal = false;
        GameUIContext.RemoveUISequence(mUISeq);
        gameObject.SetActive(false);
        if( effKillObj != null )
        {
            Destroy(effKillObj);
        }
        if( effForgiveObj != null )
        {
            Destroy(effForgiveObj);
        }
    }

    /// <summary>
    /// 보내기 버튼 눌렀을 때
    /// </summary>
    public void OnForgiveButton()
    {
        // forgive true marks the forgive choice; the popup hides right after sending, without
        // waiting for a reply.
        CG_ForgiveBankruptReq req = new CG_ForgiveBankruptReq();
        req.forgive = true;
        req.SendPacket();
        int characterCount = GameContext.gameStage.GetCharacterCount();

        Hide();
    }

    public void OnKillButton()
    {
        CG_ForgiveBankruptReq req = new CG_ForgiveBankruptReq();
        // Same request with forgive false for the kill choice.
        req.forgive = false;
        req.SendPacket();
        int characterCount = GameContext.gameStage.GetCharacterCount();

        Hide();
    }


    public void ShowTutorial( int type )
    {
        // Types 1 and 2 put a focus marker 82 units above the kill or forgive button, 3 and 4 a
        // select marker 88 units above; other values add nothing.
        if ( type == 1 )
        {
            mTutorialStuff = Util.AddChildLocal(killButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
            mTutorialStuff.transform.localPosition = new Vector3(0f, 82f, 0f);
        }
        else if ( type == 2 )
        {
            mTutorialStuff = Util.AddChildLocal(forgiveButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
            mTutorialStuff.transform.localPosition = new Vector3(0f, 82f, 0f);
        }
        else if ( type == 3 )
        {
            mTutorialStuff = Util.AddChildLocal(killButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select") as GameObject);
            mTutorialStuff.transform.localPosition = new Vector3(0f, 88f, 0f);
        }
        else if ( type == 4 )
        {
            mTutorialStuff = Util.AddChildLocal(forgiveButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select") as GameObject);
            mTutorialStuff.transform.localPosition = new Vector3(0f, 88f, 0f);
        }
    }


    public void HideTutorial()
    {
        if( mTutorialStuff != null )
        {
            Destroy(mTutorialStuff);
        }
    }

}
