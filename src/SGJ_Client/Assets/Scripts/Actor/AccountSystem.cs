using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TapjoyUnity;
using SimpleJSON;


[Prefab("common/AccountSystem")]
public class AccountSystem : AppSingleton<AccountSystem>
{
    const string authFileName = "/auth.txt";

    public const ushort LOGIN_APPLE = 1;
    public const ushort LOGIN_GOOGLE = 2;
    public const ushort LOGIN_NEWFACEBOOK = 3;
    public const ushort LOGIN_LIVECONNECT = 6;
    public const ushort LOGIN_GUEST = 98;
    public const ushort LOGIN_PC = 99;

    public const string RecommendCard_Key = "RecommendCardYN";
    public const string ShowGameTip_Key = "ShowGameTipYN";
    public const string Notification_Key = "NotificationYN";
    public const string GenUpgrade_Key = "GenUpgradeNotiYN";
    public const int INITIAL_KAKAO_PIC = 10;
    public const int DailyEvent_Index_FreeCardPack = 18;

    public static User User { get { return AppSingleton<AccountSystem>.Instance.user; } }
    public static List<string> downloadPatches = new List<string>() { "bgm", "cardframe", "event", 
        "forbidden", "general", "general_ingame", "goods", "map", "opening", "result", "shopitem", "sound", "spell", "texteff", "textui", "voice" };
    public static bool needToShowLoading = false;
    public static bool initbundle = false;

    public static string GET_PARAM_PID = string.Empty;
    public static string GET_PARAM_CP = string.Empty;
    public static string GET_PARAM_TOKEN = string.Empty;

    bool mAutoReconnect = false;
    public bool AutoReconnect { get { return mAutoReconnect; } }

    List<CrossPromotionState> promos = new List<CrossPromotionState>();
    public List<CrossPromotionState> Promos { get { return promos; } }

    bool isGuest = false;
    public bool IsGuest
    {
        get { return isGuest; }
        set { isGuest = value; PlayerPrefs.SetString(guestKey, "true"); }
    }
    string guestKey = "isGuest";

    bool bCouponUse = true;
    public bool CouponUse { get { return bCouponUse; } }

    bool mApplicationPause;
    public bool IsApplicationPause { get { return mApplicationPause; } }

    public bool clearCache = false;

    public void RequestPlacement(string placement)
    {
        TJPlacement _placement = TJPlacement.CreatePlacement(placement);
        _placement.RequestContent();
    }

    bool isHotTimeEvent;
    public bool IsHotTimeEvent { get { return isHotTimeEvent; } }

    int _weeklyBonusRate = 100;
    public int WeeklyBonusRate { get { return _weeklyBonusRate; } }

    bool _isInviteFriendEvent;
    public bool IsInviteFriendEvent { get { return _isInviteFriendEvent; } }

    bool _isWeeklyAllEvent;
    public bool IsWeeklyAllEvent { get { return _isWeeklyAllEvent; } }

    int _weeklyCostPeach = 2;
    public int WeeklyCostPeach { get { return _weeklyCostPeach; } }
    int _weeklyCostGold = 30;
    public int WeeklyCostGold { get { return _weeklyCostGold; } }
    ushort _weeklyIncRatio = 100;
    public int WeeklyIncRatio { get { return _weeklyIncRatio; } }
    Dictionary<ushort, KeyValuePair<ushort, int>> _weeklyCosts;
    Dictionary<ushort, KeyValuePair<ushort, int>> _weeklyReCosts;

    public long CharacterIdx { get { return this.user.CharacterIdx; } }
    public bool Authenticated { get { return user.Authenticated; } }

    public User user = new User();

    public SortedDictionary<string, int> mNewUserFunnels = new SortedDictionary<string, int>();
    public Dictionary<string, int> mUserFunnels = new Dictionary<string, int>();

    enFriendRequest mFriendRequest = enFriendRequest.None;
    public enFriendRequest FriendRequest { get { return mFriendRequest; } set { mFriendRequest = value; } }

    public List<MailData> mails = new List<MailData>();
    public int MailCount { get { return mails.Count; } }

    public bool ticketReqSent = false;

    public int lastSelectGachaponId = 0;

    public Font defaultDynamicFont;
    public UIFont currentUIFont;

    #region New info
    public int IsRecommendCard
    {
        get { if (isRecommendCard == -1) { isRecommendCard = PlayerPrefs.GetInt(RecommendCard_Key, 1); } return isRecommendCard; }
        set { isRecommendCard = value; PlayerPrefs.SetInt(RecommendCard_Key, isRecommendCard); }
    }
    int isRecommendCard = -1;

    public int ShowGameTip
    {
        get { if (isShowGameTip == -1) { isShowGameTip = PlayerPrefs.GetInt(ShowGameTip_Key, 1); } return isShowGameTip; }
        set { isShowGameTip = value; PlayerPrefs.SetInt(ShowGameTip_Key, isShowGameTip); }
    }
    int isShowGameTip = -1;

    public int IsKakaoNotify
    {
        get { if (isKakaoNotify == -1) { isKakaoNotify = PlayerPrefs.GetInt(Notification_Key, 1); } return isKakaoNotify; }
        set
        {
            isKakaoNotify = value;
            PlayerPrefs.SetInt(Notification_Key, isKakaoNotify);

            CG_UpdateKakoaNotifyReq packet = new CG_UpdateKakoaNotifyReq();
            packet.allow = isKakaoNotify == 1 ? true : false;
            packet.SendPacket();
        }
    }
    int isKakaoNotify = -1;

    public int IsGenUpgradeNotify
    {
        get { if (isGenUpgradeNotify == -1) { isGenUpgradeNotify = PlayerPrefs.GetInt(GenUpgrade_Key, 1); } return isGenUpgradeNotify; }
        set { isGenUpgradeNotify = value; PlayerPrefs.SetInt(GenUpgrade_Key, isGenUpgradeNotify); }
    }
    int isGenUpgradeNotify = -1;
    #endregion


    bool mConnectRestricted;
    public bool ConnectRestricted { get { return mConnectRestricted; } }
    string mRestrictionMsg;
    public string RestrictionMsg { get { return mRestrictionMsg; } }

    string mNoConnectMsg;
    public string NoConnectMsg { get { return mNoConnectMsg; } set { mNoConnectMsg = value; } }

    public bool LanguageChanged { set { initGameRule = false; forceClearCache = true; } }
    private bool initGameRule = false;
    private bool forceClearCache = false;

    /// <summary>
    /// 새로 생성된 계정 정보
    /// </summary>
    bool isCreateChar = false;
    public bool IsCreateChar { get { return isCreateChar; } set { isCreateChar = value; } }

    // 신규 유저 여부
    bool isNewUser = false;
    public bool IsNewUser { get { return isNewUser; } }


    LastPlayResult mLastPlayResult = null;

    TimeSpan lastTicketTime;

    int ticketCount = 0;
    bool isTicketFull = false;
    public bool GetTicketFull() { return isTicketFull; }

    ShopItemInfo lastPurchasedItem = null;

    int mCurrentScene = 0;
    public int CurrentScene { get { return mCurrentScene; } }

    bool isShowPromo = false;
    public bool IsShowPromo { get { return isShowPromo; } set { isShowPromo = value; } }

    private bool isPromoInit = false;

    bool _tokenSent = false;
    string eventTimeKey = "eventTime";

    #region New User Funnel
    public bool TrackNewUserFunnel(string eventName, bool bInstantWrite = true)
    {
        if (!mNewUserFunnels.ContainsKey(eventName))
        {
            mNewUserFunnels.Add(eventName, bInstantWrite ? 1 : 0);
            if (bInstantWrite)
            {
                Tapjoy.TrackEvent("NewUserFunnel2", eventName, 1);
                SaveNewUserFunnel();
            }
            
            return true;
        }

        return false;
    }
    public void AbandonNewUserFunnel()
    {
        string joined = string.Empty;

        List<string> keys = new List<string>(mNewUserFunnels.Keys);
        foreach (string key in keys)
        {
            if (mNewUserFunnels[key] == 0)
            {
                mNewUserFunnels[key] = 1;
            }
        }

        SaveNewUserFunnel();
    }

    public void TrackUserFunnel(string eventName)
    {
        if (!mUserFunnels.ContainsKey(eventName))
        {
            mUserFunnels.Add(eventName, 1);

            if (IsNewUser) Tapjoy.TrackEvent("NewUserFunnel", eventName, 1);
            else Tapjoy.TrackEvent("ExistUserFunnel", eventName, 1);
        }
    }
    #endregion

    #region Server Time

    DateTime currentSrvTime;
    public DateTime CurrentServerTime { get { return currentSrvTime; } }
    #endregion

    #region Invite info
    long lastRoomIdx = 0;
    bool intrudingGame = false;
    public bool IsIntrudeGame { get { return intrudingGame; } }
    bool observingGame = false;
    public bool IsObserveGame { get { return observingGame; } }

    bool invitedRoom = false;
    public bool InvitedRoom { get { return invitedRoom; } }
    bool invitedRoomConfirm = false;
    public bool InvitedRoomConfirm { get { return invitedRoomConfirm; } set { invitedRoomConfirm = value; } }

    long lastHostCharIdx = 0;
    public bool IsMatchRoomHost { get { return user.CharacterIdx == lastHostCharIdx ? true : false; } }
    public long RoomHostIdx { get { return lastHostCharIdx; } }
    #endregion


    public int GetPurchaseEventState()
    {
        if (user.GetEventValue(11) == 0)
        {
            double diff = (DateTime.UtcNow - user.AccountRegTime).TotalHours;
            if (diff < 24)
                return 2;

            return 1;
        }

        return 0;
    }

    #region Server Connect
    IEnumerator SendHeartbeat_Coroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (false == AppSingleton<NetworkSystem>.IsAwake || false == AppSingleton<NetworkSystem>.Instance.IsOpen())
            {
                if (AppSingleton<AuthSystem>.IsAwake && AppSingleton<AuthSystem>.Instance.IsOpen())
                    AppSingleton<AuthSystem>.Instance.SendHeartbeat();
                continue;
            }

            AppSingleton<NetworkSystem>.Instance.SendHeartbeat();
        }
    }
    #endregion

    public void Reset()
    {
        mails.Clear();
        profilePics.Clear();

        user = new User();

        lastRoomIdx = 0;
        intrudingGame = false;
        observingGame = false;
        invitedRoom = false;
        invitedRoomConfirm = false;
        lastHostCharIdx = 0;
    }

    const float fInterval = 1f;
    float fAccumulate = 0f;

    bool isDownloading = false;

    //timeChecker
    float accumtime = 0.0f;


    public override void Init(OnInitCompleted cb = null)
    {
        base.Init(cb);

        RollDiceLocalPush.Init();

        StartCoroutine(RunInitBundle());
    }

    void _Init()
    {
        ticketCount = 0;
        isGuest = PlayerPrefs.HasKey(guestKey) ? true : false;
        Screen.sleepTimeout = -1;
        Application.targetFrameRate = 30;

        mNoConnectMsg = string.Empty;

        loadOpening = false;

        purchases.Clear();
        string tmp = PlayerPrefs.GetString("Purchases");
        JSONNode array = JSON.Parse(tmp);
        if (array != null)
        {
            for (int i = 0; i < array.Count; i++)
            {
                PurchaseDataEntry tmpPacket = new PurchaseDataEntry();
                tmpPacket.payload = array[i]["payload"].Value;
                tmpPacket.signature = array[i]["signature"].Value;
                tmpPacket.purchaseData = array[i]["purchaseData"].Value;
                tmpPacket.productId = array[i]["productId"].Value;

                purchases.Add(tmpPacket);
            }
        }

        GET_PARAM_PID = AndroidDeepLink.GetValueInString("pid");
        if (String.IsNullOrEmpty(GET_PARAM_PID))
            GET_PARAM_PID = AndroidDeepLink.GetValueInString("player_id");
        GET_PARAM_CP = AndroidDeepLink.GetValueInString("cp");
        GET_PARAM_TOKEN = AndroidDeepLink.GetValueInString("token");
        
        Debug.Log("GET_PARAM_URL=" + GET_PARAM_PID);
        Debug.Log("GET_PARAM_CP=" + GET_PARAM_CP);
        Debug.Log("GET_PARAM_TOKEN=" + GET_PARAM_TOKEN);
    }

    IEnumerator LoadLocalization()
    {
        string strLocalFile = string.Format("{0}Localization_realtime.csv", MainConfig.LOCALIZATION_URL);
        using (WWW wwwLocal = new WWW(strLocalFile))
        {
            yield return wwwLocal;
            if (wwwLocal.error == null)
            {
                Localization.LoadNoticeCSV(wwwLocal.bytes);
            }
        }

        strLocalFile = string.Format("{0}Localization_updatecard.csv", MainConfig.LOCALIZATION_URL);
        using (WWW wwwLocal = new WWW(strLocalFile))
        {
            yield return wwwLocal;
            if (wwwLocal.error == null)
            {
                Localization.ReLoadCardCSV(wwwLocal.bytes);
            }
        }
    }

    void Awake()
    {
        User.NewInstall = PlayerPrefs.GetInt("newInstall", 1);

        _Init();
        StartCoroutine(SendHeartbeat_Coroutine());
    }

    void Start()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += this.OnSceneWasLoaded;

        Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;
        Tapjoy.OnGetCurrencyBalanceResponse += HandleOnGetCurrencyBalanceResponse;
        Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;

        TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
        TJPlacement.OnContentReady += HandleOnPlacementContentReady;
        TJPlacement.OnContentShow += HandleOnPlacementContentShow;
        TJPlacement.OnContentDismiss += HandleOnPlacementContentDismiss;
        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;

        InitAppsFlyer();
        InitNewUserFunnel();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= this.OnSceneWasLoaded;

        Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
        Tapjoy.OnGetCurrencyBalanceResponse -= HandleOnGetCurrencyBalanceResponse;
        Tapjoy.OnEarnedCurrency -= HandleOnEarnedCurrency;

        TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
        TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
        TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
        TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
        TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;
        TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
    }

    void InitAppsFlyer()
    {
        AppsFlyer.setIsDebug(false);
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.setGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");

        AppsFlyer.loadConversionData("AccountSystem(s)");
    }

    //Mark the function as a callback. Used to get the conversion data in JSON format
    //The list of keys can be found at the Android documentation:
    //http://developer.appsflyer.com/android#getting-conversion-data
    public void didReceiveConversionData(string conversionData)
    {
        print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
    }

    //Mark the function as a callback. Used to get the conversion data error
    public void didReceiveConversionDataWithError(string error)
    {
        print("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
    }

    public void onAppOpenAttribution(string validateResult)
    {
        SimpleJSON.JSONNode rootNode = JSON.Parse(validateResult);
        if (rootNode != null)
        {
            string rcvUrl = rootNode["link"].Value;
            if (!string.IsNullOrEmpty(rcvUrl))
                OpenURL(rcvUrl);
        }
    }

    public void onAppOpenAttributionFailure(string error)
    {
        print("AppsFlyerTrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);
    }

    public void onAppOpenUrl(string url)
    {
        OpenURL(url);
    }

    private void OpenURL(string url)
    {
        Uri uri = new Uri(url);
        string query = uri.Query.Substring(1);

        if (!string.IsNullOrEmpty(query))
        {
            string[] queries = query.Split(new char[] { '&' });

            foreach (string tmpQuery in queries)
            {
                string[] paramCollection = tmpQuery.Split(new char[] { '=' });
                if (paramCollection.Length == 2)
                {
                    if (paramCollection[0].Equals("player_id"))
                    {
                        AccountSystem.GET_PARAM_PID = paramCollection[1];
                    }
                    else if (paramCollection[0].Equals("pid"))
                    {
                        AccountSystem.GET_PARAM_PID = paramCollection[1];
                    }
                    else if (paramCollection[0].Equals("cp"))
                    {
                        AccountSystem.GET_PARAM_CP = paramCollection[1];
                    }
                    else if (paramCollection[0].Equals("token"))
                    {
                        AccountSystem.GET_PARAM_TOKEN = paramCollection[1];
                    }
                }
            }
        }
        Debug.Log("GET_PARAM_PID=" + GET_PARAM_PID);
        Debug.Log("GET_PARAM_CP=" + GET_PARAM_CP);
        Debug.Log("GET_PARAM_TOKEN=" + GET_PARAM_TOKEN);
    }

    public void CheckURLScheme()
    {
        if (!string.IsNullOrEmpty(AccountSystem.GET_PARAM_PID) || !string.IsNullOrEmpty(AccountSystem.GET_PARAM_CP) || !string.IsNullOrEmpty(AccountSystem.GET_PARAM_TOKEN))
        {
            CG_SetUrlSchemeParamReq packet = new CG_SetUrlSchemeParamReq();
            if (string.IsNullOrEmpty(AccountSystem.GET_PARAM_PID))
            {
                packet.pid = string.Empty;
            }
            else
            {
                packet.pid = WWW.UnEscapeURL(AccountSystem.GET_PARAM_PID);
            }
            if (AccountSystem.GET_PARAM_TOKEN.Equals("invite"))
            {
                packet.coupon = SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                packet.coupon = AccountSystem.GET_PARAM_CP;
            }
            packet.token = AccountSystem.GET_PARAM_TOKEN;
            packet.SendPacket();

            AccountSystem.GET_PARAM_PID = string.Empty;
            AccountSystem.GET_PARAM_CP = string.Empty;
            AccountSystem.GET_PARAM_TOKEN = string.Empty;
        }
    }

    void InitNewUserFunnel()
    {
        string strNewUserFunnels = PlayerPrefs.GetString("newuserfunnels");
        if (!string.IsNullOrEmpty(strNewUserFunnels))
        {
            string[] arrayNewUserFunnels = strNewUserFunnels.Split(new char[] { ',' });
            for (int i = 0; i < arrayNewUserFunnels.Length; i++)
            {
                string strKey = arrayNewUserFunnels[i];
                if (string.IsNullOrEmpty(strKey)) continue;

                if (!mNewUserFunnels.ContainsKey(strKey))
                {
                    mNewUserFunnels.Add(arrayNewUserFunnels[i], 1);
                }
            }
        }

        if (!mNewUserFunnels.ContainsKey("01_play")) TrackNewUserFunnel("01_play", false);
    }

    void SaveNewUserFunnel()
    {
        string joined = string.Empty;

        List<string> keys = new List<string>(mNewUserFunnels.Keys);
        foreach (string key in keys)
        {
            if (mNewUserFunnels[key] == 0)
            {
                mNewUserFunnels[key] = 1;
                Tapjoy.TrackEvent("NewUserFunnel2", key, 1);
            }

            joined += string.Format("{0},", key);
        }

        PlayerPrefs.SetString("newuserfunnels", joined);
    }

    void OnApplicationPause(bool pause)
    {
        mApplicationPause = pause;

        if (pause == true)
        {
        }
        else
        {
            GET_PARAM_PID = AndroidDeepLink.GetValueInString("pid");
            if (String.IsNullOrEmpty(GET_PARAM_PID))
                GET_PARAM_PID = AndroidDeepLink.GetValueInString("player_id");
            GET_PARAM_CP = AndroidDeepLink.GetValueInString("cp");
            GET_PARAM_TOKEN = AndroidDeepLink.GetValueInString("token");

            Debug.Log("GET_PARAM_URL=" + GET_PARAM_PID);
            Debug.Log("GET_PARAM_CP=" + GET_PARAM_CP);
            Debug.Log("GET_PARAM_TOKEN=" + GET_PARAM_TOKEN);
			
			if(mCurrentScene == 2)
				Invoke("CheckURLScheme", 1.5f);
        }
    }

    void OnApplicationQuit()
    {
        SaveNewUserFunnel();
        PlayerPrefs.SetInt("newInstall", 0);
    }

    void Update()
    {
        accumtime += Time.deltaTime;

        if (mCurrentScene == 3)
            return;

        if (isDownloading)
            if (LoginStage.Instance != null) LoginStage.Instance.UpdateProgress(AssetBundles.AssetBundleManager.DownloadProgress);

        if (fAccumulate >= fInterval)
        {
            UpdateTicket();

            fAccumulate = 0f;
        }
        else
        {
            fAccumulate += Time.deltaTime;
        }
    }

    void UpdateTicket()
    {
        if (user.IsInit && GetTicketRemainTime() < 0 && ticketCount < 5 && !ticketReqSent)
        {
            AddTicket();
        }
    }

    
    void UpdateFriendProfile()
    {
        
    }

    public void CheckVersion()
    {
        StartCoroutine(RunDownloadBundle());

        GetSignature();
    }


    public string GetStoreURL()
    {
        string store_url = string.Empty;
        store_url = "https://game.example/sns/googleplay.php";

        return store_url;

    }

    public IEnumerator ConnectAuthServer()
    {
        bool bValidAuthServer = true;
        using (WWW wwwAuth = new WWW(MainConfig.AUTH_URL))
        {
            yield return wwwAuth;

            if (wwwAuth.error != null)
            {
                Debug.LogError(string.Format("{0}, {1}", MainConfig.AUTH_URL, wwwAuth.error));
                throw new Exception("WWW download : " + wwwAuth.error);
            }
            else
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(wwwAuth.text.Trim());

                XmlElement root = xmlDoc.DocumentElement;

                string notice = root.GetAttribute("notice");
                string version = root.GetAttribute("version");
                int notiVersion = 0;
                int.TryParse(Util.TrimMiddleByChar(version, '.'), out notiVersion);
                int appVersion = 0;
                int.TryParse(Util.TrimMiddleByChar(Application.version, '.'), out appVersion);

                if (!string.IsNullOrEmpty(version) && notiVersion > appVersion)
                {
                    wwwAuth.Dispose();

                    string url = GetStoreURL();
                    LoginStage.Instance.ShowMsgPopup2(Localization.Get("oui_title_incorrect_version"), () => { Application.OpenURL(url); }, "oui_noti_popup_default_ok");
                    bValidAuthServer = false;
                }
                else
                {
                    List<string> whiteList = new List<string>();
                    foreach (XmlNode node in root["white_list"].ChildNodes)
                    {
                        XmlElement elem = node as XmlElement;
                        string accountName = elem.GetAttribute("name");
                        whiteList.Add(accountName);
                    }

                    List<AuthConnInfo> connInfos = new List<AuthConnInfo>();
                    foreach (XmlNode node in root["auth_servers"].ChildNodes)
                    {
                        XmlElement elem = node as XmlElement;

                        string ip = elem.GetAttribute("ip");
                        int port = int.Parse(elem.GetAttribute("port"));
                        string state = elem.GetAttribute("state");
                        string whitelist = elem.GetAttribute("whitelist");

                        AuthConnInfo info = new AuthConnInfo();
                        info.ip = ip;
                        info.port = port;

                        if (state == "on")
                        {
                            if (whitelist == "on" && whiteList.Contains(AppSingleton<ClientAuthSystem>.Instance.AccountName))
                            {
                                connInfos.Add(info);
                            }
                            else if (whitelist != "on")
                            {
                                connInfos.Add(info);
                            }
                        }
                    }

                    if (connInfos.Count > 0)
                    {
                        int nRand = Util.RandInt(connInfos.Count);
                        AuthConnInfo selectInfo = connInfos[nRand];
                        if (!MainConfig.USE_LOCAL_SERVER)
                        {
                            MainConfig.AUTH_ADDR = selectInfo.ip;
                            MainConfig.AUTH_PORT = selectInfo.port;
                        }
                    }
                    else
                    {
                        wwwAuth.Dispose();
                        LoginStage.Instance.ShowMsgPopup2(Util.GetFormattedLocalization(notice).Replace("\\n", "\n"), () => { Application.Quit(); }, "oui_noti_popup_default_ok");
                        bValidAuthServer = false;
                    }
                }
            }

            wwwAuth.Dispose();
        }

        if (bValidAuthServer)
        {
            AppSingleton<AuthSystem>.Instance.InitSocket();
        }
    }

    #region Profile
    public List<FriendPicUrl> profileUrls = new List<FriendPicUrl>();
    public Dictionary<string, Texture> profilePics = new Dictionary<string, Texture>();
    public Texture GetProfilePicWithUserId(string userId)
    {
        if (profilePics.ContainsKey(userId))
            return profilePics[userId];

        Texture defaultTexture = Resources.Load("heuer", typeof(Texture)) as Texture;
        return defaultTexture;
    }
    #endregion

    #region Opening
    public IEnumerator LoadOpening(long nCharacterIndex)
    {
        AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("opening", "opening", typeof(GameObject));
        if (request == null)
        {
            yield break;
        }

        yield return StartCoroutine(request);

        objOpening = Instantiate(request.GetAsset<GameObject>()) as GameObject;

        objOpening.transform.parent = GameObject.Find("HUD").transform;
        objOpening.transform.localPosition = new Vector3(5000f, 0f, 0f);
        objOpening.transform.localScale = Vector3.one;

        objOpening.GetComponent<OpeningSequence>().SetCharIdx(nCharacterIndex);
    }
    bool loadOpening = false;
    public GameObject objOpening;
    #endregion

    void ClearLoadedAssetBundle()
    {
        AudioController.UnLoad();
        VoiceAudioController.UnLoad();
    }

    IEnumerator RunInitBundle()
    {
        if (MainConfig.CLEAN_CACHE)
        {
            Caching.CleanCache();
        }

        while (!Caching.ready)
            yield return null;

        AssetBundles.AssetBundleManager.ActiveVariants = MainConfig.VARIANT_LOCALIZE;
        AssetBundles.AssetBundleManager.SetSourceAssetBundleURL(MainConfig.PATCH_URL);
        AssetBundles.AssetBundleLoadManifestOperation request = AssetBundles.AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);

        if (_initCallback != null)
        {
            _initCallback();
        }

        initbundle = true;
    }

    IEnumerator RunDownloadBundle()
    {
        while (!initbundle)
        {
            yield return null;
        }

        Debug.Log("Start Download");
        if (LoginStage.Instance != null) LoginStage.Instance.UpdateProgressLabel(0, downloadPatches.Count);
        for (int i = 0; i < downloadPatches.Count; ++i)
        {
            if (LoginStage.Instance != null) LoginStage.Instance.UpdateProgressLabel(i + 1, downloadPatches.Count);
            isDownloading = true;
            AssetBundles.AssetBundleLoadAssetOperation requestBundle = AssetBundles.AssetBundleManager.LoadAssetAsync(downloadPatches[i], "download", typeof(TextAsset));
            if (requestBundle == null)
            {
                yield break;
            }
            yield return StartCoroutine(requestBundle);
            AssetBundles.AssetBundleManager.UnloadAssetBundle(downloadPatches[i]);
            isDownloading = false;
        }
        Debug.Log("End Download");

        user.InitFriends();

        TextAsset localization = null;
        TextAsset localization_card = null;
        TextAsset localization_tip = null;
        localization = Resources.Load("xml/Localization_general", typeof(TextAsset)) as TextAsset;
        localization_card = Resources.Load("xml/Localization_card", typeof(TextAsset)) as TextAsset;
        localization_tip = Resources.Load("xml/Localization_tip", typeof(TextAsset)) as TextAsset;
        Localization.LoadCSV(localization, false);
        Localization.LoadCardCSV(localization_card);
        Localization.LoadTipCSV(localization_tip);


        yield return StartCoroutine(LoadLocalization());
        yield return StartCoroutine(InitGameRule());

        AppSingleton<ClientAuthSystem>.Instance.AuthStep = enAuthStep.DataPatched;

        if (LoginStage.Instance != null) LoginStage.Instance.OnCompleteDownload();
    }

    public IEnumerator LoadGameAsset()
    {
        yield return null;
        AssetBundles.AssetBundleManager.UnloadAssetBundle("textui");

        UnityEngine.Object[] Objs1 = Resources.FindObjectsOfTypeAll(typeof(UIAtlas));
        foreach (UnityEngine.Object obj1 in Objs1)
        {
            UIAtlas objAtlas = obj1 as UIAtlas;
            if ((objAtlas.name == "metagameUI") || (objAtlas.name == "metagame_deck") || (objAtlas.name == "training") || (objAtlas.name == "lordselect_atlas") || (objAtlas.name == "weekly") || (objAtlas.name == "lordthumbnail"))
            {
                Resources.UnloadAsset(objAtlas.spriteMaterial.mainTexture);
            }
        }
    }

    public void UnLoadGameAsset()
    {
        AssetBundles.AssetBundleManager.UnloadAssetBundle("textui");
        AssetBundles.AssetBundleManager.UnloadAssetBundle("texteff");
        AssetBundles.AssetBundleManager.UnloadAssetBundle("general_ingame");
        AssetBundles.AssetBundleManager.UnloadAssetBundle("map");
        AssetBundles.AssetBundleManager.UnloadAssetBundle("general");

        UnityEngine.Object[] Objs2 = Resources.FindObjectsOfTypeAll(typeof(UIAtlas));
        foreach (UnityEngine.Object obj2 in Objs2)
        {
            UIAtlas objAtlas = obj2 as UIAtlas;
            if ((objAtlas.name == "ingameUI_atlas") || (objAtlas.name == "ResultUI"))
            {
                Resources.UnloadAsset(objAtlas.spriteMaterial.mainTexture);
            }
        }
    }

    public void UnLoadShopAsset()
    {
        AssetBundles.AssetBundleManager.UnloadAssetBundle("shopitem");
        AssetBundles.AssetBundleManager.UnloadAssetBundle("goods");
    }

    #region Last Play Result
    public void ShowResultLastPlay()
    {
        if (mLastPlayResult == null)
            return;

        LastPlayPopup.Load(mLastPlayResult.win, mLastPlayResult.score, mLastPlayResult.gamemoney, mLastPlayResult.royalseal);
        mLastPlayResult = null;
    }
    #endregion

    #region Init_GameRule
    IEnumerator InitGameRule()
    {
        if (!initGameRule)
        {
            ChatTable.Init();
            CardTable.Init();
            LordCardTable.Init();
            SocketTable.Init();
            SpellTable.Init();
            BuffTable.Init();
            ZoneInfoTable.Init();
            ZonePosTable.Init();
            UxTable.Init();
            TrainingTable.Init();
            TutorialActionTable.Init();
            StoryModeTable.Init();
            WeeklyDungeonTable.Init();
            SpecialCardExchangeTable.Init();
            CharLevUpTable.Init();
            AttendRewardTable.Init();
            ForbiddenTable.Init();


            AssetBundles.AssetBundleLoadAssetOperation request;
            request = AssetBundles.AssetBundleManager.LoadAssetAsync("forbidden", "forbidden_words", typeof(TextAsset));
            if (request == null)
            {
                yield break;
            }
            yield return StartCoroutine(request);

            ForbiddenTable.ReadWords(request.GetAsset<TextAsset>());

            request = AssetBundles.AssetBundleManager.LoadAssetAsync("forbidden", "forbidden_name", typeof(TextAsset));
            if (request == null)
            {
                yield break;
            }
            yield return StartCoroutine(request);

            ForbiddenTable.ReadNames(request.GetAsset<TextAsset>());




            string strLocalFile = string.Format("{0}shop_item_client.csv", MainConfig.LOCALIZATION_URL);
            using (WWW wwwLocal = new WWW(strLocalFile))
            {
                yield return wwwLocal;
                if (wwwLocal.error == null)
                {
                    ShopItemTable.Init(wwwLocal.bytes);
                }
                else// 로드 실패
                {
                    ShopItemTable.Init();
                }
            }

            initGameRule = true;
        }
    }
    #endregion


    public void SetMailList(List<MailData> list)
    {
        if (mails.Count != 0 && mails.Count < list.Count) // 첫 수신은 빼고 추가된 메일이 온 경우
        {
            if (UxManager.Instance != null)
                UxManager.Instance.HighLight(302);
            else
                user.reservedUxHighlights.Add(302);
        }

        mails.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].ExpiredDate > DateTime.UtcNow) mails.Add(list[i]);
        }
    }

    public void RemoveMailList(long uid)
    {
        for (int i = 0; i < mails.Count; ++i)
        {
            if (mails[i].nUid == uid)
            {
                mails.RemoveAt(i);
                break;
            }
        }
    }

    public void SetTicketInfo(int count, DateTime lastTime, DateTime currentTime)
    {
        ticketCount = count;
        lastTicketTime = lastTime.AddMinutes(30) - currentTime;

        if (count < 5) isTicketFull = false;

        ticketReqSent = false;
        accumtime = 0f;
    }

    public int GetTicketCount()
    {
        return ticketCount;
    }

    public TimeSpan GetTicketTime()
    {
        return lastTicketTime;
    }

    public float GetTicketRemainTime()
    {
        float ret = 0f;
        ret = (float)lastTicketTime.TotalSeconds - accumtime;

        return ret;
    }

    public KeyValuePair<ushort, int> GetWeeklyCost(ushort week)
    {
        if (_weeklyCosts.ContainsKey(week))
            return _weeklyCosts[week];

        return new KeyValuePair<ushort, int>(600, _weeklyCostPeach);
    }

    public KeyValuePair<ushort, int> GetWeeklyReCost(ushort week)
    {
        if (_weeklyReCosts.ContainsKey(week))
            return _weeklyReCosts[week];

        return new KeyValuePair<ushort, int>(300, _weeklyCostGold);
    }

    public void AddTicket()
    {
        CG_RefillTicketReq packet = new CG_RefillTicketReq();
        packet.SendPacket();

        if (ticketCount >= 5) isTicketFull = true;

        ticketReqSent = true;
    }

    public void SetPurchasedItem(ShopItemInfo info)
    {
        lastPurchasedItem = info;
    }

    public void ClearPurchasedItem()
    {
        lastPurchasedItem = null;
    }

    public ShopItemInfo GetLastPurchaseItem()
    {
        return lastPurchasedItem;
    }


    public void MoveToLobby()
    {
        if (mConnectRestricted)
        {
            return;
        }
        if (AppSingleton<ChatSystem>.Instance != null && AppSingleton<ChatSystem>.Instance.Channel != 0)
            AppSingleton<ChatSystem>.Instance.MoveChannel(AppSingleton<ChatSystem>.Instance.Channel); //채널 로비로 이동

        if (mCurrentScene != (int)EAppScene.LobbyScene)
        {
            LoadScenePopup.OpenLobby();
        }
        else
        {
            if (invitedRoom && invitedRoomConfirm)
            {
                invitedRoomConfirm = false;
                SendInvitedRoom();
            }
        }
    }
    public void MoveToLogin(enAuthStep updateAuthStep, bool bAutoReconnect)
    {
        if (AppSingleton<AuthSystem>.Instance.IsOpen())
            AppSingleton<AuthSystem>.Instance.OnDisconnected();
        if (AppSingleton<NetworkSystem>.Instance.IsOpen())
            AppSingleton<NetworkSystem>.Instance.OnDisconnected(enNetworkState.NoConnect);

        AppSingleton<ClientAuthSystem>.Instance.AuthStep = updateAuthStep;

        if (mConnectRestricted)
        {
            return;
        }

        mAutoReconnect = bAutoReconnect;

        if (LoginStage.Instance != null)
        {
            LoginStage.Instance.ReloadStage();
        }
        else
        {
            Transition.LoadLevel("title", 0.6f, Color.black);
        }
    }

    public void MoveToTitle()
    {
        if (AppSingleton<AuthSystem>.Instance.IsOpen())
            AppSingleton<AuthSystem>.Instance.OnDisconnected();
        if (AppSingleton<NetworkSystem>.Instance.IsOpen())
            AppSingleton<NetworkSystem>.Instance.OnDisconnected(enNetworkState.NoConnect);

        if (mConnectRestricted)
        {
            return;
        }

        Transition.LoadLevel("logo", 0.6f, Color.black);
        return;
    }

    public void MoveToGame()
    {
        if (mConnectRestricted)
        {
            return;
        }

        if (mCurrentScene == (int)EAppScene.GameScene)
        {
            SceneManager.LoadScene((int)EAppScene.GameScene);
        }
        else
        {
            LoadScenePopup.OpenGame();
        }
    }

    public void ReLogin()
    {
        if (AppSingleton<NetworkSystem>.IsAwake)
            AppSingleton<NetworkSystem>.Instance.OnLocalDisconnected();
    }

    void OnSceneWasLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode m)
    {
        int sceneNum = scene.buildIndex;
        mCurrentScene = sceneNum;
        UIDrawCall.ReleaseInactive();
        Resources.UnloadUnusedAssets();


        if (sceneNum == (int)EAppScene.LobbyScene)
        {
            LobbyStage.Instance.InitLobbyUserInfo();

            if (Promos.Count > 0)
            {
                CG_CrossPromotionStateReq packet = new CG_CrossPromotionStateReq();
                packet.SendPacket();
            }

            ShowResultLastPlay();
            SendReqRanking();

            if (invitedRoom && invitedRoomConfirm)
            {
                invitedRoomConfirm = false;
                SendInvitedRoom();
            }
            
            if (IAPManager.Instance != null)
            {
                if (IAPManager.Instance.isInit)
                {
                    IAPManager.Instance.QueryInventory();
                }
                else
                {
                    CG_IAPNewProductsReq _packet = new CG_IAPNewProductsReq();
                    _packet.SendPacket();
                }
            }

            CheckURLScheme();
            StartCoroutine(LoadLobbySceneAsset());
            
            AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterLobby");
        }
        else if (sceneNum == (int)EAppScene.GameScene)
        {
            StartCoroutine(LoadGameSceneAndReqSrv());
        }
        
        ChangeTextUIAtlas.textUIAtlas = null;
        ChangeMetaTextUIAtlas.textUIAtlas = null;
    }

    IEnumerator LoadLobbySceneAsset()
    {
        yield return StartCoroutine(AssetBundles.AssetBundleManager.DownloadAssetBundle("goods"));
        yield return StartCoroutine(AssetBundles.AssetBundleManager.DownloadAssetBundle("cardframe"));
    }

    IEnumerator LoadGameSceneAndReqSrv()
    {
        if (intrudingGame)
        {
            yield return StartCoroutine(LoadGameAsset());
            yield return StartCoroutine(AssetBundles.AssetBundleManager.DownloadAssetBundle("cardframe"));
            yield return StartCoroutine(AssetBundles.AssetBundleManager.DownloadAssetBundle("general"));
            yield return StartCoroutine(AssetBundles.AssetBundleManager.DownloadAssetBundle("general_ingame"));

            needToShowLoading = true;

            CG_IntrudeGameReq pkt = new CG_IntrudeGameReq();
            pkt.SendPacket();
            intrudingGame = false;
        }
        else if (observingGame)
        {
            needToShowLoading = true;

            CG_ObserveGameReq pkt = new CG_ObserveGameReq();
            pkt.SendPacket();
            observingGame = false;
        }
        else
        {
            CG_StartMapLoadRes pkt = new CG_StartMapLoadRes();
            pkt.SendPacket();
        }
    }

    public void SendInvitedRoom()
    {
        CG_InvitedRoomReq packet = new CG_InvitedRoomReq();
        packet.SendPacket();
        invitedRoom = false;
    }

    public void SendReqRanking()
    {
        CG_GetRankingReq pkt = new CG_GetRankingReq();
        pkt.nLeague = User.League;

        pkt.nBeginRank = 1;
        pkt.nEndRank = 2;
        pkt.SendPacket();
    }

    #region New PacketHandlers
    public void OnAuthPacket(SCPacket pkt)
    {
        ACProtocol proto = (ACProtocol)pkt.proto;

        switch (proto)
        {
            case ACProtocol.AC_HELLO_NOTI:
                OnHelloNoti(pkt);
                break;
            case ACProtocol.AC_CHECK_GUID_RES:
                OnCheckGuidRes(pkt);
                break;
            case ACProtocol.AC_HEARTBEAT_NOTI:
                OnHeartbeatNoti();
                break;
            case ACProtocol.AC_HEARTBEAT_RES:
                OnHeartbeatRes();
                break;
            case ACProtocol.AC_VALIDATE_AUTH_RES:
                OnValidateAuthRes(pkt);
                break;
            case ACProtocol.AC_DUPLICATE_LOGIN_NOTI:
                OnDuplicateLoginNoti();
                break;

        }
    }
    public void OnHelloNoti(SCPacket pkt)
    {
        CA_CheckGuidReq packet = new CA_CheckGuidReq();
        packet.szGuid = MainConfig.PACKET_GUID;
        packet.szBuildGuid = GetSignature();
        packet.SendAuthPacket();
    }
    public void OnCheckGuidRes(SCPacket pkt)
    {
        AC_CheckGuidRes packet = pkt as AC_CheckGuidRes;
        if (packet.bResult)
        {
            AppSingleton<ClientAuthSystem>.Instance.SendServerAuth();
        }
    }

    public void OnHeartbeatNoti() { }
    public void OnHeartbeatRes() { }

    public void OnDuplicateLoginNoti()
    {
        AppSingleton<AccountSystem>.Instance.NoConnectMsg = Localization.Get("oui_title_connect_duplicate");
    }

    public void OnValidateAuthRes(SCPacket pkt)
    {
        AC_ValidateAuthRes packet = pkt as AC_ValidateAuthRes;

        if (packet.bGuideGameServerIP && packet.nErrorCode == 0)
        {
            AppSingleton<NetworkSystem>.Instance.Address = packet.szIP;
            AppSingleton<NetworkSystem>.Instance.Port = packet.nPort;
            User.PassPort = packet.szPassport;

            AppSingleton<AuthSystem>.Instance.Close();

            AppSingleton<NetworkSystem>.Instance.InitSocket();
        }
        else if (packet.nErrorCode == (int)EN.GErrorCode.E_DISAPPEAR_USER_BY_SUDDEN_LOGOUT)
        {
            AppSingleton<AuthSystem>.Instance.ReConnect("No GameSrv");
        }
        else if (packet.nErrorCode == (int)EN.GErrorCode.E_USER_TRANSFERED)
        {
            AppSingleton<AuthSystem>.Instance.Close();
            if (LoginStage.Instance != null)
            {
                LoginStage.Instance.ShowMsgPopup(Localization.Get("oui_transfer_account_login_fail"), "oui_noti_popup_default_ok", 2f);
                LoginStage.Instance.SetBackground(AppSingleton<ClientAuthSystem>.Instance.AuthStep);
            }
        }
        else
        {
            // 서버에러
            Debug.Log("Server Error!!");
        }
    }
    #endregion

    #region PacketHandlers
    public void OnPacket(SCPacket pkt)
    {
        GCProtocol proto = (GCProtocol)pkt.proto;

        switch (proto)
        {
            case GCProtocol.GC_HEARTBEAT_RES:
                OnHeartbeatRes();
                break;
            case GCProtocol.GC_CHECK_AUTH_RES:
                OnCheckAuth(pkt);
                break;
            case GCProtocol.GC_DISCONNECTED_GAME_RESULT_NOTI:
                OnDisconnectedGameResultNoti(pkt);
                break;
            case GCProtocol.GC_NOTUSE_COUPON_NOTI:
                OnNotUseCoupon(pkt);
                break;
            case GCProtocol.GC_MOVE_LOGIN_USER_NOTI:
                OnMoveLoginUser(pkt);
                break;
            case GCProtocol.GC_GET_USER_INFO_RES:
                OnUserInfo(pkt);
                break;
            case GCProtocol.GC_UPDATE_INVENTORY_NOTI:
                OnUserInventory(pkt);
                break;
            case GCProtocol.GC_ADD_INVENTORY_ITEM_NOTI:
                OnAddInventoryItem(pkt);
                break;
            case GCProtocol.GC_REMOVE_INVENTORY_ITEM_NOTI:
                OnRemoveInventoryItem(pkt);
                break;
            case GCProtocol.GC_UPDATE_INVENOTY_ITEM_NOTI:
                OnUpdateInventoryItem(pkt);
                break;
            case GCProtocol.GC_CHANGE_COUNTRY_RES:
                OnChangeCountry(pkt);
                break;
            case GCProtocol.GC_ADD_NEWGENCARD_PACKAGE_NOTI:
                OnAddNewGenCardFromPackage(pkt);
                break;
            case GCProtocol.GC_UPDATE_CARDSLOT_RES:
                OnUpdateCardSlot(pkt);
                break;
            case GCProtocol.GC_UPDATE_DECK_STARTING_RES:
                OnUpdateDeckStarting(pkt);
                break;
            case GCProtocol.GC_SEND_TRAINING_CARDS_NOTI:
                OnTrainingCard(pkt);
                break;
            case GCProtocol.GC_GET_KAKAO_INVITE_LIST_RES:
                OnKakaoInviteList(pkt);
                break;
            case GCProtocol.GC_KAKAO_INVITE_RES:
                OnKakaoInvite(pkt);
                break;
            case GCProtocol.GC_GET_RANKING_RES:
                OnGetRanking(pkt);
                break;
            case GCProtocol.GC_USE_FRIEND_CARD_RES:
                OnUseFriendCardRes(pkt);
                break;
            case GCProtocol.GC_GET_GAME_FRIEND_RES:
                OnGetGameFriends(pkt);
                break;
            case GCProtocol.GC_GET_KAKAO_FRIEND_RES:
                OnGetKakaoFriends(pkt);
                break;
            case GCProtocol.GC_DELETE_GAME_FRIEND_RES:
                OnDeleteFriends(pkt);
                break;
            case GCProtocol.GC_ACCEPT_GAME_FRIEND_RES:
                OnAcceptFriends(pkt);
                break;
            case GCProtocol.GC_GET_GAME_FRIEND_ADDED_RES:
                OnGetGameFriendsAdded(pkt);
                break;
            case GCProtocol.GC_GET_GAME_FRIEND_REQUESTS_RES:
                OnGetGameFriendsRequested(pkt);
                break;
            case GCProtocol.GC_SEND_FRIEND_GIFT_ALL_RES:
                OnSendGiftToFriendAll(pkt);
                break;
            case GCProtocol.GC_GET_MAILS_RES:
                OnGetMails(pkt);
                break;
            case GCProtocol.GC_START_MAPLOAD_REQ:
                OnStartMapLoad(pkt);
                break;
            case GCProtocol.GC_INTRUDE_GAME_NOTI:
                OnIntrudeGame(pkt);
                break;
            case GCProtocol.GC_OBSERVE_ROOM_RES:
                OnObserveGame(pkt);
                break;
            case GCProtocol.GC_JOIN_GAME_RES:
                OnJoinGame(pkt);
                break;
            case GCProtocol.GC_LIST_USERS_NOTI:
                OnListRoomUsers(pkt);
                break;
            case GCProtocol.GC_USE_TEAMCOIN_RES:
                OnUseTeamCoin(pkt);
                break;
            case GCProtocol.GC_RESTRICTION_NOTI:
                OnRestrictionNoti(pkt);
                break;
            case GCProtocol.GC_SEND_EVENT_NOTICE:
                OnSendEventNotice(pkt);
                break;
            case GCProtocol.GC_SEND_MISSION_NOTICE:
                OnSendMissionNotice(pkt);
                break;
            case GCProtocol.GC_SEND_PLACEMENT:
                OnSendPlacement(pkt);
                break;
            case GCProtocol.GC_SERVER_NOTICE_MSG_NOTI:
                OnServerNotice(pkt);
                break;
            case GCProtocol.GC_LEAVE_GAMEROOM_NOTI:
                OnLeaveGameNoti(pkt);
                break;
            case GCProtocol.GC_LEAVEFORCE_GAMEROOM_NOTI:
               OnLeaveForceGameNoti(pkt);
                break;

            ///////////////////////////////////////////////
            case GCProtocol.GC_EVENT_STATE_NOTI:
                OnEventStateNoti(pkt);
                break;
            case GCProtocol.GC_UPDATE_EVENT_STATE_NOTI:
                OnUpdateEventStateNoti(pkt);
                break;
            case GCProtocol.GC_DAILY_STATE_NOTI:
                OnDailyStateNoti(pkt);
                break;
            case GCProtocol.GC_UPDATE_DAILY_STATE_NOTI:
                OnUpdateDailyStateNoti(pkt);
                break;
            case GCProtocol.GC_WEEKLY_STATE_NOTI:
                OnWeeklyStateNoti(pkt);
                break;
            case GCProtocol.GC_UPDATE_WEEKLY_STATE_NOTI:
                OnUpdateWeeklyStateNoti(pkt);
                break;
            case GCProtocol.GC_MONTHLY_STATE_NOTI:
                OnMonthlyStateNoti(pkt);
                break;
            case GCProtocol.GC_UPDATE_MONTHLY_STATE_NOTI:
                OnUpdateMonthlyStateNoti(pkt);
                break;
            //////////////////////////////////////////////
            case GCProtocol.GC_GET_MISSION_INFO_NOTI:
                OnGetMissionNoti(pkt);
                break;
            case GCProtocol.GC_GET_FIVEROCKS_REWARD_RES:
                OnGetFiveRocksReward(pkt);
                break;
            case GCProtocol.GC_FORCE_LOGOUT_NOTI:
                OnForceLogoutNoti(pkt);
                break;
            case GCProtocol.GC_RECONNECT_NOTI:
                OnReconnectNoti(pkt);
                break;
            case GCProtocol.GC_CROSS_PROMOTION_STATE_RES:
                OnCrossPromotionState(pkt);
                break;
            case GCProtocol.GC_SET_HOTTIME_NOTI:
                OnHotTimeNoti(pkt);
                break;
            case GCProtocol.GC_SET_WEEKLY_BONUS_NOTI:
                OnWeeklyBonusNoti(pkt);
                break;
            case GCProtocol.GC_SET_INVITE_FRIEND_NOTI:
                OnInviteFriendEvent(pkt);
                break;
            case GCProtocol.GC_SET_OPEN_SHOP_NOTI:
                OnOpenShopNoti(pkt);
                break;
            case GCProtocol.GC_SET_WEEKLY_ALL_NOTI:
                OnWeeklyAllEvent(pkt);
                break;
            case GCProtocol.GC_SET_WEEKLY_COST_NOTI:
                OnWeeklyCost(pkt);
                break;
            case GCProtocol.GC_SET_TRAINING_ATTEND_NOTI:
                OnSetTrainingAttend(pkt);
                break;
            case GCProtocol.GC_CHEAT_OBSERVER_NOTI:
                OnCheatObserver(pkt);
                break;
            case GCProtocol.GC_CHEAT_UNREG_NOTI:
                OnCheatUnReg(pkt);
                break;

            case GCProtocol.GC_CHEAT_ADDRP_NOTI:
                OnCheatAddRp(pkt);
                break;
            case GCProtocol.GC_BATTLE_FRIEND_CARD_NOTI:
                OnBattleFriendCardNoti(pkt);
                break;

            case GCProtocol.GC_SEND_MAPPLAY_NOTI:
                OnMapPlayNoti(pkt);
                break;

            default:
                break;
        }
    }

    void _QuitApplication()
    {
        Application.Quit();
    }

    void OnCheckAuth(SCPacket pkt)
    {
        GC_CheckAuthRes packet = pkt as GC_CheckAuthRes;

        if (packet.nGReturnCode == (int)EN.GErrorCode.RETURN_CHARINFO_NOT_FOUND)
        {
            if (!loadOpening)
            {
                if (LoginStage.Instance != null)
                    LoginStage.Instance.HideTransfer();

                StartCoroutine(LoadOpening(packet.nCharacterIdx));
            }

            loadOpening = true;
            isCreateChar = true;
            isNewUser = true;
            return;
        }

        if (packet.nGReturnCode == (int)EN.GErrorCode.E_DUPLICATE_ACCOUNT)
        {
            if (LoginStage.Instance != null)
            {
                LoginStage.Instance.ShowAccountDropNotiPopup();
                return;
            }
        }
        else if (packet.nGReturnCode != (int)EN.GErrorCode.RETURN_SUCCESS)
        {
            return;
        }

        AbandonNewUserFunnel();

        user.SetUserAuth(packet.nCharacterIdx, packet.account, packet.name);

        AppSingleton<ChatSystem>.Instance.Init();

        bool bFullRequest = true;
        if (mCurrentScene == (int)EAppScene.LobbyScene || mCurrentScene == (int)EAppScene.GameScene)
            bFullRequest = false;

        CG_GetUserInfoReq pk = new CG_GetUserInfoReq();
        pk.fullRequest = bFullRequest;
        pk.SendPacket();
    }

    void OnDisconnectedGameResultNoti(SCPacket pkt)
    {
        GC_DisconnectedGameResultNoti packet = pkt as GC_DisconnectedGameResultNoti;

        mLastPlayResult = new LastPlayResult();
        mLastPlayResult.win = packet.nResultType == 1 ? true : false;
        mLastPlayResult.score = packet.nScore;
        mLastPlayResult.gamemoney = packet.nGameMoney;
        mLastPlayResult.royalseal = packet.nRoyalSeal;
    }

    void OnNotUseCoupon(SCPacket pkt)
    {
        bCouponUse = false;
    }

    void OnMoveLoginUser(SCPacket pkt)
    {
        GC_MoveLoginUserNoti packet = pkt as GC_MoveLoginUserNoti;

        Debug.LogWarning(string.Format("GC_MoveLoginUserNoti : {0},{1}", packet.logintype, packet.scene));

        if (packet.scene == (int)EAppScene.LobbyScene)
        {
            PlayerPrefs.DeleteKey("TeamCoin");

            if (isCreateChar)
            {
                CG_JoinGameReq tmpPacket = new CG_JoinGameReq();

                tmpPacket.bPrivate = false;
                tmpPacket.bTeam = false;
                tmpPacket.maxuser = 1;
                tmpPacket.mapId = 901;

                tmpPacket.SendPacket();
            }
            else
            {
                if (packet.logintype == GameDefine.LOGINTYPE_INVITE)
                {
                    invitedRoom = true;
                }

                MoveToLobby();
            }
        }
    }

    void OnUserInfo(SCPacket pkt)
    {
        GC_GetUserInfoRes packet = pkt as GC_GetUserInfoRes;
        if (packet.type == (int)UserInfoType.UserCurrency
            || packet.type == INITIAL_KAKAO_PIC
            || packet.type == (int)UserInfoType.UserTicket
            || packet.type == (int)UserInfoType.Daily
            || packet.type == (int)UserInfoType.Weekly
            || packet.type == (int)UserInfoType.MapRanking)
        {
            user.SetUserCurrency(packet.money, packet.cash, packet.cashfree, packet.ticket_count, packet.friends_point, packet.royal_seal);
            SetTicketInfo(packet.ticket_count, packet.ticketting_time, packet.current_time);
        }
        else if (packet.type == (int)UserInfoType.FullInit
            || packet.type == (int)UserInfoType.Login
            || packet.type == (int)UserInfoType.CharacterAndFriends
            || packet.type == (int)UserInfoType.MyCharacter
            || packet.type == (int)UserInfoType.MyAchievement
            || packet.type == (int)UserInfoType.KakaoEvent)
        {
            user.SetUserInfo(packet.lev, packet.exp, packet.money, packet.cash, packet.cashfree, packet.win, packet.lose, packet.ticket_count, packet.league, packet.friends_point, packet.royal_seal, packet.invite_count, packet.rentFriendIdx, packet.regDate);
            SetTicketInfo(packet.ticket_count, packet.ticketting_time, packet.current_time);
            user.SetGiftSendCount(packet.sent_friends_point, packet.saving_friends_point, packet.last_pick_fp_date);
            if (packet.type == (int)UserInfoType.FullInit)
            {
                SendReqRanking();
            }
            if (packet.type == (int)UserInfoType.Login)
            {
                ClearPurchasedItem();
            }
        }
        else if (packet.type == (int)UserInfoType.SpenderSign || packet.type == (int)UserInfoType.NeedGift)
        {
            user.SetGiftSendCount(packet.sent_friends_point, packet.saving_friends_point, packet.last_pick_fp_date);
        }

        currentSrvTime = packet.current_time;

        user.SetRentFriend(packet.rentFriendIdx);
        user.ContinuousAttend = packet.continousAttend;
        user.Attend7 = packet.continousAttendEvent;
        user.LastLoginDate = DateTime.UtcNow;
        user.Country = packet.country;

        if (!isPromoInit)
        {
            CG_CrossPromotionStateReq _packet = new CG_CrossPromotionStateReq();
            _packet.SendPacket();
        }
    }

    List<InventoryItem> tempItems = new List<InventoryItem>();
    void OnUserInventory(SCPacket pkt)
    {
        GC_UpdateInventoryNoti packet = pkt as GC_UpdateInventoryNoti;

        if (packet.nCurPage == 0 && packet.nMaxPage == 0)
        {
            tempItems = new List<InventoryItem>(packet.invenItems);
            user.SetInventory(tempItems);
        }
        else if (packet.nCurPage == packet.nMaxPage)
        {
            tempItems.AddRange(packet.invenItems);
            user.SetInventory(tempItems);
        }
        else
        {
            if (packet.nCurPage == 0)
            {
                tempItems = new List<InventoryItem>(packet.invenItems);

            }
            else
            {
                tempItems.AddRange(packet.invenItems);
            }
        }
    }

    void OnAddInventoryItem(SCPacket pkt)
    {
        GC_AddInventoryItemNoti packet = pkt as GC_AddInventoryItemNoti;
        user.AddInventoryItem(packet.addInvenItem);
        user.RefreshCostAndCount();
    }

    void OnRemoveInventoryItem(SCPacket pkt)
    {
        GC_RemoveInventoryItemNoti packet = pkt as GC_RemoveInventoryItemNoti;

        user.RemoveInventoryItem(packet.nUid);
        user.RefreshCostAndCount();
    }

    void OnUpdateInventoryItem(SCPacket pkt)
    {
        GC_UpdateInventoryItemNoti packet = pkt as GC_UpdateInventoryItemNoti;

        user.UpdateInventoryItem(packet.updateInvenItem);
        user.RefreshDecks();

        user.RefreshCostAndCount();
    }

    void OnChangeCountry(SCPacket pkt)
    {
        GC_ChangeCountryRes packet = pkt as GC_ChangeCountryRes;
        AccountSystem.User.Country = packet.country;

        if (LobbyStage.Instance != null)
        {
            LobbyStage.Instance.mainController.UpdateMyInfo(enUpdateMyInfo.UpdateMyInfo_NickName);
        }
    }

    void OnAddNewGenCardFromPackage(SCPacket pkt)
    {
        GC_AddNewGenCardPackageNoti packet = pkt as GC_AddNewGenCardPackageNoti;
        user.invNewGenCards.Clear();
        user.invNewGenCards = packet.invenUids;
    }
    void OnUpdateCardSlot(SCPacket pkt)
    {
        GC_UpdateCardSlotRes packet = pkt as GC_UpdateCardSlotRes;
        user.invUpdatedGenCards.Clear();
        user.invUpdatedGenCards = packet.updatedUids;
    }
    void OnUpdateDeckStarting(SCPacket pkt)
    {
        GC_UpdateDeckStartingRes packet = pkt as GC_UpdateDeckStartingRes;
        user.SetDeckSlot(packet.updatedUid, packet.slotId);
    }

    void OnTrainingCard(SCPacket pkt)
    {
        GC_SendTrainingCardsNoti packet = pkt as GC_SendTrainingCardsNoti;
        user.SetTrainingCard(packet.trainings);
    }

    void OnKakaoInviteList(SCPacket pkt) { }

    void OnKakaoInvite(SCPacket pkt) { }

    void OnGetRanking(SCPacket pkt)
    {
        GC_GetRankingRes packet = pkt as GC_GetRankingRes;

        if (user.League == packet.nLeague)
        {
            user.Score = packet.nMyScore;
            user.Rank = packet.nMyRank;

            SetLeaderboard(user.League, user.Score);
        }
    }

    #region Achieve & Leaderboard
    void SetLeaderboard(int nLeague, int nScore)
    {
        if (!GameDefine.IsMobilePlatform()) return;
        if (AccountSystem.User.AccountType != LOGIN_GOOGLE) return;

        string leaderboardId = string.Empty;
        switch (user.League)
        {
            case 1:
                leaderboardId = "YOUR_LEADERBOARD_ID_PRO_DIVISION";
                break;
            case 2:
                leaderboardId = "YOUR_LEADERBOARD_ID_BUBBLE_DIVISION";
                break;
            case 3:
                leaderboardId = "YOUR_LEADERBOARD_ID_COPPER_DIVISION";
                break;
            case 4:
                leaderboardId = "YOUR_LEADERBOARD_ID_BRONZE_DIVISION";
                break;
            default:
                break;
        }

        if (leaderboardId != null)
        {
            AppSingleton<SocialManager>.Instance.SetLeaderboard(leaderboardId, nScore);
        }
    }
    #endregion

    void OnUseFriendCardRes(SCPacket pkt)
    {
        GC_UseFriendCardRes packet = pkt as GC_UseFriendCardRes;

        if (packet.nGReturnCode == (int)EN.GErrorCode.RETURN_SUCCESS)
        {
            user.RentCardFriend = packet.friendIdx;

            FriendInfo info = user.SetFriendCardUseTime(packet.friendIdx, packet.useCardDate);
            if (MatchController.Instance != null)
            {
                MatchController.Instance.SetFriendCard(info.nCharacterIdx, info.rentCard);
            }
        }
        else
        {
            LobbyStage.Instance.ShowMsgPopup(packet.nGReturnCode.ToString(), "oui_noti_popup_default_ok", 2f);
        }
    }

    void OnGetGameFriends(SCPacket pkt)
    {
        GC_GetGameFriendsRes packet = pkt as GC_GetGameFriendsRes;

        user.SetFriends(packet.friends);
        mFriendRequest = enFriendRequest.Responsed;
    }

    void OnGetKakaoFriends(SCPacket pkt) { }

    void OnDeleteFriends(SCPacket pkt)
    {
        GC_DeleteGameFriendsRes packet = pkt as GC_DeleteGameFriendsRes;

        if (packet.nGReturnCode == (int)EN.GErrorCode.RETURN_SUCCESS)
        {
            user.RemoveGameFriend(packet.nResultUserId);
        }
    }

    void OnAcceptFriends(SCPacket pkt)
    {
        GC_AcceptGameFriendsRes packet = pkt as GC_AcceptGameFriendsRes;

        if (packet.FriendsList.Count > 0)
        {
            user.AddGameFriend(packet.FriendsList[0]);
            mFriendRequest = enFriendRequest.Responsed;
        }
    }

    void OnGetGameFriendsAdded(SCPacket pkt)
    {
        GC_GetGameFriendsAddedRes packet = pkt as GC_GetGameFriendsAddedRes;
        user.SetReqFriends(packet.FriendsList);
    }
    void OnGetGameFriendsRequested(SCPacket pkt)
    {
        GC_GetGameFriendsRequestsRes packet = pkt as GC_GetGameFriendsRequestsRes;
        user.SetAcceptFriends(packet.FriendsList);
    }

    void OnSendGiftToFriendAll(SCPacket pkt)
    {
        user.SendGiftAll();
    }

    void OnGetMails(SCPacket pkt)
    {
        GC_GetMailsRes packet = pkt as GC_GetMailsRes;

        SetMailList(packet.mails);
    }

    void OnStartMapLoad(SCPacket pkt)
    {
        GC_StartMapLoadReq packet = pkt as GC_StartMapLoadReq;
        if (AppSingleton<AccountSystem>.Instance.Authenticated == true)
        {
            if (packet.maxuser == 1)
            {
                MatchController.MovingGame = true;
                MoveToGame();
            }
            else
            {
                MatchController.MovingGame = true;
                if (MatchController.Instance != null)
                {
                    MatchController.Instance.StartGame();
                }
                else
                {
                    MoveToGame();
                }
            }
        }
    }

    void OnIntrudeGame(SCPacket pkt)
    {
        string teamCoins = PlayerPrefs.GetString("TeamCoin", string.Empty);

        if (teamCoins != string.Empty)
        {
            string[] coins = teamCoins.Split(new char[] { ',' });
            if (coins.Length >= 2)
            {
                long idx = 0; int useTeamCoin = 0;
                try { idx = long.Parse(coins[0]); }
                catch { }
                try { useTeamCoin = int.Parse(coins[1]); }
                catch { }

                if (idx != 0 && useTeamCoin != 0)
                {
                    user.SetTeamCoin(idx, useTeamCoin);
                }
            }
        }

        intrudingGame = true;
        MoveToGame();
    }

    void OnObserveGame(SCPacket pkt)
    {
        GC_ObserveGameRes packet = pkt as GC_ObserveGameRes;

        if (packet.join == true)
        {
            observingGame = true;
            MoveToGame();
        }
    }

    void OnJoinGame(SCPacket pkt)
    {
        GC_JoinGameRes packet = pkt as GC_JoinGameRes;
        lastRoomIdx = packet.roomIdx;
    }

    void OnListRoomUsers(SCPacket pkt)
    {
        GC_ListUsersNoti packet = pkt as GC_ListUsersNoti;

        List<RoomUserInfo> infos = new List<RoomUserInfo>();
        for (int i = 0; i < packet.characterIdxs.Count; ++i)
        {
            RoomUserInfo info = new RoomUserInfo();
            info.nCharacterIdx = packet.characterIdxs[i];
            info.szCharacterName = packet.userNames[i];
            info.nLordCard = packet.userLordcards[i];

            if (info.nCharacterIdx == packet.hostId)
            {
                infos.Insert(0, info);
            }
            else
            {
                infos.Add(info);
            }
        }

        lastHostCharIdx = packet.hostId;
        user.ReloadMatchRoomList(infos);

        if (MatchController.Instance != null)
        {
            MatchController.Instance.SetUseTeamCoin();
        }
    }

    void OnUseTeamCoin(SCPacket pkt)
    {
        user.UseTeamCoin((pkt as GC_UseTeamCoin).mTeamCoins);

        if (MatchController.Instance != null)
        {
            MatchController.Instance.SetUseTeamCoin();
        }
    }

    void OnRestrictionNoti(SCPacket pkt)
    {
        GC_RestrictionNoti packet = pkt as GC_RestrictionNoti;

        if (packet.type == 0)
        {
            return;
        }

        if (packet.type == 1)
        {
            mConnectRestricted = true;
        }

        string strKeyReason = string.Format("oui_noti_restriction_reason{0}", packet.reason);
        string strKeyGubun = string.Format("oui_noti_restriction_type{0}", packet.type);
        string strMsg = string.Format(Localization.Get("oui_noti_restriction_msg"), Localization.Get(strKeyReason), (packet.dtEnd - packet.dtBegin).Days, Localization.Get(strKeyGubun));
        mRestrictionMsg = strMsg;

        if (LoginStage.Instance != null)
        {
            LoginStage.Instance.ShowMsgPopup(strMsg, "oui_noti_popup_default_ok", 2f);
        }
        else if (LobbyStage.Instance != null)
        {
            LobbyStage.Instance.ShowMsgPopup(strMsg, "oui_noti_popup_default_ok", 2f);
        }
        else
        {
            NoticeObject.Write((int)NoticeType.Notice, false, strMsg);
        }
    }

    void OnSendEventNotice(SCPacket pkt)
    {
        GC_SendEventNotice packet = pkt as GC_SendEventNotice;

        string strMsg = packet.szMsg;
        if (packet.bFormatted)
        {
            strMsg = Util.GetFormattedLocalization(strMsg);
        }
        else
        {
            strMsg = Localization.GetNotice(strMsg);
        }

        NoticeObject.Write((int)NoticeType.Event, packet.bMyEvent, strMsg);
    }

    void OnSendMissionNotice(SCPacket pkt)
    {
        GC_SendMissionNotice packet = pkt as GC_SendMissionNotice;

        string strMsg = Util.GetFormattedLocalization(packet.szMsg);

        NoticeObject.Write((int)NoticeType.Mission, false, strMsg);
    }

    void OnSendPlacement(SCPacket pkt)
    {
        GC_SendPlacement packet = pkt as GC_SendPlacement;

        placements.Add(packet.szPlacement);
        CheckPlacement();
    }

    List<string> placements = new List<string>();
    public void CheckPlacement()
    {
        if (mCurrentScene != (int)EAppScene.LobbyScene)
            return;

        if (placements.Count > 0)
        {
            RequestPlacement(placements[0]);
            placements.RemoveAt(0);
        }
    }

    void OnServerNotice(SCPacket pkt)
    {
        GC_ServerNoticeMsgNoti packet = pkt as GC_ServerNoticeMsgNoti;
        NoticeObject.Write((int)NoticeType.Notice, false, packet.szMsg);
    }

    void OnLeaveGameNoti(SCPacket pkt)
    {
        user.InitMatchInviteFriends();

        if (mCurrentScene != (int)EAppScene.LobbyScene)
        {
            User.ClearTeamCoin();
            MoveToLobby();
            UnLoadGameAsset();
        }
    }

    void OnLeaveForceGameNoti(SCPacket pkt)
    {
        if (mCurrentScene == (int)EAppScene.GameScene)
        {
            CG_LeaveGameRoomReq packet = new CG_LeaveGameRoomReq();
            packet.sender = 0;
            packet.SendPacket();
        }
    }

    void OnEventStateNoti(SCPacket pkt)
    {
        GC_EventStateNoti packet = pkt as GC_EventStateNoti;

        foreach (CharacterEventState state in packet.eventStateList)
        {
            user.SetEventState(state);


            if (state.nType == (int)EN.EventType.AttendReward)
            {
                user.AttendReward = state.nValue;
            }
            else if (state.nType == (int)EN.EventType.Attendance7)
            {
                user.EventAttendReward = state.nValue;
            }
        }

        if (UxManager.Instance != null)
            UxManager.Reload();
    }

    void OnUpdateEventStateNoti(SCPacket pkt)
    {
        GC_UpdateEventStateNoti packet = pkt as GC_UpdateEventStateNoti;

        if (mCurrentScene == (int)EAppScene.LobbyScene)
            user.CheckTeamEventMission(true);

        user.SetEventState(packet.eventState);

        if (packet.eventState.nType == (int)EN.EventType.AttendReward)
        {
            user.AttendReward = packet.eventState.nValue;
        }
        else if (packet.eventState.nType == (int)EN.EventType.Attendance7)
        {
            user.EventAttendReward = packet.eventState.nValue;
        }
        else if(packet.eventState.nType == (int)EN.EventType.Purchased && LobbyStage.Instance != null)
        {
            LobbyStage.Instance.shopController.RefreshCashItems();
            LobbyStage.Instance.mainController.SetSurprise();
        }

        UxManager.Reload();
    }

    void OnDailyStateNoti(SCPacket pkt)
    {
        GC_DailyStateNoti packet = pkt as GC_DailyStateNoti;

        foreach (CharacterDailyState state in packet.dailyStateList)
        {
            if (state.nType == (int)EN.DailyStateType.Attend && state.nValue == 0)
            {
                user.DailyAttendUpdated = true;
            }

            user.SetDailyState(state);
        }

        if (user.HasMissionReward && LobbyStage.Instance != null)
        {
            LobbyStage.Instance.mainController.CheckSideBadge();
        }
    }

    void OnUpdateDailyStateNoti(SCPacket pkt)
    {
        GC_UpdateDailyStateNoti packet = pkt as GC_UpdateDailyStateNoti;

        user.SetDailyState(packet.dailyState);

        if (mCurrentScene == (int)EAppScene.LobbyScene)
            user.CheckDailyMission(true);

        if (user.HasMissionReward && LobbyStage.Instance != null)
        {
            LobbyStage.Instance.mainController.CheckSideBadge();
        }
    }

    void OnWeeklyStateNoti(SCPacket pkt)
    {
        GC_WeeklyStateNoti packet = pkt as GC_WeeklyStateNoti;

        foreach (CharacterWeeklyState state in packet.weeklyStates)
        {
            user.SetWeeklyState(state);
        }
    }

    void OnUpdateWeeklyStateNoti(SCPacket pkt)
    {
        GC_UpdateWeeklyStateNoti packet = pkt as GC_UpdateWeeklyStateNoti;

        user.SetWeeklyState(packet.weeklyState);

        if (mCurrentScene == (int)EAppScene.LobbyScene)
            user.CheckWeeklyMission(true);

        if (user.HasMissionReward && LobbyStage.Instance != null)
        {
            LobbyStage.Instance.mainController.CheckSideBadge();
        }
    }

    void OnMonthlyStateNoti(SCPacket pkt)
    {
        GC_MonthlyStateNoti packet = pkt as GC_MonthlyStateNoti;

        foreach (CharacterMonthlyState state in packet.monthlyStates)
        {
            user.SetMonthlyState(state);
        }
    }

    void OnUpdateMonthlyStateNoti(SCPacket pkt)
    {
        GC_UpdateMonthlyStateNoti packet = pkt as GC_UpdateMonthlyStateNoti;

        user.SetMonthlyState(packet.monthlyState);

        if (mCurrentScene == (int)EAppScene.LobbyScene)
            user.CheckMonthlyMission(true);

        if (user.HasMissionReward && LobbyStage.Instance != null)
        {
            LobbyStage.Instance.mainController.CheckSideBadge();
        }
    }

    void OnGetMissionNoti(SCPacket pkt)
    {
        GC_GetMissionNoti packet = pkt as GC_GetMissionNoti;

        user.SetMissions(packet.nMissionType, packet.missions);
    }

    void OnGetFiveRocksReward(SCPacket pkt)
    {
        GC_GetFiveRocksRewardRes packet = pkt as GC_GetFiveRocksRewardRes;

        if (packet.GReturnCode == (int)EN.GErrorCode.RETURN_SUCCESS)
        {
            AppSingleton<ChatSystem>.Instance.AddChatChannelNoti(Localization.Get("oui_chat_sendmail_reward"));
        }
    }

    void OnForceLogoutNoti(SCPacket pkt)
    {
        if (AppSingleton<NetworkSystem>.Instance != null && AppSingleton<NetworkSystem>.Instance.MState == enNetworkState.SocketError)
        {
            // nothing
        }
        else
        {
            MoveToLogin(enAuthStep.DataPatched, false);
        }
    }

    void OnReconnectNoti(SCPacket pkt)
    {
        GC_ReconnectNoti packet = pkt as GC_ReconnectNoti;

        if (packet.bMoveToLogin == true)
            MoveToLogin(enAuthStep.DataPatched, false);
        else
            AppSingleton<NetworkSystem>.Instance.OnLocalDisconnected();
    }

    public CrossPromotionState GetPromo()
    {
        if (promos.Count == 0)
            return null;

        return promos[promos.Count - 1];
    }

    void OnCrossPromotionState(SCPacket pkt)
    {
        GC_CrossPromotionStateRes packet = pkt as GC_CrossPromotionStateRes;

        this.promos = packet.stateList;
        isPromoInit = true;
    }

    void OnHotTimeNoti(SCPacket pkt)
    {
        GC_SetHotTimeNoti packet = pkt as GC_SetHotTimeNoti;

        isHotTimeEvent = packet.turnon;
    }

    void OnWeeklyBonusNoti(SCPacket pkt)
    {
        GC_SetWeeklyBonusNoti packet = pkt as GC_SetWeeklyBonusNoti;

        _weeklyBonusRate = packet.rate;
    }

    void OnInviteFriendEvent(SCPacket pkt)
    {
        _isInviteFriendEvent = true;
    }

    void OnOpenShopNoti(SCPacket pkt)
    {
        GC_SetOpenShopNoti packet = pkt as GC_SetOpenShopNoti;

        ShopItemInfo info = ShopItemTable.Get(packet.shopIndex);
        info.onSale = 1;
    }

    void OnWeeklyAllEvent(SCPacket pkt)
    {
        _isWeeklyAllEvent = true;
    }

    void OnWeeklyCost(SCPacket pkt)
    {
        GC_SetWeeklyCostNoti packet = pkt as GC_SetWeeklyCostNoti;

        _weeklyIncRatio = packet.incRatio;

        _weeklyCosts = new Dictionary<ushort, KeyValuePair<ushort, int>>(packet.costs);
        _weeklyReCosts = new Dictionary<ushort, KeyValuePair<ushort, int>>(packet.reCosts);
    }

    void OnSetTrainingAttend(SCPacket pkt)
    {
        GC_SetTrainAttendNoti packet = pkt as GC_SetTrainAttendNoti;

        user.TrainTargetAttend = packet.attend;
    }

    void OnCheatObserver(SCPacket pkt)
    {
        GC_CheatObserverNoti packet = pkt as GC_CheatObserverNoti;

        CG_ObserveRoomReq pk1 = new CG_ObserveRoomReq();
        pk1.charName = packet.charName;
        pk1.SendPacket();

        GameContext.ObserverName = packet.charName;
    }

    void OnCheatUnReg(SCPacket pkt)
    {

    }

    void OnCheatAddRp(SCPacket pkt)
    {
        GC_CheatAddRpNoti packet = pkt as GC_CheatAddRpNoti;
        SetFakeAchievement(packet.addRp);

    }

#pragma warning disable 1591
    public void SetFakeAchievement(int nGameScore)
    {
        if (!GameDefine.IsMobilePlatform()) return;
        if (AccountSystem.User.AccountType != LOGIN_GOOGLE) return;

        AppSingleton<SocialManager>.Instance.AchieveRP(AppSingleton<AccountSystem>.Instance.user.Score);
    }

    void OnBattleFriendCardNoti(SCPacket pkt)
    {
        GC_BattleFriendCardNoti packet = pkt as GC_BattleFriendCardNoti;


        Debug.Log(string.Format("FriendCardBattle win {0} my{1}, enemy{2}", packet.bTotalWin, packet.myWin, packet.enemyWin));

        foreach (FriendCardBattleResult result in packet.results)
        {
            Debug.Log(string.Format("Round{0} : My {1}({2}), Enemy {3}({4}), Attack {5}, Win {6}", result.nSeq, result.nMyCard, result.nMyStat, result.nEnemyCard, result.nEnemyStat, result.bAttack, result.bWin));
        }
    }

    void OnMapPlayNoti(SCPacket pkt)
    {
        GC_SendMapPlayNoti packet = pkt as GC_SendMapPlayNoti;

        user.SetMapPlayInfos(packet.mapPlays);
    }
#pragma warning disable 1591

    #endregion

    string GetSignature()
    {
        string retSignature = MainConfig.BUILD_GUID;
#if UNITY_ANDROID
        AndroidJNI.AttachCurrentThread();
        AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        if (jcUnityPlayer != null)
        {
            AndroidJavaObject joActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject joPackageMng = joActivity.Call<AndroidJavaObject>("getPackageManager");
            string packageName = joActivity.Call<string>("getPackageName");

            int GET_SIGNATURES = 64;
            AndroidJavaObject pkgInfo = joPackageMng.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
            AndroidJavaObject[] signatures = pkgInfo.Get<AndroidJavaObject[]>("signatures");

            for (int i = 0; i < signatures.Length; i++)
            {
                byte[] signature = signatures[i].Call<byte[]>("toByteArray");

                using (SHA1Managed sha = new SHA1Managed())
                {
                    byte[] data = sha.ComputeHash(signature);
                    retSignature = Convert.ToBase64String(data);
                }
            }

            AndroidJavaObject intent = joActivity.Call<AndroidJavaObject>("getIntent");
            string dataString = intent.Call<string>("getDataString");

            Debug.Log("URL Data=" + dataString);
        }
#endif

        return retSignature;
    }

    #region Save Purchases
    // Purchase 내역 저장 추가 2014.12.05 BEGIN
    public List<PurchaseDataEntry> purchases = new List<PurchaseDataEntry>();

    public void SetPurchaseList(PurchaseDataEntry entry)
    {
        purchases.Add(entry);

        SavePurchases();
    }

    public void RemovePurchaseList(PurchaseDataEntry entry)
    {
        purchases.Remove(entry);

        SavePurchases();
    }

    void SavePurchases()
    {
        JSONArray array = new JSONArray();
        foreach (PurchaseDataEntry p in purchases)
        {
            JSONClass obj = new JSONClass();
            obj["payload"] = p.payload;
            obj["signature"] = p.signature;
            obj["purchaseData"] = p.purchaseData;
            obj["productId"] = p.productId;
            array.Add(obj);
        }

        PlayerPrefs.SetString("Purchases", array.ToString());
    }

    public List<PurchaseDataEntry> GetPurchases()
    {
        return purchases;
    }
    // Purchase 내역 저장 추가 2014.12.05 END
    #endregion


    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012");
        // 256-AES key
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);

    }

    public static string Decrypt(string toDecrypt)
    {

        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012");
        // AES-256 key
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    void HandleOnGetCurrencyBalanceResponse(string currencyName, int amount)
    {
        Debug.Log("Currency Balance: " + currencyName + " " + amount);
    }

    void HandleOnEarnedCurrency(string currencyName, int amount)
    {
        Debug.Log("Earned: " + currencyName + " " + amount);
    }

    void HandleOnConnectSuccess()
    {
    }

    void HandleOnConnectFailure()
    {
    }

    void HandleOnPlacementRequestSuccess(TJPlacement placement)
    {
        Debug.LogFormat("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", placement.GetName(), placement.IsContentAvailable(), placement.IsContentReady());
    }

    void HandleOnPlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.LogFormat("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName(), error);
    }

    void HandleOnPlacementContentReady(TJPlacement placement)
    {
        placement.ShowContent();
    }

    void HandleOnPlacementContentShow(TJPlacement placement)
    {
        Debug.LogFormat("HandleOnPlacementContentShow({0})", placement.GetName());
    }

    static void HandleOnPlacementContentDismiss(TJPlacement placement)
    {
        Debug.LogFormat("HandleOnPlacementContentDismiss({0})", placement.GetName());
    }

    void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, String productId)
    {
        ShopItemInfo info = ShopItemTable.Get(int.Parse(productId));
        IAPManager.Instance.PayloadRequest(info);

        request.Completed();
    }

    void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        CG_GetFiveRocksRewardReq packet = new CG_GetFiveRocksRewardReq();
        packet.id = request.requestID;
        packet.name = itemId;
        packet.quantity = quantity;
        packet.token = request.token;
        packet.SendPacket();

        string[] rewardData = itemId.Split(new char[] { ';' });

        if (rewardData.Length == 7)
        {
            int chargerType = 0;
            int.TryParse(rewardData[6], out chargerType);

            if (chargerType == (int)EN.FiverocksPlatformType.Google)
            {
                Application.OpenURL(AppSingleton<AccountSystem>.Instance.GetStoreURL());
            }
        }

        request.Completed();
    }
}
