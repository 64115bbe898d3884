/*
 * Plays the first-turn draw reveal: each player's card opens with its attack value, optional
 * socket bonuses raise that value, the player who goes first is marked and the other cards
 * shatter. Start only schedules the confirm sound; SetCards does the setup, registers the UI
 * sequence and schedules the socket, sound, card-hiding and teardown steps with Invoke. Because
 * Invoke looks methods up by name, renaming any of the underscore-prefixed handlers stops it from
 * being called. _Destroy ends the sequence, drops the modal state and removes the popup through
 * UIController.
 */
using AssetBundles;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirstTurnBhv : UISeqControl
{
    public GameObject[] objDecks;
    public GameObject[] objCardDocks;
    public CardBehaviour[] cardBhvs;
    public GameObject[] objSocketDocks;
    public GameObject[] objSocketDocks2;
    public GameObject[] objCardCrashs;
    public UILabel[] names;

    public GameObject objEffFirstMark;

    private SocketMiniCardBhv[] mSocketMiniCards = new SocketMiniCardBhv[4];

    private int mUISeq;
    /// <summary>
    /// Seconds after SetCards until _Destroy runs.
    /// </summary>
    public float duration = 2.3f;
    /// <summary>
    /// Set by SetCards to the name of the player who goes first.
    /// </summary>
    public string firstname = string.Empty;
    /// <summary>
    /// Chooses the confirm sound delay in Start: 2 gives 3.1 s, 3 gives 3.2 s, any other count 3.4
    /// s.
    /// </summary>
    public int initCharCount = 2;

    // Use this for initialization
    void Start()
    {
        if (initCharCount == 2)
            Invoke("_PlayConfirmSound", 3.1f);
        else if (initCharCount == 3)
            Invoke("_PlayConfirmSound", 3.2f);
        else
            Invoke("_PlayConfirmSound", 3.4f);
    }

    private void _PlayConfirmSound()
    {
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.FirstTurnCardConfirm();
    }

	void _Destroy()
    {
        GameUIContext.tipController.HideGameTip();
        GameUIContext.RemoveUISequence(mUISeq);
        GameUIContext.DoModal = false;
        UIController.RemoveFirstTurnUI();
        RemainDecksBhv.Instance.Return();
    }

    private void ShowTip()
    {
    }

    private void EndTip()
    {
        GameUIContext.tipController.HideGameTip();
    }

    /// <summary>
    /// All lists are read in parallel with objDecks, so each needs at least objDecks.Length
    /// entries; first is the character id that goes first.
    /// </summary>
    public void SetCards(List<int> charIds, List<Card> cardObjs, List<int> totalSts, List<bool> activatedOpts, int first)
    {
        mUISeq = GameUIContext.AddUISequence(this, true);

        float maxDelay = 0.0f;

        for (int i = 0; i < objDecks.Length; i++)
        {
            cardBhvs[i].SetCard(cardObjs[i]);
            cardBhvs[i].SetFocusType(CardFocusType.Attack);

            // When a socket fired, its mini card is created now and the matching
            // _CardAnimationEndN is scheduled for when that deck's clip ends; only slots 0 to 3
            // have a handler.
            if (activatedOpts[i] && cardObjs[i].EquipSocket != null)
            {
                var obj = Util.AddChildLocal(objSocketDocks2[i], Resources.Load("card/SocketMiniCard") as GameObject);
                mSocketMiniCards[i] = obj.GetComponent<SocketMiniCardBhv>();

                mSocketMiniCards[i].SetCard(cardObjs[i].EquipSocket);
                mSocketMiniCards[i].TotalValue = totalSts[i];

                switch (i)
                {
                    case 0:
                        Invoke("_CardAnimationEnd1", objDecks[i].GetComponent<Animation>().clip.length);
                        break;
                    case 1:
                        Invoke("_CardAnimationEnd2", objDecks[i].GetComponent<Animation>().clip.length);
                        break;
                    case 2:
                        Invoke("_CardAnimationEnd3", objDecks[i].GetComponent<Animation>().clip.length);
                        break;
                    case 3:
                        Invoke("_CardAnimationEnd4", objDecks[i].GetComponent<Animation>().clip.length);
                        break;
                }
            }

            Character chr = GameContext.gameStage.GetCharacter(charIds[i]);
            if( GameContext.localCharacter != null && GameContext.localCharacter == chr)
            {
                // The local player's name is wrapped in an NGUI color tag so it stands out.
                names[i].text = string.Format("[D9BC67]{0}[-]", chr.Name);
            }
            else
            {
                names[i].text = chr.Name;
            }

            if (chr.Id == first)
            {
                bool firstTurnEff = false;
                // Only the next slot is compared, so the last slot never triggers the tie tip;
                // with the first player at slot 0 holding ST 5 and slot 1 also ST 5, the tie
                // effect and tip replace the win or lose tip.
                if (i < objDecks.Length - 1)
                {
                    // 무기 공격력 비교
                    if (cardObjs[i].GetST() == cardObjs[i + 1].GetST())
                    {
                        StartCoroutine(LoadTextEff(objCardDocks[i], "eff_battle_first"));
                        GameUIContext.tipController.ShowGameTip("firstturn_att_same");
                        firstTurnEff = true;
                    }
                }
                if (!firstTurnEff)
                {
                    if (GameContext.localCharacter != null && GameContext.localCharacter.Id == first)
                        GameUIContext.tipController.ShowGameTip("firstturn_win");
                    else
                        GameUIContext.tipController.ShowGameTip("firstturn_lose");
                }

                // Moves the first-player marker onto that dock, offset 50 right and 100 up.
                objEffFirstMark.transform.parent = objCardDocks[i].transform;
                objEffFirstMark.transform.localPosition = Vector3.right * 50.0f + Vector3.up * 100.0f;
                firstname = chr.Name;

                // Nulling the dock entry keeps _DeactiveCard from hiding the first player's card.
                objCardDocks.SetValue(null, i);
			}
			else
			{
				ParticleSystem ps = objCardCrashs[i].GetComponent<ParticleSystem>();
				if (ps != null)
				{
					// maxDelay takes the startDelay of the last non-first slot processed, or stays
					// 0 if there is none; _DeactiveCard fires after it.
					maxDelay = ps.startDelay;
					ps.gameObject.SetActive(true);
				}
			}
            // Staggers the open sounds: slot 0 at 0.5 s, slot 3 at 1.0 s.
            float delay = 0.5f + (i / 6f);
            Invoke("_PlayCardOpenSound", delay);
        }

        Invoke("_DeactiveCard", maxDelay);
        Invoke("_Destroy", duration);
    }

    IEnumerator LoadTextEff(GameObject parent, string strEff)
    {
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("texteff", strEff, typeof(GameObject));
        if (request == null)
            yield break;
        yield return StartCoroutine(request);
        GameObject effbase = request.GetAsset<GameObject>();
        Util.AddChildLocal(parent, effbase);
    }

    public override void OnActivation()
    {
        base.OnActivation();
        // The modal flag is set on activation rather than in SetCards, and cleared in _Destroy.
        GameUIContext.DoModal = true;
    }

    void _CardAnimationEnd1()
    {
        objSocketDocks[0].SetActive(true);

        if (mSocketMiniCards[0] != null)
        {
            // Animates slot 0's attack to the socket total over 0.6 s; the other three handlers do
            // the same for their slots.
            StartCoroutine(cardBhvs[0].ChangeSTStat_Coroutine(mSocketMiniCards[0].TotalValue, 0.6f));
        }
    }
    void _CardAnimationEnd2()
    {
        objSocketDocks[1].SetActive(true);

        if (mSocketMiniCards[1] != null)
        {
            StartCoroutine(cardBhvs[1].ChangeSTStat_Coroutine(mSocketMiniCards[1].TotalValue, 0.6f));
        }
    }
    void _CardAnimationEnd3()
    {
        objSocketDocks[2].SetActive(true);

        if (mSocketMiniCards[2] != null)
        {
            StartCoroutine(cardBhvs[2].ChangeSTStat_Coroutine(mSocketMiniCards[2].TotalValue, 0.6f));
        }
    }
    void _CardAnimationEnd4()
    {
        objSocketDocks[3].SetActive(true);

        if (mSocketMiniCards[3] != null)
        {
            StartCoroutine(cardBhvs[3].ChangeSTStat_Coroutine(mSocketMiniCards[3].TotalValue, 0.6f));
        }
    }

    void _PlayCardOpenSound()
    {
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.FirstTurnCardOpen();
    }

    void _DeactiveCard()
    {
        // Plays the slash sound and hides the card view under every dock still listed, which
        // excludes the first player's.
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.FirstTurnCardSlash();
        for (int i = 0; i < objCardDocks.Length; i++)
        {
            if (objCardDocks[i] == null)
                continue;

            objCardDocks[i].GetComponentInChildren<CardBehaviour>().gameObject.SetActive(false);
        }
    }
}
