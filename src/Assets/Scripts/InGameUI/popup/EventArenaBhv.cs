/*
 * Runs a modal card duel in which up to four players' cards are compared by attack in the attack
 * arena or by health in the defense arena, then animates the result and tears itself down. Start
 * registers the popup as a modal UI sequence, creates the card views, switches to arena music and
 * plays the intro. Callers then fill slots with SetBattleInfo, one call per character, and finish
 * with SetBattleEnd, which picks a tip and starts the battle coroutine that ends in Complete.
 * Every per-slot array is indexed by the character's PosIndex, and the raised Time.timeScale while
 * enabled shortens every scaled wait here.
 */
using AssetBundles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventArenaBhv : UISeqControl
{
    /// <summary>
    /// 무기 카드 아레나
    /// </summary>
    public const ushort ARENA_TYPE_ATTACK = 0;

    /// <summary>
    /// 방어구 카드 아레나
    /// </summary>
    public const ushort ARENA_TYPE_DEFENSE = 1;

    /// <summary>
    /// 아레나 종류
    /// </summary>
    public enRaceType BattleRaceType;
    /// <summary>
    /// Selects which stat is shown and animated (ARENA_TYPE_ATTACK or ARENA_TYPE_DEFENSE) and also
    /// indexes arenaStarts, so that array needs an entry for each type used.
    /// </summary>
    public ushort arenaType;

    public GameObject[] arenaStarts;

    public GameObject[] cardPos;
    public GameObject[] cardCracks;
    public GameObject[] cardCrashes;
    public GameObject battleEff;

    public GameObject[] objCardDocks;
    public GameObject[] objSocketDocks;
    public GameObject[] objSocketDocks2;

    /// <summary>
    /// One view per slot, created in InitCard from objCardDocks; Start, OnDestroy and the battle
    /// coroutine walk indices 0 to 3, so four docks are expected.
    /// </summary>
    public CardBehaviour[] cardBhvs;
    /// <summary>
    /// Holds a socket mini card only for slots whose socket option fired in SetBattleInfo; a
    /// non-null entry is what makes the battle coroutine show that slot's socket dock and animate
    /// its stat.
    /// </summary>
    private SocketMiniCardBhv[] mSocketMiniCards = new SocketMiniCardBhv[4];

    public GameObject win;
    public GameObject lose;

    /// <summary>
    /// Character ids of the defeated, stored by SetBattleEnd and read after the attack animation to
    /// crash their cards and choose the win or lose banner.
    /// </summary>
    private List<int> mLosers;

    private int mUISeq;
    // Use this for initialization
	void Start ()
    {
        // Registered first so the sequence id is available to Complete, which removes it.
        mUISeq = GameUIContext.AddUISequence(this, true);
        GameUIContext.DoModal = true;
        InitCard();

        if (GameUIContext.timer != null)
            GameUIContext.timer.SetPosition(TimerPosition.CardDeck);
        
        AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_arena");
        
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.BattleCrowd(true);

        for (int i = 0; i < 4; i++)
        {
            // Blanks all four slots; slots that SetBattleInfo never fills stay empty and are
            // skipped by the battle coroutine.
            cardBhvs[i].SetCardId(-1);
        }
        StartCoroutine(EventArenaStart_Coroutine());
	}

    void OnDestroy()
    {
        for (int i = 0; i < 4; i++)
        {
            // Hands back the four card views that InitCard obtained from UIController.
            SceneSingleton<UIController>.Instance.ReleaseCard(cardBhvs[i]);
        }
    }

    void OnEnable()
    {
		// Game time runs about 1.44 times faster while this popup is enabled, so every
		// WaitForSeconds here is shorter in real time; the final 1.5 s pause, for example, lasts
		// about 1.04 s.
		Time.timeScale = 1.4444444f;
    }

    void OnDisable()
    {
        // Restores normal speed; Destroy in Complete disables the object, so this also runs on
        // teardown.
        Time.timeScale = 1.0f;
    }
	
    public override void OnActivation()
    {
        base.OnActivation();
    }

    private void InitCard()
    {
        
        for (int i = 0; i < objCardDocks.Length; i++)
        {
            cardBhvs[i] = SceneSingleton<UIController>.Instance.AddCard(objCardDocks[i]);
            // Makes the stat label that is not compared fully transparent (alpha 0) so only the
            // compared stat is visible.
            if (arenaType == ARENA_TYPE_ATTACK)
                cardBhvs[i].lbDef.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            else if (arenaType == ARENA_TYPE_DEFENSE)
                cardBhvs[i].lbAtt.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        // Preloads the win text effect into the win object, which stays hidden until the battle
        // coroutine activates it.
        StartCoroutine(LoadTextEff(win, "eff_card_battle_win"));
    }

    IEnumerator LoadTextEff(GameObject parent, string strEff)
    {
        // Loads the named prefab from the texteff asset bundle asynchronously; a null request ends
        // the coroutine without adding anything, otherwise the loaded prefab is added as a child
        // of parent.
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("texteff", strEff, typeof(GameObject));
        if (request == null)
            yield break;
        yield return StartCoroutine(request);
        GameObject effbase = request.GetAsset<GameObject>();
        Util.AddChildLocal(parent, effbase);
    }

    /// <summary>
    /// Shows at most one tip, chosen in priority order: a tie between the winning score and another
    /// player's compared stat, then a local win with a win count, a plain local win, a loss with a
    /// win count, and a plain loss.
    /// </summary>
    private void ShowTip(int winCharId, int nWinCount, int nScore)
    {
        CardBehaviour firstWinCard = null; // 선두 승자 카드
        bool tieAtt = false; // 무기 공격력 같음
        bool tieDef = false; // 방어구 체력 같음
        foreach (var cardBhv in cardBhvs)
        {
            Card card = cardBhv.GetCard();

            // The tie check compares the winning score with every other player's card; with nScore
            // 7, any non-winning card whose ST (attack arena) or HP (defense arena) is 7 sets the
            // tie flag.
            if (card != null && card.OwnerID != winCharId)
            {
                if (arenaType == ARENA_TYPE_ATTACK)
                {
                    if (nScore == card.GetST())
                        tieAtt = true;
                }
                else if (arenaType == ARENA_TYPE_DEFENSE)
                {
                    if (nScore == card.GetHP())
                        tieDef = true;
                }
            }

            // Remembers the winner's card view; if more than one matches, the last one found in
            // slot order is kept.
            if (card != null && card.OwnerID == winCharId)
                firstWinCard = cardBhv;
        }
        // A tie takes precedence over win and loss tips and marks the winner's dock with the
        // first-place effect, whoever the local player is.
        if (tieAtt) // 무기 공격력 같음
        {
            if (firstWinCard != null)
                StartCoroutine(LoadTextEff(firstWinCard.transform.parent.gameObject, "eff_battle_first"));
            GameUIContext.tipController.ShowGameTip("arena_att_same");
        }
        else if (tieDef) // 방어구 체력 같음
        {
            if (firstWinCard != null)
                StartCoroutine(LoadTextEff(firstWinCard.transform.parent.gameObject, "eff_battle_first"));
            GameUIContext.tipController.ShowGameTip("arena2_def_same");
        }
        else if (GameContext.localCharacter != null && winCharId == GameContext.localCharacter.Id && nWinCount > 0)
        {
            if (arenaType == ARENA_TYPE_ATTACK)
                GameUIContext.tipController.ShowGameTip("arena_win_consequence");
            else if (arenaType == ARENA_TYPE_DEFENSE)
                GameUIContext.tipController.ShowGameTip("arena2_win_consequence");
        }
        else if (GameContext.localCharacter != null && winCharId == GameContext.localCharacter.Id)
        {
            if (arenaType == ARENA_TYPE_ATTACK)
            {
                if (Util.RandInt(2) == 0)
                    GameUIContext.tipController.ShowGameTip("arena_win1");
                else
                    GameUIContext.tipController.ShowGameTip("arena_win2");
            }
            else if (arenaType == ARENA_TYPE_DEFENSE)
            {
                if (Util.RandInt(2) == 0)
                    GameUIContext.tipController.ShowGameTip("arena2_win1");
                else
                    GameUIContext.tipController.ShowGameTip("arena2_win2");
            }
        }
        else if (nWinCount > 0)
        {
            if (arenaType == ARENA_TYPE_ATTACK)
                GameUIContext.tipController.ShowGameTip("arena_lose_consequence");
            else if (arenaType == ARENA_TYPE_DEFENSE)
                GameUIContext.tipController.ShowGameTip("arena2_lose_consequence");
        }
        else
        {
            if (arenaType == ARENA_TYPE_ATTACK)
                GameUIContext.tipController.ShowGameTip("arena_lose");
            else if (arenaType == ARENA_TYPE_DEFENSE)
                GameUIContext.tipController.ShowGameTip("arena2_lose");
        }
    }

    IEnumerator EventArenaStart_Coroutine()
    {
        // Shows the intro object for this arena type and waits out its arena_start clip.
        arenaStarts[arenaType].SetActive(true);
        yield return new WaitForSeconds(arenaStarts[arenaType].GetComponent<Animation>()["arena_start"].length);
        yield break;
    }

    public void SetBattleInfo(int chrId, Card card, int totalSt, bool bOptionActivated)
    {
        // The slot is the character's board position, not the order in which SetBattleInfo is
        // called.
        Character chr = GameContext.gameStage.GetCharacter(chrId);
        int index = chr.PosIndex;

        if(card != null)
        {
            cardBhvs[index].SetCard(card);
            if (arenaType == ARENA_TYPE_ATTACK)
                cardBhvs[index].SetFocusType(CardFocusType.Attack);
            else if (arenaType == ARENA_TYPE_DEFENSE)
                cardBhvs[index].SetFocusType(CardFocusType.Defense);

            // A mini card is spawned only when the option fired and the card has an equipped
            // socket; its TotalValue is the stat the battle coroutine later animates to, used as
            // HP in the defense arena.
            if (bOptionActivated && card.EquipSocket != null)
            {
                var obj = Util.AddChildLocal(objSocketDocks2[index], Resources.Load("card/SocketMiniCard") as GameObject);
                mSocketMiniCards[index] = obj.GetComponent<SocketMiniCardBhv>();

                mSocketMiniCards[index].SetCard(card.EquipSocket);
                mSocketMiniCards[index].TotalValue = totalSt;
            }
        }
        else
        {
            // A null card leaves the slot empty.
            cardBhvs[index].SetCardId(-1);
        }
    }

    public void SetBattleEnd(int winner, List<int> losers, int wincount, int score)
    {
        // Losers are stored before the coroutine starts, since it reads mLosers after its
        // animations.
        mLosers = losers;
        ShowTip(winner, wincount, score);
        StartCoroutine(EventArenaBattle_Coroutine());
    }

    IEnumerator EventArenaBattle_Coroutine()
    {
        // A slot counts as occupied if it has a valid card id or a card object; empty slots get no
        // entry animation, and clip names are built as 01 to 04, so i = 2 plays
        // arena_attack_in_03.
        for (int i = 0; i < 4; i++)
        {
            if (!ItemInfo.IsValid(cardBhvs[i].cardId) && cardBhvs[i].card == null)
                continue;
            cardPos[i].SetActive(true);
            cardPos[i].GetComponent<Animation>().Play("arena_attack_in_" + (i + 1).ToString("D2"));
            cardCracks[i].SetActive(true);
        }

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.ArenaCardOpen();
        yield return new WaitForSeconds(0.5f);

        // Keeps the socket sound to a single play however many slots have sockets.
        bool bSocketActivated = false; // 강화 소리가 한번만

        for (int i = 0; i < 4; i++)
        {
            if (mSocketMiniCards[i] != null)
            {
                if (!bSocketActivated && SceneSingleton<AudioController>.Instance != null) // 최초 홀에서 강화효과 발동시 강화재료 발동 소리
                    SceneSingleton<AudioController>.Instance.SocketActivated();
                
                bSocketActivated = true;
                objSocketDocks[i].SetActive(true);
                if (arenaType == ARENA_TYPE_ATTACK)
                {
                    // Each stat change is awaited before the next slot starts, so socket slots
                    // animate one after another, 0.4 s each.
                    yield return StartCoroutine(cardBhvs[i].ChangeSTStat_Coroutine(mSocketMiniCards[i].TotalValue, 0.4f));
                }
                else if (arenaType == ARENA_TYPE_DEFENSE)
                {
                    yield return StartCoroutine(cardBhvs[i].ChangeHPStat_Coroutine(mSocketMiniCards[i].TotalValue, 0.4f));
                }
            }
        }

        if (bSocketActivated)
            yield return new WaitForSeconds(0.5f);

        // Waits out the rest of slot 3's entry clip, less the 0.5 s already spent; time spent on
        // sockets is added on top, not subtracted.
        yield return new WaitForSeconds(cardPos[3].GetComponent<Animation>()["arena_attack_in_04"].length - 0.5f);

        for (int i = 0; i < 4; i++)
        {
            if (!ItemInfo.IsValid(cardBhvs[i].cardId) && cardBhvs[i].card == null)
                continue;
            cardPos[i].GetComponent<Animation>().Play("arena_attack_" + (i + 1).ToString("D2"));
        }

        battleEff.SetActive(true);
        yield return new WaitForSeconds(0.6f);

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.ArenaCardBattle();
        // Waits for the rest of the attack clip after the 0.6 s already spent, using slot 0's clip
        // as the reference length.
        yield return new WaitForSeconds(cardPos[0].GetComponent<Animation>()["arena_attack_01"].length - 0.6f);

        // Each loser's slot comes from its PosIndex; its card is hidden and replaced by the crash
        // effect.
        for (int i = 0; i < mLosers.Count; i++)
        {
            Character chr = GameContext.gameStage.GetCharacter(mLosers[i]);
            int index = chr.PosIndex;

            cardBhvs[index].gameObject.SetActive(false);
            cardCrashes[index].SetActive(true);
        }

        if (bSocketActivated)
        {
            for (int i = 0; i < 4; i++)
            {
                if (mSocketMiniCards[i] != null)
                {
                    objSocketDocks[i].SetActive(false);
                }
            }
        }

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.ArenaCardSlash();
        // Slot 0's crash particle duration sets the pause for all crashes.
        yield return new WaitForSeconds(cardCrashes[0].GetComponent<ParticleSystem>().duration);

        // The lose banner shows only if the local player is among the losers; anyone else,
        // including a missing local character, sees the win banner.
        if (GameContext.localCharacter != null && mLosers.Contains(GameContext.localCharacter.Id))
        {
            lose.SetActive(true);
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.BattleLose();
        }
        else
        {
            win.SetActive(true);
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.BattleWin();
        }

        yield return new WaitForSeconds(1.5f);

        Complete();
    }

    public void Complete()
    {
        if (AppSingleton<BGMPlayer>.Instance != null)
        {
            // Restores game music: after turn 20 the _01 tracks play, otherwise the base tracks,
            // each chosen by isRedWall.
            if (GameContext.gameStage.GetCurrentTurn() > 20)
            {
                if (GameContext.gameStage.isRedWall)
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_redwall_01");
                else
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_game_01");
            }
            else
            {
                if (GameContext.gameStage.isRedWall)
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_redwall");
                else
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_game");
            }
        }

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.BattleCrowd(false);

        GameUIContext.tipController.HideGameTip();
        // Undoes Start's registration and modal state and clears the global reference before the
        // object is destroyed, which also triggers OnDestroy and OnDisable.
        GameUIContext.RemoveUISequence(mUISeq);
        GameUIContext.DoModal = false;
        GameUIContext.eventArena = null;
        Destroy(gameObject);
    }
}
