/*
 * Switches a cross-promotion popup between five child panels: code input, mission progress, an
 * extra-mission confirmation, a completion notice and name input. isNew picks the entry point on
 * enable: either a fresh code input, or the latest promo plus a coupon-list request for its game
 * code. The state field guards one case. Once ShowCompleteNoti sets Complete, SetPromoProcess
 * ignores further lists until Close or OnDisable resets the state to None.
 */
using System.Collections.Generic;
using UnityEngine;

public class PromotionEvent : MonoBehaviour
{
    public enum PromoState
    {
        None,
        InputCode,
        Process,
        Complete,
        Confirm,
    }

    public InputCodeBhv inputObj;
    public MissionProcessBhv processObj;
    public CompleteNotiBhv completeObj;
    public GameObject anotherObj;
    public InputNameBhv nameObj;

    private CrossPromotionState currentPromo;
    private PromoState state = PromoState.None;
    private int affectCount;

    public bool isNew = true;

    void OnEnable()
    {
        if (isNew)
        {
            NGUITools.SetActive(processObj.gameObject, false);
            NGUITools.SetActive(anotherObj.gameObject, false);
            NGUITools.SetActive(completeObj.gameObject, false);
            NGUITools.SetActive(nameObj.gameObject, false);
            NGUITools.SetActive(inputObj.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(nameObj.gameObject, false);
            // Takes the last entry in Promos, so Promos must hold at least one item whenever isNew
            // is false.
            currentPromo = AccountSystem.Instance.Promos[AccountSystem.Instance.Promos.Count - 1];
            NGUITools.SetActive(inputObj.gameObject, false);

            CG_CrossPromotionCouponListReq sender = new CG_CrossPromotionCouponListReq();
            sender.game_code = currentPromo.m_szGamecode;
            sender.SendPacket();
        }
    }

    void OnDisable()
    {
        state = PromoState.None;
    }

    public void SetAffect(int n)
    {
        affectCount = n;
    }

    public void SetPromoProcess(List<CrossPromotionCoupon> list)
    {
        // Keeps a list that arrives after completion from replacing the completion notice.
        if (state == PromoState.Complete)
        {
            return;
        }

        state = PromoState.Process;
        NGUITools.SetActive(anotherObj.gameObject, false);
        NGUITools.SetActive(completeObj.gameObject, false);
        NGUITools.SetActive(nameObj.gameObject, false);
        NGUITools.SetActive(processObj.gameObject, true);

        // Only the coupon codes, in list order, are passed to the progress panel.
        List<string> missions = new List<string>();
        foreach (var card in list)
        {
            missions.Add(card.m_szCode);
        }
        processObj.SetPromoInfo(missions);
    }

    public void ShowCompleteNoti(int n)
    {
        state = PromoState.Complete;
        // Activates this popup itself, so the completion notice appears even if the popup was
        // hidden.
        gameObject.SetActive(true);
        NGUITools.SetActive(inputObj.gameObject, false);
        NGUITools.SetActive(processObj.gameObject, false);
        NGUITools.SetActive(anotherObj.gameObject, false);
        NGUITools.SetActive(nameObj.gameObject, false);
        NGUITools.SetActive(completeObj.gameObject, true);
        // n is cast directly to NotiType, so callers must pass a value of that enum.
        completeObj.SetNotiType((CompleteNotiBhv.NotiType)n);
    }

    public void ShowConfirm()
    {
        NGUITools.SetActive(processObj.gameObject, false);
        NGUITools.SetActive(anotherObj, true);
    }

    public void Close()
    {
        state = PromoState.None;
        gameObject.SetActive(false);
    }

    public void ApplyAnotherMission()
    {
        // Marks the popup as new so the next enable also starts at code input.
        isNew = true;
        NGUITools.SetActive(inputObj.gameObject, true);
        NGUITools.SetActive(anotherObj, false);
    }

    public void CancelAnotherMission()
    {
        NGUITools.SetActive(processObj.gameObject, true);
        NGUITools.SetActive(anotherObj, false);
    }

    public void ShowInputName(string gamecode)
    {
        NGUITools.SetActive(processObj.gameObject, false);
        NGUITools.SetActive(anotherObj.gameObject, false);
        NGUITools.SetActive(completeObj.gameObject, false);
        NGUITools.SetActive(inputObj.gameObject, false);
        NGUITools.SetActive(nameObj.gameObject, true);
        nameObj.SetGameCode(gamecode);
    }
}
