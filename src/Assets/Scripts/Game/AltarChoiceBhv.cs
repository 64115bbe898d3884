/*
 * Shows a two-button altar choice during a game. SetInfo marks the current side (1 south-east, 2
 * north-west), enables the buttons the action type allows and adds the UI sequence; OnActivation
 * makes the UI modal and may play a voice line. Pressing a button sends CG_SelectAltarReq with 1
 * or 2 and hides, and Hide removes the tutorial and selection markers, the modal state and the
 * sequence.
 */
using UnityEngine;

public class AltarChoiceBhv : UISeqControl, ITutorialHelp
{
    public UIButton btnSouthEast;
    public UIButton btnNorthWest;
    public GameObject objCurrentSouthEast;
    public GameObject objCurrentNorthWest;

    int mUISeq;

    GameObject mTutorialStuff;
    GameObject mSelectStuff;

    void Start()
    {
        Util.AddChildInstantiate(GameUIContext.center, gameObject);
        gameObject.SetActive(false);
    }

    public void SetInfo(ushort currentType, ushort actionType)
    {
        objCurrentSouthEast.SetActive(currentType == 1);
        objCurrentNorthWest.SetActive(currentType == 2);

        // actionType 0 enables both buttons, 1 only south-east, 2 only north-west; any other value
        // disables both.
        btnSouthEast.isEnabled = actionType == 0 || actionType == 1;
        btnNorthWest.isEnabled = actionType == 0 || actionType == 2;

        // For 1 or 2 a tutorial select marker is added to the one usable button.
        if (actionType == 1)
        {
            mSelectStuff = Util.AddChildLocal(btnSouthEast.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
        }
        else if (actionType == 2)
        {
            mSelectStuff = Util.AddChildLocal(btnNorthWest.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
        }

        mUISeq = GameUIContext.AddUISequence(this, false);
    }

    public override void OnActivation()
    {
        base.OnActivation();
        GameUIContext.DoModal = true;

        // The altar voice line plays only when a VoiceAudioController exists and the tutorial
        // voice is off.
        if (SceneSingleton<VoiceAudioController>.Instance != null && !GameContext.gameStage.IsTutorialVoiceTurnOn)
        {
            SceneSingleton<VoiceAudioController>.Instance.AltarSelect();
        }
    }

    public void Hide()
    {
        HideTutorial();

        if (NewTutorialMsgBhv.Instance != null)
            NewTutorialMsgBhv.Instance.Close();

        if (mSelectStuff != null)
        {
            Destroy(mSelectStuff);
        }

        GameUIContext.DoModal = false;
        GameUIContext.RemoveUISequence(mUISeq);
        gameObject.SetActive(false);
    }

    public void OnSouthEastPressed()
    {
        Select(1);
    }

    public void OnNorthWestPressed()
    {
        Select(2);
    }

    void Select(ushort windType)
    {
        CG_SelectAltarReq request = new CG_SelectAltarReq();
        request.selectType = windType;
        request.SendPacket();

        Hide();
    }

    public void ShowTutorial(int type)
    {
        // type 1 or 2 puts a focus marker on that button; HideTutorial destroys it.
        if (type == 1)
        {
            mTutorialStuff = Util.AddChildLocal(btnSouthEast.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
        }
        else if (type == 2)
        {
            mTutorialStuff = Util.AddChildLocal(btnNorthWest.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
        }
    }

    public void HideTutorial()
    {
        if (mTutorialStuff != null)
        {
            Destroy(mTutorialStuff);
        }
    }
}
