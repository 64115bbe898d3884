/*
 * Keeps global UI state in static fields: screen anchors, cached dialog references, a queue of
 * sequenced panels and a modal counter. AddUISequence wraps each panel in a UIStatus with a fresh
 * number. RemoveUISequence drops entries and activates the new head. DoModal turns the zone and
 * chat selectors off while any modal is open. The Init methods reset each part separately.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStatus
{
    public int seq;
    public UISeqControl uiControl;
    private bool active;

    /// <summary>
    /// Hides the GameObject directly, not through OnDeActivation, so a queued panel stays invisible
    /// until SetActive(true).
    /// </summary>
    public UIStatus(UISeqControl control)
    {
        uiControl = control;
        active = false;
        uiControl.gameObject.SetActive(false);
        seq = GameUIContext.GetNewSequence();
    }

    /// <summary>
    /// Records the flag first, then calls the control's hooks; when uiControl is null only the flag
    /// changes.
    /// </summary>
    public void SetActive(bool bActive)
    {
        active = bActive;
        if (uiControl != null)
        {
            if (bActive)
            {
                uiControl.OnActivation();
            }
            else
            {
                uiControl.OnDeActivation();
            }
        }
    }

    public bool IsActive()
    {
        return active;
    }
}

public class GameUIContext
{
    /// <summary>
    /// Screen anchor objects, null until assigned and cleared by InitUIContext.
    /// </summary>
    public static GameObject center = null;
    public static GameObject leftbottom = null;
    public static GameObject rightbottom = null;
    public static GameObject lefttop = null;
    public static GameObject righttop = null;
    public static GameObject top = null;
    public static GameObject bottom = null;

    /// <summary>
    /// Numbers are pre-incremented, so after a reset to 100 the first one handed out is 101.
    /// </summary>
    private static int UI_SEQUENCE_ID = 100;
    private static List<UIStatus> mUISequences = new List<UIStatus>();
    
    public static int GetNewSequence() 
    {
        return ++UI_SEQUENCE_ID;
    }

    public static void InitUISequence()
    {
        UI_SEQUENCE_ID = 100;
        mUISequences.Clear();
    }

    public static bool HasUISequence()
    {
        if (mUISequences.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Without bForce the new panel shows only if no queued panel is active; otherwise it waits
    /// hidden until removals bring it to the head. With bForce all queued panels are deactivated
    /// and the new one shown, though it is still appended at the end. The returned number is what
    /// RemoveUISequence expects.
    /// </summary>
    public static int AddUISequence(UISeqControl objUI, bool bForce = false)
    {
        UIStatus status = new UIStatus(objUI);

        if (bForce == true)
        {
            // Loops over a copy so a hook that changes mUISequences cannot break the enumeration.
            List<UIStatus> tempUISequences = new List<UIStatus>(mUISequences);
            foreach (UIStatus obj in tempUISequences)
            {
                obj.SetActive(false);
            }

            status.SetActive(true);
        }
        else 
        {
            bool bActivated = false;
            foreach (UIStatus obj in mUISequences)
            {
                if (obj.IsActive())
                {
                    bActivated = true;
                }
            }

            if (!bActivated)
            {
                status.SetActive(true);
            }
        }

        mUISequences.Add(status);
        return status.seq;
    }

    public static void RemoveUISequence(int seq)
    {
        bool bFound = false;
        for (int i = 0; i < mUISequences.Count; i++)
        {
            if (mUISequences[i].seq == seq)
            {
                // Drops the match and every entry queued before it, e.g. with 101, 102, 103,
                // removing 102 leaves only 103.
                mUISequences.RemoveRange(0, i + 1);
                bFound = true;
                break;
            }
        }

        // An unknown number leaves the queue untouched.
        if (!bFound)
            return;

        // The new head is activated even if it was already active.
        if (mUISequences.Count > 0)
        {
            mUISequences[0].SetActive(true);
        }
    }

    // MODAL
    static int mModalCount = 0;

    public static void InitModal()
    {
        mModalCount = 0;
    }

    /// <summary>
    /// Each true adds a modal level and each false removes one, stopping at zero. Selectors are
    /// refreshed from the resulting count on every write, so true, true, false keeps them disabled
    /// until a second false.
    /// </summary>
    public static bool DoModal
    {
        set
        {

            if (value == true)
            {
                mModalCount++;
            }
            else
            {
                mModalCount--;
                if(mModalCount < 0)
                {
                    mModalCount = 0;
                }
            }

            if (mModalCount > 0)
            {
                if (ZoneInfoSelector.Instance != null)
                {
                    ZoneInfoSelector.Instance.DisableSelector();
                }
				if ( ChatSelectBhv.Instance != null )
	            {
	                ChatSelectBhv.Instance.DisableSelector();
	            }
            }
            else
            {
				if ( ChatSelectBhv.Instance != null )
	            {
	                ChatSelectBhv.Instance.EnableSelector();
	            }
                if (ZoneInfoSelector.Instance != null)
                {
                    ZoneInfoSelector.Instance.EnableSelector();
                }
            }
        }
    }

    /// <summary>
    /// True while some DoModal(true) is still unmatched by a DoModal(false).
    /// </summary>
    public static bool TopModal
    {
        get
        {
            return mModalCount > 0 ? true : false;
        }
    }


    /// <summary>
    /// Shared dialog and behaviour references; each starts null, so readers check before use.
    /// </summary>
    public static GameObject dlgSpellZoneSelect = null;
    public static GameObject dlgSpellUserSelect = null;

    public static SpellOpenBhv openSpell = null;
    public static CardOccupy cardOccupy = null;
    public static CardRecruitBhv cardRecruit = null;
    public static CardExchangeBhv cardExchange = null;
    public static CardAmbushBhv cardAmbush = null;
    public static GameObject diceAniStart = null;
    public static GameObject diceAniRed = null;
    public static GameObject diceAniBlack = null;
    public static DiceNumBhv diceNumer = null;
    public static TimerBhv timer = null;
    public static GameObject handoverSelector = null;
    public static CardChangeSelector cardSelector = null;
    public static ZoneSelector zoneSelector = null;
    public static GameObject charSelector = null;
    public static ZoneChangeSelector zoneChangeSelector = null;
    public static EventArenaBhv eventArena = null;
    public static CardBattleResult cardBattle = null;
    public static CardBattleFinalBhv cardBattleFinal = null;
    public static UpgradeBhv upgradeBhv = null;
    public static BattleChoiceBhv battleChoiceBhv = null;
    public static ForgiveChoiceBhv forgiveChoiceBhv = null;
    public static GoStopBhv goStopBhv = null;
    public static AltarChoiceBhv altarChoiceBhv = null;
    public static RestZoneChoiceBhv restChoiceBhv = null;
    public static MilitaryGetBhv militaryGetBhv = null;
    public static Indicator indicator = null;
    public static BgWarnBhv bgWarnBhv = null;

    public static TipController tipController = null;

    /// <summary>
    /// Nulls the anchors and the references listed here; the queue and modal counter have their own
    /// Init methods.
    /// </summary>
    public static void InitUIContext()
    {
        center = null;
        leftbottom = null;
        rightbottom = null;
        lefttop = null;
        righttop = null;
        top = null;
        bottom = null;
        dlgSpellZoneSelect = null;
        dlgSpellUserSelect = null;
        openSpell = null;
        cardOccupy = null;
        cardRecruit = null;
        cardExchange = null;
        cardAmbush = null;
        diceAniStart = null;
        diceAniRed = null;
        diceAniBlack = null;
        diceNumer = null;
        timer = null;
        handoverSelector = null;
        cardSelector = null;
        zoneSelector = null;
        charSelector = null;
        eventArena = null;
        cardBattle = null;
        cardBattleFinal = null;
        upgradeBhv = null;
        battleChoiceBhv = null;
        forgiveChoiceBhv = null;
        goStopBhv = null;
        militaryGetBhv = null;
        indicator = null;
        bgWarnBhv = null;
        tipController = null;
    }
}
