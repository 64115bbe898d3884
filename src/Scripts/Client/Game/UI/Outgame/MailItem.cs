/*
 * Renders one row of the mail list from a MailData record and handles that row's accept button.
 * SetListItem stores the record and fills in the title, reward text, remaining time and icon, with
 * GetItemMessage and SetItemSpriteName both branching on the item type. The icon comes either from
 * the default atlas captured in Awake or from an equip atlas that LoadEquip loads from an asset
 * bundle in a coroutine. OnAcceptButtonPressed reads the stored record, so SetListItem must run
 * before the row can be accepted.
 */
using System;
using UnityEngine;
using System.Collections;
using AssetBundles;
using TapjoyUnity;

public class MailItem : cUIScrollListBase
{
    public UISprite bg_l;
	public UISprite bg_r;
    public UISprite itemSprite;
    public UISprite descArrow;
    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel remainTimeLabel;
    
    [Header("[ Item Icon ]")]
    public UISprite iconSpr;

    /// <summary>
    /// Set by SetListItem and read by every other method; it is null until the first SetListItem
    /// call.
    /// </summary>
    private MailData mailData;
    /// <summary>
    /// Captured in Awake before any atlas swap, so SetItemSpriteName can put the icon back on it
    /// after LoadEquip has replaced it for a socket item.
    /// </summary>
    private UIAtlas defaultAtlas;
    
    private void Awake()
	{
        defaultAtlas = iconSpr.atlas;
	}

    public void SetListItem(MailData data)
    {
        mailData = data;
        string mailMsg = Util.GetFormattedLocalization(mailData.szMsg);
        titleLabel.text = Util.ReplaceLeagueToken(mailMsg);
        
        // Friendship mail gets the blue frame, the blue arrow and its own NGUI color tag around
        // the description; every other type uses the event styling below.
        if (mailData.nItemType == (short)MailItemType.GameFriend)
	    {
			// 파우치 메일
            bg_l.spriteName = "list_fp_left";
			bg_r.spriteName = "list_fp_right";
            descArrow.spriteName = "arrow_blue";
            descLabel.text = string.Format("[044072]{0}[-]", GetItemMessage());
        }
        else
        {
			// 이벤트 메일
            bg_l.spriteName = "list_event_left";
			bg_r.spriteName = "list_event_right";
            descArrow.spriteName = "arrow_red";
            descLabel.text = string.Format("[6d3113]{0}[-]", GetItemMessage());
        }

        // The span is correct only when ExpiredDate is in UTC, since it is compared with UtcNow.
        DateTime ExpireTime = mailData.ExpiredDate;
        TimeSpan timeSpan = ExpireTime - DateTime.UtcNow;
        
        // Picks the largest whole unit that is at least one, truncating toward zero: 2 days 5
        // hours shows 2 days, 23 hours 40 minutes shows 23 hours, 45 minutes shows 45 minutes. A
        // mail past expiry falls through to minutes with zero or a negative count.
        if ((int) timeSpan.TotalDays > 0)
        {
            remainTimeLabel.text =
                string.Format(Localization.Get("oui_mail_remain_days"), (int) timeSpan.TotalDays);
        }
        else if ((int) timeSpan.TotalHours > 0)
        {
            remainTimeLabel.text =
                string.Format(Localization.Get("oui_mail_remain_hours"), (int) timeSpan.TotalHours);
        }
        else
        {
            remainTimeLabel.text =
                string.Format(Localization.Get("oui_mail_remain_minutes"), (int) timeSpan.TotalMinutes);
        }

        SetItemSpriteName(mailData.nItemType,mailData.nItemId);
    }

    public MailData GetData()
    {
        return mailData;
    }

    /// <summary>
    /// Does nothing while the gacha popup is showing. Only coin, gold, friendship and royal seal
    /// rewards send a Tapjoy event, using the displayed title. The uid then goes to the lobby, and
    /// this record and row are queued for removal from the list.
    /// </summary>
    public void OnAcceptButtonPressed()
    {
        if (LobbyStage.Instance.gachaPopup.gameObject.activeInHierarchy)
            return;
        
        // Tapjoy 보상발생 이벤트 전송
        if (mailData.nItemType == (short) MailItemType.GameMoney)
        {
            Tapjoy.TrackEvent("Economy-Get", "GetCoin", "Mail", titleLabel.text);
        }
        else if (mailData.nItemType == (short) MailItemType.Cash)
        {
            Tapjoy.TrackEvent("Economy-Get", "GetGold", "Mail", titleLabel.text);
        }
        else if (mailData.nItemType == (short) MailItemType.GameFriend)
        {
            Tapjoy.TrackEvent("Economy-Get", "GetFriendship", "Mail", titleLabel.text);
        }
        else if (mailData.nItemType == (short) MailItemType.RoyalSeal)
        {
            Tapjoy.TrackEvent("Economy-Get", "GetRoyalSeal", "Mail", titleLabel.text);
        }
        
        LobbyStage.Instance.OnReceiveMailButtonPressed(mailData.nUid);

        if (LobbyStage.Instance != null)
        {
            LobbyStage.Instance.mailController.SetMailDataToRemove(mailData, ListItem);
        }
    }

    /// <summary>
    /// Card rewards show the amount for the two fragment ids and the card's localized name for any
    /// other id. Other types format nAmount into their own string, and an unrecognised type reuses
    /// the peach string.
    /// </summary>
    private string GetItemMessage()
    {
        switch (mailData.nItemType)
        {
            case (short) MailItemType.Card:
                if (mailData.nItemId == (int) CARD_INDEX.GRADEUP_FRAGMENT)
                {
                    return string.Format(Localization.Get("oui_mail_msg_itemtype_gradeup"), mailData.nAmount);
                }
                else if (mailData.nItemId == (int)CARD_INDEX.COMPOSITE_FRAGMENT)
                {
                    return string.Format(Localization.Get("oui_mail_msg_itemtype_composite"), mailData.nAmount);
                }
                else
                {
                    return string.Format(Localization.Get("oui_mail_msg_itemtype_gameitem"),
                    Localization.GetCard($"{mailData.nItemId}"));   
                }
			case (short)MailItemType.GameMoney:
				return string.Format(Localization.Get("oui_mail_msg_itemtype_gamemoney"), mailData.nAmount);
			case (short)MailItemType.Cash:
				return string.Format(Localization.Get("oui_mail_msg_itemtype_cash"), mailData.nAmount);
            case (short)MailItemType.GameFriend:
                return string.Format(Localization.Get("oui_mail_msg_itemtype_frienship"), mailData.nAmount);
            case (short)MailItemType.RoyalSeal:
                return string.Format(Localization.Get("oui_mail_msg_itemtype_royalseal"), mailData.nAmount);
            case (short)MailItemType.Peach:
                return string.Format(Localization.Get("oui_mail_msg_itemtype_peach"), mailData.nAmount);
            default:
                return string.Format(Localization.Get("oui_mail_msg_itemtype_peach"), mailData.nAmount);
        }
    }
    

    /// <summary>
    /// The reset is needed because the sprite keeps whatever atlas LoadEquip last assigned. A
    /// socket item skips it because LoadEquip assigns the atlas itself.
    /// </summary>
    private void SetItemSpriteName(short type, int nItemId)
    {
        // socketItem이 아니면 기본 atlas를 보여줌.
        if (!ItemInfo.IsSocketItem(nItemId))
            iconSpr.atlas = defaultAtlas;

        switch (type)
		{
			case (short)MailItemType.Card:
            {
                // Fetched for every card but used only when the id is neither a fragment nor a
                // socket item. A null result falls back to the card pack icon.
                ShopItemInfo itemData = ShopItemTable.GetItem(nItemId);
                if (nItemId == (int) CARD_INDEX.GRADEUP_FRAGMENT)
                {
                    iconSpr.spriteName = "icon_gradeup";
                }
                else if (nItemId == (int) CARD_INDEX.COMPOSITE_FRAGMENT)
                {
                    iconSpr.spriteName = "icon_composite";
                }
                else if (ItemInfo.IsSocketItem(nItemId))
                {
                    SocketInfo socketData = SocketTable.Get(nItemId);
                    // With no socket entry, the icon keeps its previous sprite.
                    if (socketData!= null)
                    {
                        var sprName = $"{socketData.socketSpr}_s";
                        // The sprite name is the table's socket sprite plus "_s", applied only
                        // after the equip atlas has loaded.
                        StartCoroutine(LoadEquip(sprName, iconSpr));
                    }
                }
                else if (itemData != null)
                {
                    if (itemData.itemImgName.Equals("gacha_equip"))
                        iconSpr.spriteName = "icon_equip";
                    else if (itemData.itemImgName.Equals("gacha_rare_2"))
                        iconSpr.spriteName = "icon_box1";
                    else if (itemData.itemImgName.Equals("gacha_rare_1"))
                        iconSpr.spriteName = "icon_box2";
                    else
                        iconSpr.spriteName = "icon_cardpack";
                }
                else
                {
                    iconSpr.spriteName = "icon_cardpack";
                }
            }
            break;
			case (short)MailItemType.GameMoney:
				iconSpr.spriteName = "icon_coin";
				break;
			case (short)MailItemType.Cash:
				iconSpr.spriteName = "icon_cash";
				break;
            case (short)MailItemType.GameFriend:
                iconSpr.spriteName = "icon_friendship";
                break;
            case (short)MailItemType.RoyalSeal:
                iconSpr.spriteName = "icon_seal";
                break;
            case (short)MailItemType.Peach:
                iconSpr.spriteName = "icon_peach";
                break;
            default:
                iconSpr.spriteName = "icon_peach";
                break;
		}
                
        // Fits the icon into a 50-unit box while keeping its proportions: a native 100 by 80
        // sprite gets scale 0.5 and ends at 50 by 40, and a 25 by 25 one grows to 50 by 50.
        iconSpr.MakePixelPerfect();
        float scale = 50f / Math.Max(iconSpr.width, iconSpr.height);
        iconSpr.SetDimensions(Mathf.RoundToInt(iconSpr.width * scale), Mathf.RoundToInt(iconSpr.height * scale));
    }

    /// <summary>
    /// The sprite stays hidden until both the equip atlas and the sprite name are applied. If the
    /// asset bundle manager returns no request, the coroutine ends and the sprite remains hidden.
    /// </summary>
    private IEnumerator LoadEquip(string sprName, UISprite spr)
    {
        spr.enabled = false;
        UIAtlas equipAtlas = null;
            
        var request = AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        // The loaded GameObject carries the UIAtlas that holds the equip sprites.
        equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
        spr.atlas = equipAtlas;
        spr.spriteName = sprName;
        spr.enabled = true;
    }
}
