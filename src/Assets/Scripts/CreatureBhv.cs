/*
 * Draws a creature marker on a board zone. SetCard fills in the frame, background, name and HP,
 * loads the portrait and equipment sprites from asset bundles, and then shows the info panel for
 * DEFAULT_ACTIVATE seconds. duration counts down in Update, and Activate and DeActivate drive show
 * and hide tweens on infoObj. Coroutines cannot start on an inactive object, so when the object is
 * inactive the portraitLoad and equipLoad flags record the pending loads and OnEnable starts them.
 * GetBaseRenderQueue gives each zone position a render queue by board side.
 */
using System.Collections;
using UnityEngine;

public class CreatureBhv : MonoBehaviour
{    
    /// <summary>
    /// Seconds the info panel stays up after SetCard.
    /// </summary>
    public const float DEFAULT_ACTIVATE = 3f;
    public const float BUFF_ACTIVATE = 1f;
	
    public UISprite sprFrame;
	
    public UISprite portrait;
	
    /// <summary>
    /// cName[0] is used for every grade except SSS, which uses cName[1].
    /// </summary>
    public UILabel[] cName;
	
    public UILabel stat;
    
    public UISprite attSpr;
	
    public UISprite defSpr;

    public UISprite sprBack;

    public GameObject objDefEff;

    #region equip_socket
    public GameObject infoObj;

    public GameObject objSocket;

    public UISprite sprSocketFrame;

    public UISprite sprSocketImg;
    #endregion

    private TweenScale tweenShow;

    private TweenScale tweenHide;
    
    /// <summary>
    /// Seconds left before hiding. At 0 the panel counts as hidden, and only then does Activate
    /// replay the show tween.
    /// </summary>
    private float duration;

    /// <summary>
    /// Cached by UpdateHP and read by UpdateDefenseBuff.
    /// </summary>
    private bool mHasHPBuff;
    
    /// <summary>
    /// True once the portrait coroutine has started; false means OnEnable must start it.
    /// </summary>
    private bool portraitLoad;

    private enRaceType portraitRace;

    private string portraitAtlas;
    
    private string portraitSpr;

    private bool equipLoad;

    private string equipSpr;

    private void Start()
    {
        if (infoObj != null)
        {
            // The tween in group 0 becomes the hide tween and any other group the show tween; if
            // several match, the last one wins.
            TweenScale[] components = infoObj.GetComponents<TweenScale>();
            foreach (TweenScale scale in components)
            {
                if (scale.tweenGroup == 0)
                {
                    this.tweenHide = scale;
                }
                else
                {
                    this.tweenShow = scale;
                }
            }
        }

        portraitSpr = string.Empty;
    }

    private void OnEnable()
    {
        // Starts the sprite loads that SetCard could not start while the object was inactive.
        if (!portraitLoad && !string.IsNullOrEmpty(portraitSpr))
        {
            StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, portrait));
        }

        if(!equipLoad && !string.IsNullOrEmpty(equipSpr))
        {
            StartCoroutine(LoadEquip(equipSpr, sprSocketImg, true));
        }
    }

    public void SetCard(int nCharSeq, Card card, int nZoneId, bool bBySpell, bool bSyncGame)
    {
        // During a game sync the object is hidden first. The loads then wait for OnEnable, and no
        // effect or activation runs.
        if (bSyncGame)
        {
            base.gameObject.SetActive(false);
        }

        //frame sprites
        this.sprFrame.spriteName = string.Format("dic_{0}", GameDefine.GetCreatureColorPostfix(nCharSeq));
        // The background sprite is chosen from the card's grade.
        this.sprBack.spriteName = string.Format("gen_mini_bg_{0}", GameDefine.GetNameByGrade(card.Grade, card.SystemCard));

        portraitRace = card.Race;
        portraitAtlas = card.Atlas;
        portraitSpr = card.Spr;

        //portraits
        if (base.gameObject.activeInHierarchy)
        {
            portraitLoad = true;
            StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, portrait));
        }
        else 
        {
            portraitLoad = false;
        }

        if (card != null && card.EquipSocket != null)
        {
            sprSocketFrame.spriteName = string.Format("equip_mini_socket_{0}", GameDefine.GetNameByGrade(card.EquipSocket.Grade, false));
            // The socket image uses the equipment sprite name with "_ss" appended.
            equipSpr = string.Format("{0}_ss", card.EquipSocket.Spr);
            
            if (base.gameObject.activeInHierarchy)
            {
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

        //sprite names
        if (card.Grade == enCardGrade.SSS)
        {
            this.cName[1].text = card.Name;
            this.cName[0].enabled = false;
            this.cName[1].enabled = true;
        }
        else
        {
            this.cName[0].text = card.Name;
            this.cName[0].enabled = true;
            this.cName[1].enabled = false;
        }

        this.attSpr.enabled = false;
        this.attSpr.enabled = true;
        this.stat.text = card.GetHP().ToString();

        // 크리쳐 변환 시에 시각 효과 밎 사운드 
        if (!bBySpell && !bSyncGame)
        {
            if (card.Grade >= enCardGrade.SS)
            {
                Util.PlayEffectRenderQueue(base.gameObject, "effect/creature_change_1", GameDefine.CREATURE_ABOVE_RENDERQUEUE);
            }
            else if (card.Grade == enCardGrade.S)
            {
                Util.PlayEffectRenderQueue(base.gameObject, "effect/creature_change_2", GameDefine.CREATURE_ABOVE_RENDERQUEUE);
            }
            else
            {
                Util.PlayEffectRenderQueue(base.gameObject, "effect/creature_change_3", GameDefine.CREATURE_ABOVE_RENDERQUEUE);
            }
        }
        
        if (bSyncGame == false)
        {
            // Resetting duration to 0 makes Activate replay the show tween and then add 3 seconds.
            this.duration = 0f;
            this.Activate(DEFAULT_ACTIVATE);
        }
    }
	
    public void SetOwner(int nCharSeq)
    {
        // Uses the raw nCharSeq, while SetCard passes it through GetCreatureColorPostfix.
        this.sprFrame.spriteName = string.Format("dic_{0}", nCharSeq);
    }

    public void Add3DEffect(string strEffect, enZoneHitSound soundType)
    {
        // The hit effect and the hit sound start together at this creature's position.
        Util.PlayEffectRenderQueue(strEffect, base.transform.position, GameDefine.CREATURE_ABOVE_RENDERQUEUE);

        //타격 사운드 재생   타격 이펙트랑 같이 플레이 해야 해서 한군데에서 한번에 정리 
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.PlaySoundByZoneHit(soundType, this.gameObject.transform.position);
    }
	
	
    /// <summary>
    /// HP 변화는 숫자에만 표시해 준다
    /// </summary>
    public void UpdateHP(Card card)
    {
        // Only the HP label changes here; the shield effect is refreshed from the cached flag on
        // OnActivated or DeActivate.
        this.mHasHPBuff = card.HasHPBuff();
        this.stat.text = card.GetHP().ToString();
    }

    /// <summary>
    /// 방어 버프는 방패 아이콘에 표시 
    /// </summary>
    private void UpdateDefenseBuff()
    {
        if (this.mHasHPBuff)
        {
            objDefEff.SetActive(true);

            //hp_up 사라지기 전까지는 활성화해서 갯수 유지 
            ParticleSystem[] psbs = objDefEff.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem psb in psbs)
            {
                // Each particle renderer's material gets the creature-above render queue so the
                // effect draws over creatures; reading .material gives each renderer its own
                // material instance.
                psb.GetComponent<Renderer>().material.renderQueue = GameDefine.CREATURE_ABOVE_RENDERQUEUE;
            }
        }
        else
        {
            objDefEff.SetActive(false);
        }
    }

    private void UpdateRenderQueue()
    {
       
    }
	
    private void Update()
    {
        // Update runs only while the object is active, so the countdown runs only while the panel
        // is visible.
        this.duration -= Time.deltaTime;
        
        if (this.duration < 0f)
        {
            this.DeActivate();
        }
    }
        
    public void Activate(float fDuration = 30f)
    {
        // The show tween plays only from the hidden state; otherwise time just adds up, e.g.
        // Activate(1) with 2 seconds left leaves 3.
        if (duration == 0f)
        {
            base.gameObject.SetActive(true);

            if (this.tweenHide != null)
            {
                this.tweenHide.enabled = false;
            }

            if (this.tweenShow != null)
            {
                this.tweenShow.enabled = true;
                this.tweenShow.PlayForward();
            }
        }

        this.duration += fDuration;
    }

    public void OnActivated()
    {
        UpdateDefenseBuff();
    }

    public void DeActivate()
    {
        this.duration = 0f;

        if (this.tweenHide != null)
        {
            // The shield effect is refreshed before the hide tween starts.
            this.UpdateDefenseBuff();

            this.tweenHide.enabled = true;
            this.tweenHide.PlayForward();
            // _Hide runs once the hide tween's duration has passed.
            this.Invoke("_Hide", this.tweenHide.duration);
        }
        else
        {
            this._Hide();
        }
    }
	
    private void _Hide()
    {
        // An Activate during the hide tween makes duration positive, and the object then stays
        // active.
        if (this.duration > 0f)
        {
            return;
        }

        if (this.tweenShow != null && this.tweenHide != null)
        {
            // Both tweens are reset so the next show starts from its first frame.
            this.tweenShow.ResetToBeginning();
            this.tweenHide.ResetToBeginning();
        }
		
        base.gameObject.SetActive(false);
    }

    //set base render queue based on serial posion

    public static int GetBaseRenderQueue(int nPos, int nZoneCount)

    {
        // Zones are split into four equal sides in the order left, top, right, bottom, offset by
        // +300, +0, +100 and +200. Left and top count backward. With 32 zones (nOne 8): pos 3
        // gives (8-3)%8=5, so +305; pos 10 gives (8-2)%8=6, so +6; pos 20 gives +104; pos 27 gives
        // +203. nZoneCount must be at least 4, because with nOne at 0 the modulo throws.
        int nOne = nZoneCount / 4;

        if (nPos < nOne) //left
        {
            int nSerialPos = (nOne - (nPos % nOne)) % nOne;
            int nRenderQueue = GameDefine.CREATURE_RENDERQUEUE + 300 + nSerialPos;
            return nRenderQueue;
        }
        else if (nPos < nOne * 2) //top
        {
            nPos = nPos - nOne;
            int nSerialPos = (nOne - (nPos % nOne)) % nOne;
            int nRenderQueue = GameDefine.CREATURE_RENDERQUEUE + nSerialPos;
            return nRenderQueue;
        }
        else if (nPos < nOne * 3) //right
        {
            nPos = nPos - nOne * 2;
            int nSerialPos = (nPos % nOne);
            int nRenderQueue = GameDefine.CREATURE_RENDERQUEUE + 100 + nSerialPos;
            return nRenderQueue;
        }

        nPos = nPos - nOne * 3; //bottom

        int nSerialPos1 = (nPos % nOne);
        int nRenderQueue1 = GameDefine.CREATURE_RENDERQUEUE + 200 + nSerialPos1;
        return nRenderQueue1;
    }

    private IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
    {
        UIAtlas portraitAtlas = null;

        //아틀라스 로드 (미리 다운받아 놓았음)    
        if (race != enRaceType.Tribe)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));

            if (request == null)
                yield break;

            // Yields until the bundle load completes.
            yield return StartCoroutine(request);

            portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
        }
        else
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general_ingame", "general_ingame", typeof(GameObject));
            if (request == null)
                yield break;

            yield return StartCoroutine(request);

            portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
        }

        spr.atlas = portraitAtlas;
        spr.spriteName = sprName;
    }

    private IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
    {
        UIAtlas equipAtlas = null;
        // Equipment sprites always come from the "equip" atlas in the "general" bundle.
        AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();

        spr.atlas = equipAtlas;
        spr.spriteName = sprName;

        if (makePixelPerfect)
        {
            // Resizes the sprite to its native pixel size.
            spr.MakePixelPerfect();
        }
    }
}
