/*
 * Runs the lobby shop screen. On enable it registers itself as the static instance, sets the lobby
 * state, requests product data if IAP is not initialised, slides in with a TweenPosition and
 * restores the remembered tab. Tab toggles and the restored tab lead into SetBuyState, which
 * colours the tab labels, stores the tab index, fetches the matching item list, sorts it and binds
 * it to a wrapping scroll panel. OnTweenFinished ends both directions of the slide: after sliding
 * in it hides the lobby main, and after SetDefaultState reverses it the shop deactivates itself.
 * An event panel is loaded from the shopitem asset bundle, and OnDisable unloads that bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopController : MonoBehaviour, ILobbyControl
{
    public enum BuyState
    {
        Gacha,
        Gold,
        Cash,
        Peach,
        Etc,
    }
    
    #region UnityInspector

    /// <summary>
    /// OnEnable sets this, and OnDisable and OnDestroy clear it, so Instance is null while the shop
    /// is hidden.
    /// </summary>
    private static ShopController _instance;
    public static ShopController Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    /// <summary>
    /// Indexes 0 to 4 match Gacha, Gold, Peach, Cash and Etc. SetBuyState and OnToggleChange index
    /// these arrays directly, so both need at least five entries.
    /// </summary>
    public UIToggle[] tabs;
    public UILabel[] tabLabels;
    /// <summary>
    /// Because this is static, it is shared across every shop instance for the whole session. Only
    /// the very first SetBuyState schedules the delayed second list build.
    /// </summary>
    static bool first = true;
    public BuyState buyState = BuyState.Gacha;
    public GameObject objFirst;
    public GameObject terms;
    public GameObject cardpackLineup;
    public TopView topView;
    public ShopPopupBhv popup;
    public UIExtendWrapContent dragPanel;
    private TweenPosition tp;
    public Color trueColor;
    public Color falseColor;

    ComparerByIndex comparerIndex = new ComparerByIndex();

    #endregion

    #region Members

    GameObject objNickChangeDlg;
    /// <summary>
    /// Tells OnTweenFinished which way the slide just ran: true after OnEnable plays it forward,
    /// false after SetDefaultState reverses it.
    /// </summary>
    bool toActive = true;
    /// <summary>
    /// A value of -1 means no tab is remembered yet, and OnEnable then selects none. SetBuyState
    /// and SetShopTab update it so that reopening the shop restores the last tab.
    /// </summary>
    int tab = -1;

    #endregion

    #region MonobehaviourFunc

    void Awake()
    {
        tp = GetComponent<TweenPosition>();
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void SetFirstColor()
    {
        // Tints only while objFirst is active: white on the Cash tab, falseColor elsewhere. The
        // texture arrives asynchronously from LoadShopObject, so a call made before loading
        // finishes finds no UITexture and does nothing.
        if( !objFirst.activeInHierarchy) return;

        if (buyState == BuyState.Cash)
        {
            UITexture firstTexture = objFirst.GetComponentInChildren<UITexture>();
            if (firstTexture != null)
            {
                firstTexture.color = Color.white;
            }
        }
        else
        {
            UITexture firstTexture = objFirst.GetComponentInChildren<UITexture>();
            if (firstTexture != null)
            {
                firstTexture.color = falseColor;
            }
        }

    }

    GameObject mObjFirstChild;
    void OnEnable()
    {
        _instance = this;
        LobbyStage.SetState(LobbyState.Lobby_Shop);

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);

        // OnDisable has already destroyed the earlier event child, so only the reference is
        // dropped here.
        mObjFirstChild = null;

        if (AppSingleton<IAPManager>.Instance.isInit == false)
        {
            CG_IAPNewProductsReq req = new CG_IAPNewProductsReq();
            req.SendPacket();
        }

        toActive = true;
        tp.PlayForward();
        // Resets every tab to inactive with the unselected colour before the remembered one is
        // picked. The loop runs over tabLabels.Length, so tabs must be at least as long.
        for(int i = 0; i < tabLabels.Length; i++)
        {
            tabs[i].startsActive = false;
            
			tabLabels[i].color = falseColor;
        }

        // For example, after SetShopTab(2) the third toggle is selected and Peach items are
        // loaded.
        if (tab != -1)
        {
            tabs[tab].startsActive = true;
            tabs[tab].value = true;

            if (tab == 0)
                SetBuyState(BuyState.Gacha);
            else if (tab == 1)
                SetBuyState(BuyState.Gold);
            else if (tab == 2)
                SetBuyState(BuyState.Peach);
            else if (tab == 3)
                SetBuyState(BuyState.Cash);
            else if (tab == 4)
                SetBuyState(BuyState.Etc);
        }
        
        if (MetaGameAudioController.Instance != null)
        {
            MetaGameAudioController.Instance.PageDown();
        }

        // An event value of 0 shows the event panel and starts loading its asset. Any other value
        // hides it.
        if (AccountSystem.User.GetEventValue(11) == 0)
        {
            NGUITools.SetActive(objFirst, true);

            StartCoroutine(LoadShopObject(objFirst, "event_buy"));

            SetFirstColor();
        }
        else
        {
            NGUITools.SetActive(objFirst, false);
        }

        LobbyStage.Instance.MoveToMonthlySalePage(MonthlySaleType.Type2, 10f, 1f);

        AppSingleton<AccountSystem>.Instance.RequestPlacement("EnterShop");

    }

    void OnDisable()
    {
        // The event child is destroyed before its bundle is unloaded, so nothing keeps using the
        // bundle's assets.
        _instance = null;

        if( LobbyStage.Instance != null )
            NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);

        if( mObjFirstChild != null )
            GameObject.DestroyImmediate(mObjFirstChild);
        //ShopController가 사라질 때 아이템 에셋번들 없애준다.
        AssetBundles.AssetBundleManager.UnloadAssetBundle("shopitem");
    }

    #endregion

    public void OnTweenFinished()
    {
        // toActive tells the finished slide-in apart from the finished slide-out started by
        // SetDefaultState.
        if (toActive)
        {
            LobbyStage.SetMainActive(false);

            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterShop");
        }
        else
        {
            gameObject.SetActive(false);
        }

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
    }

    public void OnBackButtonPressed()
    {
        // Closes one layer per press, innermost first: the nickname dialog, then the popup, then
        // the shop itself.
        if (objNickChangeDlg != null)
        {
            GameObject.Destroy(objNickChangeDlg);
            return;
        }

        if (popup.gameObject.activeInHierarchy)
        {
            popup.gameObject.SetActive(false);
            return;
        }

        // If the shop was opened from anywhere other than the main lobby, it slides out and
        // returns to the previous controller. Otherwise it hands control to
        // LobbyStage.SetMainActive, passing itself.
        if (LobbyStage.Instance.previousState != LobbyState.Lobby_Main)
        {
            SetDefaultState();
            LobbyStage.Instance.MoveToPrevController();
        }
        else
        {
            LobbyStage.SetMainActive(true, this);
        }
    }

    public void SetDefaultState()
    {
        // Clearing toActive first makes the reversed tween end in OnTweenFinished deactivating the
        // shop.
        toActive = false;
        if (tp != null)
        {
            tp.PlayReverse();
        }

        if (MetaGameAudioController.Instance != null)
        {
            MetaGameAudioController.Instance.PageUp();
        }

        if (objNickChangeDlg != null)
        {
            GameObject.Destroy(objNickChangeDlg);
        }
    }

    public void OnRestoreBtnPressed()
    {
        AppSingleton<IAPManager>.Instance.RestorePurchase();
    }

    #region ToggleFunction
    void SetDefaultToggle()
    {
        tabs[0].value = true;
        tabLabels[0].color = trueColor;
    }

    void TogglesDisableOthers(int currentTab)
    {
        for (int i = 0; i < tabLabels.Length; i++)
        {
            if (i != currentTab)
            {
				tabLabels[i].color = falseColor;
            }
        }
    }

    public void OnToggleChange()
    {
        // Toggles that turn off also fire this, so only the toggle that became true changes the
        // list.
        if (UIToggle.current.value == true)
        {
            if (UIToggle.current == tabs[0])
            {
                SetBuyState(BuyState.Gacha);
            }
            if (UIToggle.current == tabs[1])
            {
                SetBuyState(BuyState.Gold);
            }
            if (UIToggle.current == tabs[2])
            {
                SetBuyState(BuyState.Peach);
            }
            if (UIToggle.current == tabs[3])
            {
                SetBuyState(BuyState.Cash);
            }
            if (UIToggle.current == tabs[4])
            {
                SetBuyState(BuyState.Etc);
            }
        }
    }
    #endregion;

    // 재화창 UI 갱신. 상점의 경우 갱신할것이 많으므로 부모UI에 함수만 제공
    public void UpdateCurrency()
    {
        topView.UpdateCurrency();
    }
    // 복숭아 UI만 갱신
    public void UpdatePeach()
    {
        topView.UpdatePeach();
    }

    // 구매하면 보유량 등이 달라지므로 갱신해준다.
    // (데이터는 상점이 열려있지 않아도 바꿔야해서 SetBuyState를 따로 호출한다)
    public void RefreshCashItems()
    {
        // Does nothing while the shop is hidden. Otherwise it hides the event panel and reloads
        // the Cash list.
        if (this.gameObject.activeInHierarchy == false) return;

        objFirst.SetActive(false);
        SetBuyState(BuyState.Cash);
    }

    public void SetShopTab(int index)
    {
        // While the shop is hidden only the index is stored, and OnEnable applies it. While
        // visible, the matching toggle is also selected.
        tab = index;

        if (this.gameObject.activeInHierarchy == true)
        {
            tabs[index].value = true;
        }
    }

    #region ScrollList
    /// <summary>
    /// BuyState가 바뀔때마다 아이템리스트도 갱신시켜준다.
    /// </summary>
    void SetBuyState(BuyState state)
    {
        // Setting the state before SetFirstColor makes the event texture's tint follow the new
        // tab.
        buyState = state;
        
        SetFirstColor();
        
        List<ShopItemInfo> items = new List<ShopItemInfo>();
        switch (buyState)
        {
            case BuyState.Cash:
                // The cash list depends on the account's purchase event state.
                items = ShopItemTable.GetCashItems(AppSingleton<AccountSystem>.Instance.GetPurchaseEventState());
                //캐시샵은 게스트 로그인 아니라는 메세지를 띄워준다.
                if (AccountSystem.User.AccountType == 98)
                {
                    ConfirmPopup.OpenNoti(Localization.Get ("oui_guest_alert_desc"), true);
                }

                tabLabels[3].color = trueColor;
                TogglesDisableOthers(3);
                tab = 3;
                break;

            case BuyState.Gacha:
                items = ShopItemTable.GetCardPacks();
                tabLabels[0].color = trueColor;
                
                TogglesDisableOthers(0);
                tab = 0;
                break;

            case BuyState.Gold:
                items = ShopItemTable.GetCoinItems();
                tabLabels[1].color = trueColor;
                
                TogglesDisableOthers(1);
                tab = 1;

                break;

            case BuyState.Peach:
                items = ShopItemTable.GetPeachItems();
                tabLabels[2].color = trueColor;
                
                TogglesDisableOthers(2);
                tab = 2;

                break;

            case BuyState.Etc:
                items = ShopItemTable.GetEtcItems();
                tabLabels[4].color = trueColor;

                TogglesDisableOthers(4);
                tab = 4;

                break;
        }

        // The terms button shows on every tab except Gacha, and the card pack lineup shows only on
        // Gacha.
        terms.SetActive(buyState != BuyState.Gacha);

        cardpackLineup.SetActive(buyState == BuyState.Gacha);

        // ComparerByIndex orders the list before it is bound.
        items.Sort(comparerIndex);
        GetShopItems(items);

        // Once per session the same list is bound a second time after 0.5 seconds.
        if (first)
        {
            first = false;
            StartCoroutine(WaitMakeObject(items));
        }
    }

    IEnumerator WaitMakeObject(List<ShopItemInfo> items)
    {
        yield return new WaitForSeconds(0.5f);
        GetShopItems(items);
    }

    void GetShopItems(List<ShopItemInfo> list)
    {
        // The panel gets the row count and a callback that fills each recycled row from
        // list[realIndex]. The callback captures this list, so rows refreshed later still read
        // from it until the next bind.
        dragPanel.Init(list.Count, delegate(GameObject item, int index, int realIndex)
            {
                ShopItemEntity itemEntity = item.GetComponent<ShopItemEntity>();
                itemEntity.SetItemInfo(list[realIndex]);
            }, 0f);
    }

    public void Refresh()
    {
        dragPanel.Refresh();
    }

    #endregion

    #region Popup
    public void OnChangeNickName()
    {
        NickPopup.Open(() => { });
    }

    public void OnTermsBtnPressed()
    {
        CanvasViewPopup.LoadLaw();
    }

    public void OnCardpackLineupPressed()
    {
		CanvasViewPopup.LoadCardpackLineup ();
    }
    #endregion
    /// <summary>
    /// objShopMain 안에, 개체로 만들어지지 않고 assetbundle로 로드되어 표시되는 시트들은
    /// 여기에 로드되어 들어오게 합시다
    /// </summary>
    private IEnumerator LoadShopObject(GameObject objParent, string childName)
    {
        // Destroys any child loaded earlier so repeated enables don't stack copies. If the bundle
        // request cannot be created, no child is added.
        if (mObjFirstChild != null)
            GameObject.DestroyImmediate(mObjFirstChild);

        AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("shopitem", childName, typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        // The reference is kept so that OnDisable and the next load can destroy this child.
        mObjFirstChild = Util.AddChildLocal(objParent, request.GetAsset<GameObject>());
    }
}
