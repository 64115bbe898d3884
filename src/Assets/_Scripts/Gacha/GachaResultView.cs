/*
 * Runs the card-pack opening modal from the pack screen through to the revealed cards.
 * `CheckUnOpened` takes the next unopened item from the account and, after a delay, `ShowCardBox`
 * resets the view and shows either the pack art or the tabs of a selectable pack. `OnOpenCardBox`
 * sends the matching open request. `ShowCards` plays the ready effect, then reveals 1 card in the
 * centre slot, 5 cards in slots 0–4, or 10 cards as two pages of five joined by the next button.
 * Closing resets the slots through `Init`, hides the view and immediately checks for another
 * unopened pack. The one-more-time button re-buys the last purchase when the account has enough of
 * its currency.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaResultView : MonoBehaviour, ILobbyModal {
    public GameObject cardBoxObj;			// 상자객체
    public GameObject resultObj;			// 카드결과
    public GameObject bgObj;				// 배경 두부
    public UISprite bgCardBox;
    public UILabel descLabel;
    public GameObject objTutorialTitle;
    public GameObject objDailyEvent;
    public GameObject objUseDeckApply;

    /// <summary>
    /// Result slots. A single result uses index 2, and pages of five use indices 0–4.
    /// </summary>
    public ResultCardSlot[] cardSlots;

    // 카드팩 이펙트 클래스
    public ChangeGoodsAtlas cardBox;
    public ChangeGoodsAtlas cardBoxTop;
    public ChangeGoodsAtlas cardBoxBottom;
    public ChangeGoodsAtlas cardBoxAdd;

    public UIButton oneMoreTimeBtn;			// 한번 더 뽑기
    public UILabel oneMoreTimePrice;		// 한번 더 뽑기 요금
    public UISprite oneMoreTimeSprite;		// 한번 더 뽑기 요금 혼합재화타입
    public UIButton nextBtn;				// 6개 ~ 10개 결과 다음페이지	
    public GameObject closeBtn;				// 닫기 버튼

    // 할인라벨
    public GameObject objSale;
    public UILabel saleLabel;

    [Header("[ Share ]")]
    public GameObject goShareButton;

    public UISprite[] sprSelectTabs;
    public GameObject objSelectCardPack;        // 초코/위/요괴
    
    // 등급에 따른 연출
    public GameObject[] readyEff;
    public GameObject[] totalEff;
    /// <summary>
    /// Pauses between slot reveals, chosen per slot by `GetDurationWithGrade` from the slot's high
    /// state.
    /// </summary>
    public float lowGradeDur = 0.3f;
    public float midGradeDur = 0.3f;
    public float highGradeDur = 0.3f;
    /// <summary>
    /// Time the ready animation and effect play before the results replace the pack.
    /// </summary>
    public float startEffDur;

    public enum ResultType {
        One = 0,		// 1개
        Five,			// 5개
        Ten,			// 10개
    };

    private ResultType	resultType;				// 몇개 뽑기인지 타입 설정

    /// <summary>
    /// Kept after the first page so that `Next_Coroutine` can read entries 5–9 of a ten-card
    /// result.
    /// </summary>
    private List<int>   resultCardIds;			// 결과 리스트
    private List<ushort>   resultCardLvs;			// 결과 리스트
    private InventoryItem currentItem;
    /// <summary>
    /// Inventory uid of the pack being shown. Both open requests send it.
    /// </summary>
    private long cardBoxId;

    /// <summary>
    /// Selectable-pack state. `selectCardBoxIds` holds the pack ids offered by the tabs, and
    /// `selectedItemId` is the tab's choice. `ShowCardBox` resets the choice to 0.
    /// </summary>
    private bool isSelectCardBox = false;
    private int selectedItemId = 0;
    private List<int> selectCardBoxIds = new List<int>();
    /// <summary>
    /// Blocks repeat purchases from the one-more-time button until `ShowCardBox` runs again.
    /// </summary>
    private bool isSent;
    /// <summary>
    /// Discount label instance. It is destroyed before a new one loads and on disable, so at most
    /// one tracked copy exists.
    /// </summary>
    private GameObject mObjSaleChild;

    private void Start()
    {
        // Exact aspect-ratio match. For example, 1024×768 gives 768/1024 = 0.75 and 960×640 gives
        // 1.5, so the close button goes to x = 547. Any other ratio, such as 1920×1080, uses x =
        // 591.
        if ((float)Screen.height / (float)Screen.width == 0.75f || (float)Screen.width / (float)Screen.height == 1.5f)
        {
            var pos = closeBtn.transform.localPosition;
            pos.x = 547f;
            closeBtn.transform.localPosition = pos;
        }
        else
        {
            var pos = closeBtn.transform.localPosition;
            pos.x = 591f;
            closeBtn.transform.localPosition = pos;
        }
        StartCoroutine(LoadCardAtlas());
    }

    void OnEnable()
    {
        mObjSaleChild = null;

        // Registers as a lobby modal while enabled and unregisters in `OnDisable`. The null checks
        // let the view run without a lobby stage.
        if (LobbyStage.Instance != null)
            LobbyStage.Instance.AddModal(this);
    }

    public bool IsOpend()
    {
        return gameObject.activeInHierarchy;
    }

    void OnDisable()
    {
        if (mObjSaleChild != null)
            Object.DestroyImmediate(mObjSaleChild);

        if (LobbyStage.Instance != null)
            LobbyStage.Instance.RemoveModal(this);
    }

    public void OnHide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true only when the press was consumed by hiding an open view, so the caller can tell
    /// whether to handle it further.
    /// </summary>
    public bool OnBackButtonPressed()
    {
        if (this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    void Update()
    {
        // Escape is honoured only on Android and only while the close button is visible, so it
        // cannot dismiss the view mid-reveal.
        if ( Application.platform == RuntimePlatform.Android )
        {
            if ( closeBtn.activeInHierarchy &&
                Input.GetKeyDown ( KeyCode.Escape ) )
            {
                OnBackButtonPressed();
            }
        }
    }
    // 카드팩 보여주기
    public void ShowCardBox(long uid, int itemId)
    {
        // Every visual and selection flag is reset here, because the same view is reused for each
        // pack in turn.
        isSent = false;
        cardBoxId = uid;            //앵간해선 invUid
        isSelectCardBox = false;
        selectedItemId = 0;

        cardBox.gameObject.SetActive(false);
        cardBoxAdd.gameObject.SetActive(false);
        cardBoxObj.SetActive(true);
        resultObj.SetActive(false);
        objTutorialTitle.SetActive(false);
        objUseDeckApply.SetActive(false);
        objDailyEvent.SetActive(false);

        objSelectCardPack.SetActive(false);

        NGUITools.SetActive(bgCardBox.gameObject, true);
        NGUITools.SetActive(descLabel.gameObject, true);

        // Selectable packs start with no tab highlighted and take their art from
        // `SetSelectCardPackIds` rather than `ShowCardBoxImage`.
        if (ItemInfo.IsSelectCardPackItem(itemId))
        {
            for (int i = 0; i < sprSelectTabs.Length; ++i)
            {
                sprSelectTabs[i].enabled = false;
            }

            isSelectCardBox = true;
            SetSelectCardPackIds(itemId);
            objSelectCardPack.SetActive(true);
        }
        else
            ShowCardBoxImage(itemId);
    }

    void ShowCardBoxImage(int itemId)
    {
        ShopItemInfo info = ShopItemTable.GetItem(itemId);
        if (info != null)
        {
            // Falls back to a fixed sprite when `boxSpr` is empty. The cut halves use `cutSpr`
            // when set, otherwise the box sprite name. For example, a box named `box` uses
            // `box_cut_top` and `box_cut_bottom`.
            cardBox.imgName = string.IsNullOrEmpty(info.boxSpr) ? "cardbox_gold_1" : info.boxSpr;
            cardBox.gameObject.SetActive(true);

            if (!string.IsNullOrEmpty(info.addSpr))
            {
                cardBoxAdd.imgName = info.addSpr;
                cardBoxAdd.gameObject.SetActive(true);
            }

            descLabel.text = Localization.Get(info.gachaTitle);

            if (!string.IsNullOrEmpty(info.cutSpr))
            {
                cardBoxTop.imgName = info.cutSpr + "_cut_top";
                cardBoxBottom.imgName = info.cutSpr + "_cut_bottom";
            }
            else
            {
                cardBoxTop.imgName = cardBox.imgName + "_cut_top";
                cardBoxBottom.imgName = cardBox.imgName + "_cut_bottom";
            }
        }

        // These checks run even when no shop info exists. Tutorial packs swap the description for
        // the tutorial title.
        if (ItemInfo.IsTutorialCardPack(itemId))    //튜토리얼용 카드팩인경우 바로 다음으로
        {
            NGUITools.SetActive(descLabel.gameObject, false);
            objTutorialTitle.SetActive(true);
        }
        else if (ItemInfo.IsDailyEventCardPack(itemId))
        {
            objDailyEvent.SetActive(true);
        }
    }

    // 카드팩 열고 나서 결과 보여주기 전까지 체크.
    public void CheckUnOpened(float fDelay)
    {
        // Proceeds only while the view is hidden, so a running reveal is never replaced. The first
        // item is taken and removed from the returned list.
        var items = AccountSystem.User.GetItemToOpen();
        if (items.Count > 0 && !gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);

            currentItem = items[0];
            items.RemoveAt(0);

            StartCoroutine(ShowCardBox_Coroutine(currentItem.nUid, currentItem.nItemId, fDelay));
        }
    }

    // 카드뽑기 기능 보여주는 ( 바로 뽑는거 )
    private IEnumerator ShowCardBox_Coroutine(long invUid, int nItemId, float fDelay)
    {
        // Everything is hidden during the delay so that only the background returns before the
        // pack is shown.
        bgObj.SetActive(false);
        cardBoxObj.SetActive(false);
        resultObj.SetActive(false);
        
		// 공유
		goShareButton.SetActive(false);

        yield return new WaitForSeconds(fDelay);
        bgObj.SetActive(true);

        ShowCardBox(currentItem.nUid, currentItem.nItemId);
    }

    void SetSelectCardPackIds(int itemId)
    {
        selectCardBoxIds.Clear();

        ShopItemInfo info = ShopItemTable.GetItem(itemId);
        if (info != null)
        {
            // `boxSpr` here is a `;`-separated list: the first entry is the sprite and the rest
            // are pack ids. For example, `name;101;102;103` gives the sprite `name` and ids [101,
            // 102, 103]. A non-numeric entry makes `int.Parse` throw.
            string[] sprSplit = info.boxSpr.Split(new char[] { ';' });
            if (sprSplit.Length > 0)
            {
                cardBox.imgName = sprSplit[0];
                cardBox.gameObject.SetActive(true);

                for (int i = 1; i < sprSplit.Length; i++)
                {
                    int sprID = int.Parse(sprSplit[i]);
                    selectCardBoxIds.Add(sprID);
                }
            }

            descLabel.text = Localization.Get(info.gachaTitle);
        }
    }

    /// <summary>
    /// High-lord slots get `highGradeDur`, high-general and normal-lord slots get `midGradeDur`,
    /// and every other state gets `lowGradeDur`.
    /// </summary>
    float GetDurationWithGrade(int index)
    {
        var state = cardSlots[index].GetHighState();
        if (state == ResultCardSlot.HighState.HighLord)
            return highGradeDur;
        else if (state == ResultCardSlot.HighState.HighGen || state == ResultCardSlot.HighState.NormalLord)
            return midGradeDur;
        else
            return lowGradeDur;
    }

    #region Button Pressed
    // 초코 타입 선택시
    public void OnSelectChoc()
    {
        // Each tab handler highlights one tab and selects the pack id at the same index. That
        // index needs at least three entries in `selectCardBoxIds`.
        for (int i = 0; i < sprSelectTabs.Length; ++i)
        {
            sprSelectTabs[i].enabled = false;
        }
        sprSelectTabs[0].enabled = true;

        selectedItemId = selectCardBoxIds[0];
        ShowCardBoxImage(selectedItemId);
    }

    // 위대 타입 선택시
    public void OnSelectWei()
    {
        for (int i = 0; i < sprSelectTabs.Length; ++i)
        {
            sprSelectTabs[i].enabled = false;
        }
        sprSelectTabs[1].enabled = true;

        selectedItemId = selectCardBoxIds[1];
        ShowCardBoxImage(selectedItemId);
    }

    // 요괴 타입 선택시
    public void OnSelectOh()
    {
        for (int i = 0; i < sprSelectTabs.Length; ++i)
        {
            sprSelectTabs[i].enabled = false;
        }
        sprSelectTabs[2].enabled = true;

        selectedItemId = selectCardBoxIds[2];
        ShowCardBoxImage(selectedItemId);
    }

    // 버튼 닫기
    public void OnCloseButtonPressed()
    {
        // The view must be hidden before `CheckUnOpened`, which only starts a pack while the view
        // is inactive. If `UxManager` is absent, the highlight is reserved on the user instead.
        Init();
        this.gameObject.SetActive(false);

        CheckUnOpened(0);

        if (UxManager.Instance != null)
            UxManager.Instance.HighLight(103);
        else
            AccountSystem.User.reservedUxHighlights.Add(103);
    }
    #endregion

    #region Card Result

    // 카드 결과 보여주기
    public void ShowCards(List<int> cardIds, List<ushort> cardLvs)
    {
        StartCoroutine(ShowCards_Coroutine(cardIds, cardLvs));
    }

    /// <summary>
    /// Returns the result area to a blank state: slots reset and hidden, close, next, one-more and
    /// share buttons hidden, and all effects off.
    /// </summary>
    void Init()
    {
        foreach (var ret in cardSlots)
        {
            ret.Init();
            ret.ResetTween();
            ret.gameObject.SetActive(false);
        }

        // 닫기/다음 버튼 해제
        NGUITools.SetActive(closeBtn.gameObject, false);
        NGUITools.SetActive(nextBtn.gameObject, false);

        // 한번더 뽑기 버튼 끄기
        NGUITools.SetActive(oneMoreTimeBtn.gameObject, false);

        // 공유하기 버튼 끄기
        goShareButton.SetActive(false);

        foreach (var ready in readyEff)
            ready.SetActive(false);
        foreach (var total in totalEff)
            total.SetActive(false);
    }

    /// <summary>
    /// Lord cards are graded through `LordCardTable`, other cards through `CardTable`. The method
    /// is true if any result is grade S.
    /// </summary>
    bool ExistSGrade()
    {
        return resultCardIds.FindIndex(cardID => { if (ItemInfo.IsLordCardItem(cardID)) return LordCardTable.Get(cardID).Grade == enCardGrade.S; return CardTable.Get(cardID).grade == enCardGrade.S; }) != -1;
    }

    IEnumerator ShowCards_Coroutine(List<int> cardIds, List<ushort> cardLvs)
    {
        Init();

        cardBoxTop.gameObject.SetActive(true);
        cardBoxBottom.gameObject.SetActive(true);

        cardBoxObj.GetComponent<Animation>().Play("gacha_ready");

		ParticleSystem[] pSystems = null;

        // Super-rare packs use effect index 1 and others use index 0. The chosen effect's
        // particles are then collected.
        if (ItemInfo.IsSuperRareCardPack(currentItem.nItemId))
        {
            readyEff[1].SetActive(true);
            totalEff[1].SetActive(true);

            pSystems = totalEff[1].GetComponentsInChildren<ParticleSystem>();
        }
        else
        {
            readyEff[0].SetActive(true);
            totalEff[0].SetActive(true);

            pSystems = totalEff[0].GetComponentsInChildren<ParticleSystem>();
        }

		// 일단 current particle 이가진 rendering material.renderqueue를 4500으로
		foreach(var p in pSystems){
			// `Renderer.material` gives each renderer its own material instance, so changing the
			// queue here does not alter the shared asset.
			p.GetComponent<Renderer>().material.renderQueue = 4500;
		}


        yield return new WaitForSeconds(startEffDur);

        foreach (var ready in readyEff)
            ready.SetActive(false);

        cardBoxObj.SetActive(false);
        resultObj.SetActive(true);

        resultCardIds = cardIds;
        resultCardLvs = cardLvs;

        // Only counts of 1, 5 and 10 are laid out. Any other count leaves every slot and button
        // hidden by `Init`.
        if (resultCardIds.Count == 1)
        {
            NGUITools.SetActive(cardSlots[2].gameObject, true);

            cardSlots[2].SetCard(resultCardIds[0], resultCardLvs[0]);
            cardSlots[2].ResetTween();
            cardSlots[2].ActiveTween();

            yield return new WaitForSeconds(0.3f);

            NGUITools.SetActive(nextBtn.gameObject, false);
            NGUITools.SetActive(closeBtn.gameObject, true);

            if (ItemInfo.IsTutorialCardPack(currentItem.nItemId))
            {
                // 튜토리얼 뽑기일때는 닫기버튼은 없애고 덱 적용
                closeBtn.SetActive(false);
                objUseDeckApply.SetActive(true);
                goShareButton.SetActive(false);
            }
            else
            {
                objUseDeckApply.SetActive(false);
                goShareButton.SetActive(true);
            }

            // 한번더 뽑기 버튼 확인
            ShopItemInfo lastShopInfo = AppSingleton<AccountSystem>.Instance.GetLastPurchaseItem();
            if (lastShopInfo == null || ShopController.Instance == null || ItemInfo.IsDailyEventCardPack(lastShopInfo.itemId))
                NGUITools.SetActive(oneMoreTimeBtn.gameObject, false);
            else
            {
                int resaleRate = lastShopInfo.GetReSaleRate();
                if (resaleRate > 0)
                {
                    objSale.SetActive(true);
                    StartCoroutine(LoadShopObject(objSale, "img_label_DC"));
                    saleLabel.text = resaleRate.ToString();
                }
                else
                {
                    objSale.SetActive(false);
                }

                NGUITools.SetActive(oneMoreTimeBtn.gameObject, true);
                // The `#,###` format groups thousands, so 12000 becomes "12,000", while 0 becomes
                // an empty string.
                oneMoreTimePrice.text = string.Format("{0:#,###}", lastShopInfo.reprice);
                oneMoreTimeSprite.spriteName = lastShopInfo.priceSprName;
                oneMoreTimeSprite.MakePixelPerfect();
            }

            // upgrade stone에 대한 scenario 요청
            if (ExistSGrade()) AppSingleton<AccountSystem>.Instance.RequestPlacement("GetSFromGacha");
        }
        else if (resultCardIds.Count == 5)
        {
            for (int i = 0; i < 5; ++i)
            {
                NGUITools.SetActive(cardSlots[i].gameObject, true);

                cardSlots[i].SetCard(resultCardIds[i], resultCardLvs[i]);
                cardSlots[i].ResetTween();
                cardSlots[i].ActiveTween();

                // Each card's reveal delays the next by a duration chosen from its grade.
                yield return new WaitForSeconds(GetDurationWithGrade(i));
            }

            NGUITools.SetActive(closeBtn.gameObject, true);
            NGUITools.SetActive(nextBtn.gameObject, false);

            if (ItemInfo.IsTutorialCardPack(currentItem.nItemId))
            {
                // 튜토리얼 뽑기일때는 닫기버튼은 없애고 덱 적용
                closeBtn.SetActive(false);
                objUseDeckApply.SetActive(true);
                goShareButton.SetActive(false);
            }
            else
            {
                objUseDeckApply.SetActive(false);
                goShareButton.SetActive(true);
            }

            ShopItemInfo lastShopInfo = AppSingleton<AccountSystem>.Instance.GetLastPurchaseItem();
            if (lastShopInfo == null || ShopController.Instance == null)
            {
                NGUITools.SetActive(oneMoreTimeBtn.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(oneMoreTimeBtn.gameObject, true);

                int resaleRate = lastShopInfo.GetReSaleRate();
                if (resaleRate > 0)
                {
                    objSale.SetActive(true);
                    StartCoroutine(LoadShopObject(objSale, "img_label_DC"));
                    saleLabel.text = resaleRate.ToString();
                }
                else
                {
                    objSale.SetActive(false);
                }

                oneMoreTimePrice.text = string.Format("{0:#,###}", lastShopInfo.reprice);
                oneMoreTimeSprite.spriteName = lastShopInfo.priceSprName;
                oneMoreTimeSprite.MakePixelPerfect();
            }

            // upgrade stone에 대한 scenario 요청
            if (ExistSGrade()) AppSingleton<AccountSystem>.Instance.RequestPlacement("GetSFromGacha");
        }
        else if (resultCardIds.Count == 10)
        {
            // Only the first half is shown here. The next button leads to `Next_Coroutine` for
            // cards 5–9, with close and one-more hidden until then.
            for (int i = 0; i < 5; ++i)
            {
                NGUITools.SetActive(cardSlots[i].gameObject, true);

                cardSlots[i].SetCard(resultCardIds[i], resultCardLvs[i]);
                cardSlots[i].ResetTween();
                cardSlots[i].ActiveTween();

                yield return new WaitForSeconds(GetDurationWithGrade(i));
            }

            NGUITools.SetActive(oneMoreTimeBtn.gameObject, false);
            NGUITools.SetActive(closeBtn.gameObject, false);
            NGUITools.SetActive(nextBtn.gameObject, true);
        }
    }

    // 선택형 카드팩용 체크
    public bool CanOpenCardBox()
    {
        // Ordinary packs can always open. A selectable pack needs a chosen id that `ItemInfo`
        // recognises as a card pack.
        if (isSelectCardBox)
        {
            if (!ItemInfo.IsCardPack(selectedItemId))
                return false;
        }
        return true;
    }

    public void OnOpenCardBox()
    {
        // Ordinary packs send only the uid. Selectable packs also send the chosen pack as
        // `nReplaceId`, and only when it is a card pack.
        if (!isSelectCardBox)
        {
            CG_OpenCardPackReq req = new CG_OpenCardPackReq();
            {
                req.nItemUid = cardBoxId;
            }
            req.SendPacket();
        }
        else if(isSelectCardBox && ItemInfo.IsCardPack(selectedItemId))
        {
            CG_OpenSelectCardPackReq req = new CG_OpenSelectCardPackReq();
            {
                req.nItemUid = cardBoxId;
                req.nReplaceId = selectedItemId;
            }
            req.SendPacket();
        }

        cardBoxAdd.enabled = false; // 사운드가 2번 나와서 뒤에꺼(add)를 disable시킴.
    }

    public void OnUseDeckApplyPressed()
    {
        // The new card uids replace the tail of deck 0. For example, an 8-card deck with 5 new
        // cards keeps its first 3 uids and appends the 5 new ones.
        List<InventoryItem> inven = AccountSystem.User.GetDeckCards(0);

        List<long> newCards = AccountSystem.User.GetNewAddedGenCards();
        if (newCards.Count == 0)
            return;

        List<long> myDeck = new List<long>();

        inven.RemoveRange(inven.Count - newCards.Count, newCards.Count);

        for (int i = 0; i < inven.Count; ++i)
        {
            myDeck.Add(inven[i].nUid);
        }

        for (int i = 0; i < newCards.Count; ++i)
        {
            myDeck.Add(newCards[i]);
        }

        CG_UpdateCardSlotReq ccReq = new CG_UpdateCardSlotReq();
        ccReq.nDeckIdx = 1;
        ccReq.deck_cards = myDeck;
        ccReq.SendPacket();
 
        OnCloseButtonPressed();
    }

    // 한번 더 뽑기 버튼 클릭
    public void OnOneMoreTimeBtnPressed()
    {
        if (isSent)
            return;

        ShopItemInfo lastShopInfo = AppSingleton<AccountSystem>.Instance.GetLastPurchaseItem();
        // The currency is checked by payment type. For type 300, the player may confirm a move to
        // the shop, which also closes this view. Types 200 and 400 show a short message, and no
        // request is sent.
        if (!HaveEnoughMoney(lastShopInfo))
        {
            if (lastShopInfo.paymentType == 300)
            {
                ConfirmPopup.OpenBuyGoldConfirm(delegate (bool confirm) {
                    if (confirm)
                    {
                        LobbyStage.Instance.MoveToShop(3);
                        OnCloseButtonPressed();
                    }
                });
            }
            else if (lastShopInfo.paymentType == 200)
            {
                LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_item_card_dlg_gold_title"), "oui_noti_popup_default_ok", 2f);
            }
            else if (lastShopInfo.paymentType == 400)
            {
                LobbyStage.Instance.ShowMsgPopup(Localization.Get("oui_noti_popup_nofriendship_title"), "oui_noti_popup_default_ok", 2f);
            }
            return;
        }

        CG_PurchaseShopItemReq req = new CG_PurchaseShopItemReq();
        req.nShopItemIndex = lastShopInfo.shopItemIdx;
        req.SendPacket();

        // Closing can immediately start the next unopened pack. `isSent` then blocks further
        // presses until a `ShowCardBox` call clears it.
        OnCloseButtonPressed();
        isSent = true;
    }
    // 다음 버튼 클릭		6장 ~ 10장 보여줄 때
    public void OnNextBtnPressed()
    {
        // `Init` hides the first page's slots before the same five slots are reused for cards 5–9.
        Init();
        StartCoroutine(Next_Coroutine());
    }

    IEnumerator Next_Coroutine()
    {
        for (int i = 0; i < 5; ++i)
        {
            NGUITools.SetActive(cardSlots[i].gameObject, true);
            
            cardSlots[i].SetCard(resultCardIds[i + 5], resultCardLvs[i + 5]);
            cardSlots[i].ResetTween();
            cardSlots[i].ActiveTween();

            yield return new WaitForSeconds(GetDurationWithGrade(i));
        }

        NGUITools.SetActive(closeBtn.gameObject, true);
        NGUITools.SetActive(nextBtn.gameObject, false);

        if (ItemInfo.IsTutorialCardPack(currentItem.nItemId))
        {
            // 튜토리얼 뽑기일때는 닫기버튼은 없애고 덱 적용
            closeBtn.SetActive(false);
            objUseDeckApply.SetActive(true);
            goShareButton.SetActive(false);
        }
        else
        {
            objUseDeckApply.SetActive(false);
            goShareButton.SetActive(true);
        }

        ShopItemInfo lastShopInfo = AppSingleton<AccountSystem>.Instance.GetLastPurchaseItem();
        if (lastShopInfo == null || ShopController.Instance == null)
        {
            NGUITools.SetActive(oneMoreTimeBtn.gameObject, false);
        }
        else
        {
            int resaleRate = lastShopInfo.GetReSaleRate();
            if (resaleRate > 0)
            {
                objSale.SetActive(true);
                StartCoroutine(LoadShopObject(objSale, "img_label_DC"));

                saleLabel.text = resaleRate.ToString();
            }
            else
            {
                objSale.SetActive(false);
            }

            NGUITools.SetActive(oneMoreTimeBtn.gameObject, true);
            oneMoreTimePrice.text = string.Format("{0:#,###}", lastShopInfo.reprice);

            oneMoreTimeSprite.spriteName = lastShopInfo.priceSprName;
            oneMoreTimeSprite.MakePixelPerfect();
        }

        // A gold-paid result of at least 5 cards takes precedence, so the S-grade placement is
        // requested only otherwise.
        if (resultCardIds.Count >= 5 && lastShopInfo != null && lastShopInfo.paymentType == 200) // 골드뽑기일 경우 5장이상 구매시
            AppSingleton<AccountSystem>.Instance.RequestPlacement("PurchaseCardPack");
        // upgrade stone에 대한 scenario 요청 
        else if (ExistSGrade()) AppSingleton<AccountSystem>.Instance.RequestPlacement("GetSFromGacha");
    }
    #endregion

    // 한번더 뽑기 버튼 삭제할지
    bool HaveEnoughMoney(ShopItemInfo info)
    {
        // Payment type 300 is compared with `CashAll`, 200 with `Coin` and 400 with `Friendship`.
        // Any other type counts as not enough.
        if (info.paymentType == 300)
        {
            if (AccountSystem.User.CashAll >= info.reprice)
                return true;
            else
                return false;
        }
        else if (info.paymentType == 200)
        {
            if (AccountSystem.User.Coin >= info.reprice)
                return true;
            else
                return false;
        }
        else if (info.paymentType == 400)
        {
            if (AccountSystem.User.Friendship >= info.reprice)
                return true;
            else
                return false;
        }

        return false;
    }
    
    // 하위등급 값들 정렬위해서
    List<int> CheckIsHighFirst(List<int> cardIds)
    {
        // Walks from the front while cards are high grade (A, S or SS for lord cards, plus SSS for
        // others) and stops at the first lower card. The last high card found moves to the end of
        // the list, which is changed in place. For example, [A, S, B, C, D] becomes [A, B, C, D,
        // S]. If the first card is low, the list is unchanged.
        if (cardIds.Count == 1)
            return cardIds;

        int highId = -1;

        for (int i = 0; i < cardIds.Count; ++i)
        {
            if (ItemInfo.IsLordCardItem(cardIds[i]))
            {
                var info = LordCardTable.Get(cardIds[i]);

                if (info.Grade == enCardGrade.A || info.Grade == enCardGrade.S || info.Grade == enCardGrade.SS)
                {
                    highId = cardIds[i];
                }
                else
                    break;
            }
            else
            {
                var info = CardTable.Get(cardIds[i]);

                if (info.grade == enCardGrade.A || info.grade == enCardGrade.S || info.grade == enCardGrade.SS || info.grade == enCardGrade.SSS)
                {
                    highId = cardIds[i];
                }
                else
                    break;
            }
        }

        if (highId != -1)
        {
            cardIds.Remove(highId);
            cardIds.Add(highId);
        }

        return cardIds;
    }

    /// <summary>
    /// Replaces the tracked child with a fresh copy loaded from the `shopitem` bundle and parented
    /// under `objParent`. A null request ends without creating anything.
    /// </summary>
    private IEnumerator LoadShopObject(GameObject objParent, string childName)
    {
        if (mObjSaleChild != null)
            Object.DestroyImmediate(mObjSaleChild);

        var request = AssetBundles.AssetBundleManager.LoadAssetAsync("shopitem", childName, typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);
        mObjSaleChild = Util.AddChildLocal(objParent, request.GetAsset<GameObject>());
    }

    /// <summary>
    /// Started from `Start`, this waits for the `general` bundle download to finish.
    /// </summary>
    private IEnumerator LoadCardAtlas()
    {
        yield return StartCoroutine(AssetBundles.AssetBundleManager.DownloadAssetBundle("general"));
    }
}
