/*
 * A card view that fills NGUI sprites and labels from a Card instance or, when none is set, from
 * the table entry for cardId. SetCardId, both SetCard overloads and SetLevelUp store the card, id
 * and level and then call Reload, which chooses grade-based sprite names, toggles widgets and
 * starts coroutines that load the portrait and equip-socket atlases from asset bundles. Coroutines
 * cannot start on an inactive object, so Reload records the pending names and flags and OnEnable
 * starts those loads later. ReloadStat and the Change*_Coroutine methods write attack and HP
 * numbers into the labels, while the focus, select and gray helpers drive overlay visuals.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CardBehaviour : MonoBehaviour
{
    /// <summary>
    /// One name label per grade, indexed by the numeric grade value; Reload shows exactly one of
    /// them.
    /// </summary>
    public UILabel[]	        lbNames;

    public UISprite             sprFrame;

    public UISprite             sprBack;
    public UISprite             sprCreature;
    public UISprite             sprExtractSpecial;

    public UISprite             sprRace;

    public UILabel              lbAtt;

    public UILabel              lbDef;

    public UISprite             sprAtt;

    public UISprite             sprDef;

    public UILabel              lbDesc;

    public GameObject	        objSocket;

    public UISprite	            sprSocketFrame;

    public UISprite             sprSocketImg;

    public GameObject           unusable;

    /// <summary>
    /// Level markers: Reload shows objLevels[cardLevel - 1] for levels 1 to 4 and objLevels[3] for
    /// any higher level, so at least four entries are needed.
    /// </summary>
    public GameObject[]         objLevels;

    public GameObject           objAttFocus;

    public UISprite             sprAttFocus;

    public GameObject           objDefFocus;

    public GameObject           objAttWarning;

    public UISprite             sprDefFocus;

    public CardDdabong          ddabong;

    public CardSelectEffBhv     cardSelectEff;

    public UITweener            twSelect;

    public GameObject			ssEff; //  SS등급 카드에 발광

    public GameObject			sssEff; //  SSS등급 카드에 발광

    /// <summary>
    /// Used by Reload to look up table data only when card is null; SetCardId and SetCard(Card)
    /// store -1 for an empty slot.
    /// </summary>
    public int                  cardId = 11000100;
    public int                  cardLevel;

    public CardInfo             cardInfo;

    [SerializeField]
    public Card                 card;

    /// <summary>
    /// Pending-portrait state: portraitLoad false with a non-empty portraitSpr tells OnEnable to
    /// restart the load, and LoadPortrait compares its arguments with these fields to drop results
    /// that are out of date.
    /// </summary>
    bool                        portraitLoad;
    enRaceType                  portraitRace;
    string                      portraitAtlas;
    string                      portraitSpr;

    /// <summary>
    /// Pending-equip state, used by OnEnable the same way as the portrait fields.
    /// </summary>
    bool                        equipLoad;
    string                      equipSpr;
    // Use this for initialization
    void Start()
    {
        // Nothing is pending at start; with portraitSpr empty, LoadPortrait's out-of-date check is
        // skipped until Reload sets a name.
        portraitLoad = true;
        equipLoad = true;
        portraitSpr = string.Empty;
        equipSpr = string.Empty;
    }

    void OnEnable()
    {

        // Resumes loads that Reload deferred because the object was inactive when it ran.
        if (!portraitLoad && !string.IsNullOrEmpty(portraitSpr))
        {
            StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, sprCreature));
        }

        if (!equipLoad && !string.IsNullOrEmpty(equipSpr))
        {
            StartCoroutine(LoadEquip(equipSpr, sprSocketImg, true));
        }
    }


    public void Reload()
    {
        // Cleared first so that, unless LoadPortrait finishes and sets it back to true, a later
        // OnEnable retries the portrait.
        portraitLoad = false;
        if (card != null)
        {
            cardInfo = card.CardInfo;
        }
        else
        {
            cardInfo = CardTable.Get(cardId);
        }

        // No data for this id: every active child widget is disabled and nothing else is updated.
        if (cardInfo == null)
        {
            ActivateWidgets(false);
            return;
        }
		
		if (cardInfo != null)
		{
	        ActivateWidgets(true);
			
			if (ddabong != null)
	        {
	            ddabong.gameObject.SetActive(false);
	        }
			
			// This is the label that ChangeStat_Coroutine counts on, so it starts hidden on each
			// reload.
			objAttWarning.SetActive(false);

	        for (int i = 0; i < lbNames.Length; ++i) lbNames[i].gameObject.SetActive(false);
	        // A grade index past the array falls back to label 0; for example, grade index 5 with
	        // four labels shows lbNames[0].
	        if (lbNames.Length <= (int)cardInfo.grade)
	        {
	            lbNames[0].gameObject.SetActive(true);
	            lbNames[0].text = cardInfo.cardName;
	        }
	        else
	        {
	            lbNames[(int)cardInfo.grade].gameObject.SetActive(true);
	            lbNames[(int)cardInfo.grade].text = cardInfo.cardName;
	        }

	        // gradeName fills every lv_{0}_* sprite pattern below; system cards of grade SSS then
	        // swap in their own frame.
	        string gradeName = GameDefine.GetNameByGrade(cardInfo.grade, card != null ? card.SystemCard : false);
	        string frameName = string.Format("lv_{0}_frame", gradeName);
	        if (card != null && card.SystemCard && cardInfo.grade == enCardGrade.SSS)
	        {
	            frameName = "lv_sss_plus_frame";
	        }
	        sprFrame.spriteName = frameName;
	        sprBack.spriteName = string.Format("lv_{0}_bg", gradeName);
	        sprAtt.spriteName = string.Format("lv_{0}_att", gradeName);
	        sprDef.spriteName = string.Format("lv_{0}_def", gradeName);

	        // Extraction items show a grade-specific extract sprite in place of the portrait, race
	        // icon and stat labels.
	        if (ItemInfo.IsGenExtractCardItem(card != null ? card.CardID : cardId) == true)
	        {
	            sprCreature.enabled = false;
	            sprExtractSpecial.enabled = true;

	            sprRace.enabled = false;
	            lbAtt.enabled = false;
	            lbDef.enabled = false;
	            sprExtractSpecial.spriteName = string.Format("extract_{0}", gradeName);
	        }
	        else
	        {
	            sprCreature.enabled = true;
	            sprExtractSpecial.enabled = false;

	            sprRace.enabled = true;
	            lbAtt.enabled = true;
	            lbDef.enabled = true;
	            // Stored before any load starts so OnEnable can retry with them and LoadPortrait
	            // can detect a newer request.
	            portraitRace = cardInfo.race;
	            portraitAtlas = cardInfo.atlas;
	            portraitSpr = cardInfo.spr;

	            // Loads immediately only when the object is active in the hierarchy; otherwise the
	            // load waits for OnEnable.
	            if (gameObject.activeInHierarchy)
	            {
	                StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, sprCreature));
	            }
	            else
	            {
	                portraitLoad = false;
	            }

	            // Friend cards get a fixed race icon; other cards use the numeric race value, e.g.
	            // race 2 gives nation_2.
	            if (card != null && card.FriendCard)
	            {
	                sprRace.spriteName = "nation_friend";
	            }
	            else
	                sprRace.spriteName = string.Format("nation_{0}", (int)cardInfo.race);
	        }

	        foreach (GameObject obj in objLevels)
	            obj.SetActive(false);

	        // Example: cardLevel 2 shows objLevels[1], while cardLevel 7 shows objLevels[3]; level
	        // 0 shows no marker.
	        if (cardLevel > 0)
	        {
	            if (cardLevel > 4)
	                objLevels[3].SetActive(true);
	            else
	                objLevels[cardLevel - 1].SetActive(true);
	        }

	        // Only SSS cards get the SSS glow and only SS cards the SS glow; every other grade
	        // shows neither.
	        if (cardInfo.grade == enCardGrade.SSS)
	        {
	            sssEff.SetActive(true);
	        }
	        else
	        {
	            sssEff.SetActive(false);
	        }

	        if (cardInfo.grade == enCardGrade.SS)
	        {
	            ssEff.SetActive(true);
	        }
	        else
	        {
	            ssEff.SetActive(false);
	        }

	        // The socket frame uses the socket's own grade, and the equip sprite name is the
	        // socket sprite plus "_s".
	        if (card != null && card.EquipSocket != null)
	        {
	            sprSocketFrame.spriteName = string.Format("equip_socket_{0}", GameDefine.GetNameByGrade(card.EquipSocket.Grade, false));
	            equipSpr = string.Format("{0}_s", card.EquipSocket.Spr);

	            if (gameObject.activeInHierarchy)
	            {
	                // LoadEquip never sets this flag itself, so it is set here before the
	                // coroutine starts.
	                equipLoad = true;
	                StartCoroutine(LoadEquip(equipSpr, sprSocketImg, true));
	            }
	            else
	            {
	                equipLoad = false;
	            }
	            objSocket.SetActive(true);
	        }
	        else
	        {
	            objSocket.SetActive(false);
	        }

	        // Run last so the labels reflect whichever of card or cardInfo was just resolved.
	        ReloadStat();
	}
}

    /// <summary>
    /// lbDef shows HP and lbAtt shows ST; card values take priority over the rounded table values,
    /// and the labels are left unchanged when both are null.
    /// </summary>
    public void ReloadStat()
    {
        if (card != null)
        {
            lbDef.text = card.GetHP().ToString();
            lbAtt.text = card.GetST().ToString();
        }
        else if (cardInfo != null)
        {
            lbDef.text = Mathf.RoundToInt(cardInfo.hp).ToString();
            lbAtt.text = Mathf.RoundToInt(cardInfo.st).ToString();
        }
    }

    /// <summary>
    /// Hides the normal attack label and counts the warning label from the current ST to the target
    /// over one second; e.g. 100 to 200 shows 150 at half time. Mathf.Lerp clamps t, so the final
    /// frame shows the target. The warning stays visible and lbAtt stays disabled afterwards, and
    /// card must be set.
    /// </summary>
    public IEnumerator ChangeStat_Coroutine(int to)
    {
        lbAtt.enabled = false;

        objAttWarning.SetActive(true);

        UILabel lbWarning = objAttWarning.GetComponent<UILabel>();

        int startSt = (int)card.GetST();
        int endSt = to;

        float duration = 1f;
        float accumTime = 0;

        while (accumTime < duration)
        {
            accumTime += Time.deltaTime;
            float t = accumTime / duration;

            int currentSt = Mathf.RoundToInt(Mathf.Lerp((float)startSt, (float)endSt, t));

            if (lbWarning)
            {
                lbWarning.text = currentSt.ToString();
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Animates lbAtt only when the value rises; a lower or equal target ends at once without
    /// touching the label.
    /// </summary>
    public IEnumerator ChangeSTStat_Coroutine( int to, float duration = 0.2f )
    {
        int startSt = (int)card.GetST();
        int endSt = to;

        if ( startSt < endSt )
        {
            float accumTime = 0;

            while (accumTime < duration)
            {
                accumTime += Time.deltaTime;
                float t = accumTime / duration;

                int currentSt = Mathf.RoundToInt( Mathf.Lerp( (float)startSt, (float)endSt, t ) );

                lbAtt.text = currentSt.ToString();
            
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Same rising-only count on lbDef for HP, using card's current HP as the start.
    /// </summary>
    public IEnumerator ChangeHPStat_Coroutine( int to, float duration = 0.2f )
    {
        int startHp = (int)card.GetHP();
        int endHp = to;

        float accumTime = 0;

        if ( startHp < endHp )
        {
            while (accumTime < duration)
            {
                accumTime += Time.deltaTime;
                float t = accumTime / duration;

                int currentHp = Mathf.RoundToInt( Mathf.Lerp( (float)startHp, (float)endHp, t ) );

                lbDef.text = currentHp.ToString();
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Attack fades the defense label to alpha and Defense fades the attack label; any other type
    /// restores both to opaque white. The default alpha of 0 hides the label fully.
    /// </summary>
    public void SetStatVisible(CardFocusType type, float alpha = 0)
    {
        if (type == CardFocusType.Attack)
        {
            lbDef.color = new Color(1, 1, 1, alpha);
        }
        else if (type == CardFocusType.Defense)
        {
            lbAtt.color = new Color(1, 1, 1, alpha);
        }
        else
        {
            lbAtt.color = new Color(1, 1, 1, 1);
            lbDef.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Shows one focus overlay and hides the other; with a null card the overlay's previous tint is
    /// kept.
    /// </summary>
    public void SetFocusType(CardFocusType type)
    {
        if (type == CardFocusType.Attack)
        {
            objAttFocus.SetActive(true);
            objDefFocus.SetActive(false);
            if (card != null)
            {
                // Relies on enum order: SS and above get the pale tint, lower grades the yellow
                // tint.
                if (card.Grade >= enCardGrade.SS)
                {
                    sprAttFocus.color = new Color32(226, 236, 236, 150);
                }
                else
                {
                    sprAttFocus.color = new Color32(255, 255, 188, 150);
                }
            }
        }
        else if (type == CardFocusType.Defense)
        {
            objDefFocus.SetActive(true);
            objAttFocus.SetActive(false);
            if (card != null)
            {
                if (card.Grade >= enCardGrade.SS)
                {
                    sprDefFocus.color = new Color32(226, 236, 236, 150);
                }
                else
                {
                    sprDefFocus.color = new Color32(255, 255, 188, 150);
                }
            }
        }
        else
        {
            objAttFocus.SetActive(false);
            objDefFocus.SetActive(false);
        }
    }

    public void SetDDabong(bool bActivate)
    {
        if (ddabong != null)
        {
            if (bActivate == true)
                ddabong.gameObject.SetActive(true);
            else
                ddabong.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Configures the select effect, then restarts twSelect from the start; twSelect is used only
    /// when cardSelectEff exists.
    /// </summary>
    public void SetSelectEff(bool bAlterRenderQueue, float duration = 1.0f)
    {
        if (cardSelectEff != null)
        {
            cardSelectEff.duration = duration;
            cardSelectEff.bAlterRenderQueue = bAlterRenderQueue;
            cardSelectEff.gameObject.SetActive(true);
            twSelect.enabled = true;
            twSelect.ResetToBeginning();
            twSelect.PlayForward();
        }
    }

    /// <summary>
    /// Display only: multiplies both shown stats without changing card, e.g. HP 120 at rate 0.5
    /// shows 60.
    /// </summary>
    public void SetResistance(float fRate)
    {
        if (card == null)
        {
            return;
        }
        lbDef.text = Mathf.RoundToInt(card.GetHP() * fRate).ToString();
        lbAtt.text = Mathf.RoundToInt(card.GetST() * fRate).ToString();
    }

    /// <summary>
    /// -1 clears card and level; any other id builds a fresh Card with no extra data before
    /// reloading.
    /// </summary>
    public void SetCardId(int id, int nLevel = 0)
    {
        if (id == -1) // 빈덱
        {
            cardId = id;
            cardLevel = 0;
            cardInfo = null;
            card = null;
            Reload();
        }
        else
        {
            cardId = id;
            cardLevel = nLevel;
            card = new Card(id, nLevel, null, null);
            Reload();
        }
    }

    /// <summary>
    /// Lord info comes from the current deck only when DeckController has an instance; the socket
    /// animation, once disabled here, is not re-enabled by this class.
    /// </summary>
    public void SetCard(InventoryItem invItem, bool bPlaySocketAni = true)
    {
        cardId = invItem.nItemId;
        cardLevel = invItem.nItemLev;
        card = new Card(invItem.nItemId, invItem.nItemLev, DeckController.Instance == null ? null : AccountSystem.User.GetCurrentLordCard(DeckController.Instance.currentDeckNumber).lordInfo, invItem.socketCard);
        if (bPlaySocketAni == false)
        {
            objSocket.GetComponent<Animation>().enabled = false;
        }
        Reload();
    }


    /// <summary>
    /// A null card is shown as id -1 and level 0.
    /// </summary>
    public void SetCard(Card instance)
    {
        if (instance == null)
        {
            cardId = -1;
        }
        else
        {
            cardId = instance.CardID;
        }

        card = instance;

        if (card != null)
            cardLevel = card.Level;
        else
            cardLevel = 0;
        Reload();
    }

    /// <summary>
    /// Uses cardLevel rather than card.Level as the base, then increments cardLevel to match.
    /// </summary>
    public void SetLevelUp()
    {
        if (card != null)
        {
            card.SetLevel(cardLevel + 1);
        }
        else
        {
            card = new Card(cardId, cardLevel + 1, (SocketCard)null);
        }

        cardLevel++;
        Reload();
    }

    public Card GetCard()
    {
        return card;
    }

    /// <summary>
    /// Falls back from card to table data, then to 0 when neither exists.
    /// </summary>
    public float GetST()
    {
        if (card != null)
            return card.GetST();
        if (cardInfo != null)
            return cardInfo.st;
        return 0;
    }

    public float GetHP()
    {
        if (card != null)
            return card.GetHP();
        if (cardInfo != null)
            return cardInfo.hp;
        return 0;
    }

    /// <summary>
    /// GetComponentsInChildren without arguments skips inactive children, so only widgets under
    /// active objects are toggled.
    /// </summary>
    public void ActivateWidgets(bool flag)
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
        {
            widget.enabled = flag;
        }
    }

    /// <summary>
    /// Grays every active child sprite; nothing in this class turns it back.
    /// </summary>
    public void SetGray()
    {
        UISprite[] widgets = GetComponentsInChildren<UISprite>();
        foreach (UISprite widget in widgets)
        {
            widget.GrayScale(true);
        }
    }

    /// <summary>
    /// Tribe portraits come from the general_ingame bundle and all other races from general. A null
    /// request ends the coroutine with portraitLoad still false, so OnEnable retries.
    /// </summary>
    IEnumerator LoadPortrait( enRaceType race, string atlasName, string sprName, UISprite spr )
    {
        UIAtlas mPortraitAtlas = null;

        if ( race != enRaceType.Tribe )
        {
            var request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));
            if ( request == null )
            {
                yield break;
            }

            yield return StartCoroutine(request);
            mPortraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
        }
        else
        {
            var request = AssetBundles.AssetBundleManager.LoadAssetAsync("general_ingame", atlasName, typeof(GameObject));
            if ( request == null )
            {
                yield break;
            }

            yield return StartCoroutine(request);
            mPortraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
        }

        // If Reload requested a different portrait while this one loaded, the result is dropped so
        // that it does not overwrite the newer one.
        if (!string.IsNullOrEmpty(portraitSpr) && (race != portraitRace || atlasName != portraitAtlas || sprName != portraitSpr))
        {
            yield break;
        }

        spr.atlas = mPortraitAtlas;
        spr.spriteName = sprName;

        portraitLoad = true;
    }


    /// <summary>
    /// Always loads the equip atlas from the general bundle; unlike LoadPortrait it has no
    /// out-of-date check, so the last load to finish wins.
    /// </summary>
    IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
    {
        UIAtlas mEquipAtlas = null;

        var request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
        if (request == null)
        {
            yield break;
        }

        yield return StartCoroutine(request);
        mEquipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();

        spr.atlas = mEquipAtlas;
        spr.spriteName = sprName;

        if (makePixelPerfect)
        {
            spr.MakePixelPerfect();
        }
    }
}
