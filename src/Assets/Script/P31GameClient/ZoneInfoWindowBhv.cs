/*
 * Shows a short-lived popup for one map zone with its name, owner, toll and buy or construction
 * price, an illustration, and the merged buffs of the zone and its card. Callers set zoneId and
 * call Open, which runs Reload. Reload fetches the ZoneInfo, moves the popup onto the zone's
 * screen position and fills the labels in a branch chosen by card, owner and zone type. Update
 * closes the popup after DurationTime seconds or on the Android back key. Hide clears the open
 * time, zoneId and the loaded illustration.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneInfoWindowBhv : MonoBehaviour
{
    /// <summary>
    /// Line colors for buffs whose good flag is set or not set.
    /// </summary>
    public static Color GOODBUFF_COLOR = new Color32(241, 209, 113, 255);
    public static Color BADBUFF_COLOR = new Color32(218, 64, 64, 255);

    public UILabel lbZoneName;
    public UISprite sprNation;
    public UILabel lbPlayerName;
    public UILabel lbPriceValue;
    public UILabel lbPriceBuy;
    public UILabel lbBuff;
    public UILabel lbPlayerTitle;
    public UILabel lbPriceTitle;
    public UILabel lbDesc;

    public GameObject objPriceBuy;
    public GameObject objCardDock;
    public GameObject info;

    public GameObject objRestZone;
    public UILabel[] lbRestZoneDescs;

    public CardBehaviour cardBhv;

    private GameObject mObjCard;
    /// <summary>
    /// Fetched from this object on first use in ReloadPosition.
    /// </summary>
    private TweenPosition mTwPos;
    private TweenScale mTwScale;

    public GameObject objZoneTex;

    /// <summary>
    /// Zone to show. Reload hides the popup when no zone matches it, and Hide resets it to -1.
    /// </summary>
    public int zoneId = -1;
    /// <summary>
    /// Seconds the popup stays open before Update hides it.
    /// </summary>
    public float DurationTime = 2f;
    /// <summary>
    /// Time.time at the last Reload; zero means closed. Both IsOpened and the timer in Update test
    /// it.
    /// </summary>
    private float mOpenTime;

    /// <summary>
    /// Restores the default layout that branches of Reload change, such as the hidden info block
    /// for special zones or the rest-zone panel.
    /// </summary>
    void Reset()
    {
        info.SetActive(true);
        lbDesc.enabled = false;
        sprNation.enabled = true;
        objCardDock.SetActive(true);
        objRestZone.SetActive(false);
    }

    void Reload()
    {
        // The open time is stamped before the zone lookup; when the zone is missing, the early
        // Hide clears it again.
        mOpenTime = Time.time;

        gameObject.SetActive(true);

        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);
        if (zoneInfo == null)
        {
            Hide();
            return;
        }

        Reset();

        ReloadPosition(zoneInfo.mObjZone);

        lbBuff.enabled = false;

        // 버프는 겹치는 것일 경우에는 합쳐준다.
        Dictionary<string, BuffStr> buffDicts = new Dictionary<string, BuffStr>();
        string strBuff = string.Empty;

        // Buffs are merged by description text. A matching entry of accumType 1 or 3 has the new
        // fval added, accumType 0 multiplies it, and other types keep the first value. Example:
        // two accumType 0 entries of 1.2 and 1.5 leave mergeBuff.fval at 1.8.
        List<ZoneAddBuff> zoneBuffs = zoneInfo.GetBuffs();
        for (int i = 0; i < zoneBuffs.Count; i++)
        {
            ZoneAddBuff zoneBuff = zoneBuffs[i];
            BuffStr desc = zoneBuff.GetDesc();
            if (desc == null)
                continue;

            if (buffDicts.ContainsKey(desc.desc))
            {
                BuffStr mergeBuff = buffDicts[desc.desc];
                if (mergeBuff.accumType == 1 || mergeBuff.accumType == 3)
                {
                    mergeBuff.fval += desc.fval;
                }
                else if (buffDicts[desc.desc].accumType == 0)
                {
                    mergeBuff.fval *= desc.fval;
                }
            }
            else
            {
                buffDicts.Add(desc.desc, desc);
            }
        }

        // The card view stays hidden unless the zone has a card.
        cardBhv.gameObject.SetActive(false);

        // 카드가 먼저
        if (zoneInfo.Card != null)
        {
            lbBuff.enabled = false;
            cardBhv.gameObject.SetActive(true);
            cardBhv.SetCard(zoneInfo.Card);
            cardBhv.SetFocusType(CardFocusType.Defense);

            // With a card, Tribe zones show the card's name instead of the owner's name. A zone
            // with no owner shows the ui_zoneinfodlg3 text.
            Character owner = zoneInfo.Owner;
            if (owner != null)
            {
                if (zoneInfo.MainType == enZoneMainType.Tribe)
                {
                    lbPlayerName.text = zoneInfo.CardName;
                }
                else
                {
                    lbPlayerName.text = owner.Name;
                }
            }
            else
            {
                lbPlayerName.text = Localization.Get("ui_zoneinfodlg3");
            }

            lbZoneName.text = zoneInfo.Name;

            objPriceBuy.SetActive(false);

            // When the local character owns the zone it sees the toll from TollMoney(null) and no
            // buy price. Anyone else sees the toll and the buy price computed for the local
            // character.
            if (GameContext.localCharacter != null && zoneInfo.Owner == GameContext.localCharacter)
            {
                lbPriceValue.text = Util.DisplayMoney(zoneInfo.TollMoney(null));
            }
            else
            {
                lbPriceValue.text = Util.DisplayMoney(zoneInfo.TollMoney(GameContext.localCharacter));

                objPriceBuy.SetActive(true);
                lbPriceBuy.text = Util.DisplayMoney(zoneInfo.BuyMoney(GameContext.localCharacter));
            }

            sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);

            // 카드버프
            List<CardAddBuff> cardBuffs = zoneInfo.Card.GetBuffs();
            // Card buffs go into the same dictionary under the same merge rules, so a card buff
            // with the same description as a zone buff is combined with it.
            for (int i = 0; i < cardBuffs.Count; i++)
            {
                CardAddBuff cardBuff = cardBuffs[i];
                BuffStr desc = cardBuff.GetDesc();
                if (desc == null)
                    continue;

                if (buffDicts.ContainsKey(desc.desc))
                {
                    BuffStr mergeBuff = buffDicts[desc.desc];
                    if (mergeBuff.accumType == 1 || mergeBuff.accumType == 3)
                    {
                        mergeBuff.fval += desc.fval;
                    }
                    else if (buffDicts[desc.desc].accumType == 0)
                    {
                        mergeBuff.fval *= desc.fval;
                    }
                }
                else
                {
                    buffDicts.Add(desc.desc, desc);
                }
            }
        }
        // 지역
        else if (zoneInfo.Owner != null)
        {
            // For an owned zone without a card, only Normal zones load an illustration. The nation
            // sprite is set at the end for every owned zone.
            lbBuff.enabled = false;

            if (zoneInfo.MainType == enZoneMainType.Normal)
            {
                if (zoneInfo.mCanLevelUp)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    sprNation.enabled = true;
                    sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);
                }
                else
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                }   
            }

            Character owner = zoneInfo.Owner;
            if (owner != null)
            {
                lbPlayerName.text = owner.Name;
            }
            else
            {
                lbPlayerName.text = Localization.Get("ui_zoneinfodlg3");
            }

            lbZoneName.text = zoneInfo.Name;

            objPriceBuy.SetActive(false);

            if (GameContext.localCharacter != null && zoneInfo.Owner == GameContext.localCharacter)
            {
                lbPriceValue.text = Util.DisplayMoney(zoneInfo.TollMoney(null));
            }
            else
            {
                lbPriceValue.text = Util.DisplayMoney(zoneInfo.TollMoney(GameContext.localCharacter));

                objPriceBuy.SetActive(true);
                lbPriceBuy.text = Util.DisplayMoney(zoneInfo.BuyMoney(GameContext.localCharacter));
            }

            sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);
        }
        else
        {
            sprNation.enabled = false;

            if (zoneInfo.MainType == enZoneMainType.Normal)
            {
                if (zoneInfo.mCanLevelUp)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    sprNation.enabled = true;
                    sprNation.spriteName = GameDefine.GetCreatureRaceName(zoneInfo.Race);
                }
                else
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                }

                lbZoneName.text = zoneInfo.Name;
                lbPlayerName.text = Localization.Get("ui_zoneinfodlg3");

                // An unowned Normal zone shows the ui_zoneinfodlg3 text in place of the toll and
                // its construction cost as the buy price.
                lbPriceValue.text = Localization.Get("ui_zoneinfodlg3");
                objPriceBuy.SetActive(true);
                lbPriceBuy.text = Util.DisplayMoney(zoneInfo.ConstructMoney());
            }
            else
            {
                // Other unowned zone types hide the info block and show a description instead;
                // Rest replaces that with its own panel.
                info.SetActive(false);
                lbDesc.enabled = true;

                if (zoneInfo.MainType == enZoneMainType.Rest)
                {
                    lbZoneName.text = zoneInfo.Name;
                    objRestZone.SetActive(true);
                    lbDesc.enabled = false;
                    objCardDock.SetActive(false);

                    foreach( UILabel lbl in lbRestZoneDescs )
                    {
                        lbl.color = new Color32(230, 230, 230, 255);
                    }

                    // The label to highlight is spellId modulo 900, so spellId 902 lights label 2.
                    // A result of 0, or one at or past the array length, highlights none.
                    int index = GameContext.restEff.spellId % 900;
                    if (index > 0 && index < lbRestZoneDescs.Length)
                        lbRestZoneDescs[index].color = new Color32(217, 188, 103, 255);
                }
                else if (zoneInfo.MainType == enZoneMainType.Gamble)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg8");
                }
                else if (zoneInfo.MainType == enZoneMainType.Arena)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg4");
                }
                else if (zoneInfo.MainType == enZoneMainType.StartNormal)
                {
                    // A start zone reads differently when it is the local character's own start
                    // zone; other players' start zones get a generic name and text.
                    if (GameContext.localCharacter != null
                        && GameContext.localCharacter.StartZone == zoneInfo.mZoneId)
                    {
                        LoadZoneTexture(GetZoneTextureName(zoneInfo));
                        lbZoneName.text = zoneInfo.Name;
                        lbDesc.text = Localization.Get("ui_zoneinfodlg9");
                    }
                    else
                    {
                        LoadZoneTexture(GetZoneTextureName(zoneInfo));
                        lbZoneName.text = Localization.Get("ui_zoneinfodlg_otherstart_name"); ;
                        lbDesc.text = Localization.Get("ui_zoneinfodlg_otherstart");
                    }
                }
                else if (zoneInfo.MainType == enZoneMainType.Spell)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg5");
                }
                else if (zoneInfo.MainType == enZoneMainType.Portal)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg6");
                }
                else if (zoneInfo.MainType == enZoneMainType.Altar)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg_7star");
                }
                else if (zoneInfo.MainType == enZoneMainType.Arena2)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg_arena2");
                }
                else if (zoneInfo.MainType == enZoneMainType.PortressSupport)
                {
                    LoadZoneTexture(GetZoneTextureName(zoneInfo));
                    lbZoneName.text = zoneInfo.Name;
                    lbDesc.text = Localization.Get("ui_zoneinfodlg_portsupport");
                }
            }
        }

        // 디시 버프, 휴게소, 지역 다 적은 다음에 적어줌. Owner의 버프는 생각하지 않음
        if (buffDicts.Values.Count > 0)
        {
            // Lines are joined with newlines and colored by good. accumType 1 prints fval, and 3
            // prints it as money cut to an int. accumType 0 prints values below 1 as a percent
            // (0.8 gives 80%) and other values as a multiplier (1.5 gives X1.5); other types print
            // no text.
            lbBuff.enabled = true;
            foreach (BuffStr str in buffDicts.Values)
            {
                if (strBuff != string.Empty)
                {
                    strBuff += "\n";
                }

                if (str.accumType == 1)
                {
                    strBuff += Util.GetColoredLabelString(string.Format("{0} {1}", str.desc, str.fval), str.good ? GOODBUFF_COLOR : BADBUFF_COLOR);
                }
                else if (str.accumType == 3)
                {
                    strBuff += Util.GetColoredLabelString(string.Format("{0} {1}", str.desc, Util.DisplayMoney((int)str.fval)), str.good ? GOODBUFF_COLOR : BADBUFF_COLOR);
                }
                else if (str.accumType == 0)
                {
                    if (str.fval < 1f)
                    {
                        strBuff += Util.GetColoredLabelString(string.Format("{0} {1}%", str.desc, str.fval * 100), str.good ? GOODBUFF_COLOR : BADBUFF_COLOR);
                    }
                    else
                    {
                        strBuff += Util.GetColoredLabelString(string.Format("{0} X{1}", str.desc, str.fval), str.good ? GOODBUFF_COLOR : BADBUFF_COLOR);
                    }
                }
            }

            lbBuff.text = strBuff;
        }
    }

    /// <summary>
    /// Builds the suffix of the illust/zoneinfo_ prefab name from the zone type. Level-up Normal
    /// zones combine a race prefix with a stage number from 1 to 3, and the prefix is choc unless
    /// the race is Wei or Oh. Other Normal zones use fortress, and unlisted types return an empty
    /// string, which LoadZoneTexture skips.
    /// </summary>
    string GetZoneTextureName( ZoneInfo zoneInfo )
    {
        if (zoneInfo.MainType == enZoneMainType.Normal)
        {
            if (zoneInfo.mCanLevelUp)
            {
                string race = "choc";
                if (zoneInfo.Race == enRaceType.Wei)
                {
                    race = "wei";
                }
                else if (zoneInfo.Race == enRaceType.Oh)
                {
                    race = "oh";
                }

                int nNum = 1;

                // In arena battles the stage follows the zone level: 1 gives 2, above 1 gives 3,
                // otherwise 1. Elsewhere two fixed lists of zone ids give 2 or 3. Example: a Wei
                // zone of level 2 in an arena battle yields wei3.
                if( GameContext.IsArenalBattle )
                {
                    if (zoneInfo.Level == 1)
                    {
                        nNum = 2;
                    }
                    else if (zoneInfo.Level > 1)
                    {
                        nNum = 3;
                    }
                }
                else
                {
                    if (zoneInfo.mZoneId == 5 || zoneInfo.mZoneId == 6 || zoneInfo.mZoneId == 13 || zoneInfo.mZoneId == 15 || zoneInfo.mZoneId == 23 || zoneInfo.mZoneId == 26)
                    {
                        nNum = 2;
                    }
                    else if (zoneInfo.mZoneId == 7 || zoneInfo.mZoneId == 17 || zoneInfo.mZoneId == 18 || zoneInfo.mZoneId == 27 || zoneInfo.mZoneId == 29 || zoneInfo.mZoneId == 31)
                    {
                        nNum = 3;
                    }
                }

                return race + nNum;
            }
            else
            {
                return "fortress";
            }
        }
        else if (zoneInfo.MainType == enZoneMainType.Rest)
        {
            return "jedan";
        }
        else if (zoneInfo.MainType == enZoneMainType.Gamble)
        {
            return "recruit";
        }
        else if (zoneInfo.MainType == enZoneMainType.Arena)
        {
            return "arena";
        }
        else if (zoneInfo.MainType == enZoneMainType.Arena2)
        {
            return "arena2";
        }
        else if (zoneInfo.MainType == enZoneMainType.StartNormal)
        {
            return "start";
        }
        else if (zoneInfo.MainType == enZoneMainType.Spell)
        {
            return "spell";
        }
        else if (zoneInfo.MainType == enZoneMainType.Portal)
        {
            return "horse";
        }
        else if (zoneInfo.MainType == enZoneMainType.Tribe)
        {
            return "tribe";
        }
        else if (zoneInfo.MainType == enZoneMainType.Altar)
        {
            return "altar";
        }
        else if (zoneInfo.MainType == enZoneMainType.PortressSupport)
        {
            return "support";
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps Choc, Oh and Wei to one-letter suffixes and any other race to an empty string.
    /// </summary>
    string GetZoneNamePostfixWithRace( enRaceType type )
    {
        switch( type )
        {
            case enRaceType.Choc:
                return "g";
            case enRaceType.Oh:
                return "r";
            case enRaceType.Wei:
                return "b";
        }

        return string.Empty;
    }

    /// <summary>
    /// Does nothing unless this object has both a TweenPosition and a TweenScale. The zone's world
    /// position is projected into the main camera's viewport and back out through the UI camera
    /// with z set to 0. That local position becomes the tween's start, so the popup appears over
    /// the zone and tweens on from there.
    /// </summary>
    void ReloadPosition(GameObject zoneObj)
    {
        if (mTwPos == null)
            mTwPos = gameObject.GetComponent<TweenPosition>();

        if (mTwScale == null)
            mTwScale = gameObject.GetComponent<TweenScale>();

        if (mTwPos != null && mTwScale != null)
        {
            mTwPos.ResetToBeginning();
            mTwScale.ResetToBeginning();

            Camera viewCam = Camera.main as Camera;
            Camera uiCam = NGUITools.FindCameraForLayer(gameObject.layer) as Camera;

            Vector3 zonePos = zoneObj.transform.position;
            Vector3 pos = uiCam.ViewportToWorldPoint(viewCam.WorldToViewportPoint(zonePos));
            pos.z = 0;

            transform.position = pos;

            mTwPos.from = transform.localPosition;

            // return to position.
            mTwPos.PlayForward();
            mTwScale.PlayForward();
        }
    }

    #region event
    public void OnBtnCloseClicked(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Sends the recommendation for zoneId before Hide resets it to -1.
    /// </summary>
    public void OnBtnRecommendClicked()
    {
        CG_RecommZoneReq packet = new CG_RecommZoneReq();
        packet.zoneId = zoneId;
        packet.SendPacket();

        Hide();
    }
    #endregion

    /// <summary>
    /// Stays true from Reload until Hide zeroes mOpenTime.
    /// </summary>
    public bool IsOpened()
    {
        if (mOpenTime > 0f)
            return true;

        return false;
    }

    /// <summary>
    /// zoneId must be set before this call.
    /// </summary>
    public void Open()
    {
        Reload();
    }

    /// <summary>
    /// Clearing mOpenTime stops the timer in Update and makes IsOpened return false.
    /// </summary>
    public void Hide()
    {
        mOpenTime = 0f;
        zoneId = -1;
        UnloadZoneTexture();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: opened at 10.0 with DurationTime 2, the popup hides on the first frame after 12.0.
    /// The Android back key hides it at any time.
    /// </summary>
    void Update()
    {
        if (mOpenTime != 0f && mOpenTime + DurationTime < Time.time)
        {
            Hide();
        }

        if (Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Destroys the illustration instance and clears the reference so a later load starts fresh.
    /// </summary>
    void UnloadZoneTexture()
    {
        if (objZoneTex != null)
        {
            GameObject.Destroy(objZoneTex);
            objZoneTex = null;
        }
    }

    /// <summary>
    /// Instantiates illust/zoneinfo_ plus the given suffix under objCardDock and keeps it in
    /// objZoneTex for UnloadZoneTexture. A null or empty name loads nothing.
    /// </summary>
    void LoadZoneTexture(string strPrefab)
    {
        if (!string.IsNullOrEmpty(strPrefab))
        {
            objZoneTex = Util.AddChildLocal(objCardDock, Resources.Load<GameObject>(string.Format("illust/zoneinfo_{0}", strPrefab)));

            if (objZoneTex != null)
                objZoneTex.SetActive(true);
        }
    }
}
