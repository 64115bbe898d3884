/*
 * Runs the modal card-battle screen for one fight, using cards, final stats, flags, characters and
 * dialog text that the caller sets before OpenBattle. OpenBattle speeds up time, registers a UI
 * sequence, sets modal mode, plays battle music and starts RunBattle. RunBattle resets every
 * effect object, builds card views through InitCard, then starts CardBattleSequence. That timeline
 * shows both cards with a tip chosen by ShowTip, then plays socket and critical stat increases,
 * dialog bubbles, the clash, the loser's crash, and a win or lose banner seen from the local
 * player's side. Complete undoes the music, tip, UI sequence and modal state, then calls
 * CloseBattle, which frees cards and spawned objects and resets time.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CardBattleResult : UISeqControl
{
    protected static CardBattleResult _instance;
    /// <summary>
    /// Returns the cached instance, or searches the scene once when it is empty. Awake and
    /// OnDestroy keep the cache in step with the live object.
    /// </summary>
    public static CardBattleResult Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CardBattleResult)) as CardBattleResult;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public float PlayTime = 8.5f;

    public GameObject goBattle;

    public GameObject battleStart;
    public GameObject battleWin;
    public GameObject battleLose;

    public GameObject attack;
    public GameObject defense;
    public GameObject attDialog;
    public GameObject defDialog;

    /// <summary>
    /// Indexed by (int)Card.Grade, so there must be one entry for every grade value a card can
    /// have; the critical arrays follow the same rule.
    /// </summary>
    public GameObject[] objAttApearEff;
    public GameObject[] objDefApearEff;

    public GameObject[] objAttCriticalEff;
    public GameObject[] objDefCriticalEff;

    public GameObject attBuffEff;
    public GameObject defBuffEff;
    public GameObject attCrashEff;
    public GameObject defCrashEff;

    public GameObject battleEff;
    /// <summary>
    /// Index 0 is an attacker-only critical, 1 a defender-only critical and 2 both; the plain
    /// battleEff covers no critical.
    /// </summary>
    public GameObject[] battleCriticalEff;

    public GameObject attWarningEff;

    public GameObject objAttCardDock;
    public GameObject objDefCardDock;

    public CardBehaviour attCardBhv;
    public CardBehaviour defCardBhv;

    public GameObject objAttSocketDock;
    public GameObject objAttSocketDock2;
    public GameObject objDefSocketDock;
    public GameObject objDefSocketDock2;

    public UISprite localAttackSpr;
    public UISprite localDefenseSpr;

    public Card attackCard;
    public Card defenseCard;
    public bool attackWin;
    /// <summary>
    /// Final values after buffs. They are animated only when they exceed the card's base ST or HP.
    /// </summary>
    public int attackSt;
    public int defenseHP;

    public bool bAttOptActivated;
    public bool bDefOptActivated;
    public bool bAttCriticalActivated;
    public bool bDefCriticalActivated;

    public Character attacker;
    public Character defender;

    public ZoneInfo zoneInfo;

    public UILabel attName;
    public UILabel defName;

    /// <summary>
    /// These flags pick the result banner, sounds and tips. The attacker's flag is tested first,
    /// and when neither is set no banner or outcome tip appears.
    /// </summary>
    public bool attackIsLocal;
    public bool defenseIsLocal;

    public string atttalk;
    public string deftalk;
    public string resultatt;
    public string resultdef;

    /// <summary>
    /// Switches ShowTip to the sudden-attack tip set and swaps the defender-win sound.
    /// </summary>
    public bool bSuddenAttack;

    /// <summary>
    /// Created in InitCard only when the side's option is active and its card has an equipped
    /// socket, so they stay null otherwise; CloseBattle checks for that.
    /// </summary>
    private SocketMiniCardBhv attSocketCardBhv;
    private SocketMiniCardBhv defSocketCardBhv;

    /// <summary>
    /// Holds the win text effect once its asynchronous load finishes; it is null until then.
    /// </summary>
    private GameObject _textEff;

    public override void OnActivation()
    {
        base.OnActivation();
    }

    /// <summary>
    /// Handle returned by AddUISequence, which Complete must pass back to RemoveUISequence.
    /// </summary>
    private int mUISeq;

    public void OpenBattle()
    {
        // Faster scaled time shortens every WaitForSeconds in the sequence; CloseBattle resets it
        // to 1.
        Time.timeScale = 1.4444444f;
        mUISeq = GameUIContext.AddUISequence(this, true);
        GameUIContext.DoModal = true;

        //BGM재생
        AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_battle");

        goBattle.SetActive(true);
        StartCoroutine(RunBattle());
    }

    /// <summary>
    /// Returns both card views to UIController, destroys the socket mini cards and text effect if
    /// they exist, restores normal time and hides the battle root.
    /// </summary>
    private void CloseBattle()
    {
        SceneSingleton<UIController>.Instance.ReleaseCard(attCardBhv);
        SceneSingleton<UIController>.Instance.ReleaseCard(defCardBhv);
        if (attSocketCardBhv != null)
            Destroy(attSocketCardBhv.gameObject);
        if (defSocketCardBhv != null)
            Destroy(defSocketCardBhv.gameObject);
        if (_textEff != null)
        {
            Destroy(_textEff);
        }
        Time.timeScale = 1;
        goBattle.SetActive(false);
    }

    private IEnumerator RunBattle()
    {
        yield return new WaitForEndOfFrame();

        // Every effect is hidden first, so objects left active by an earlier battle on this reused
        // root start out hidden.
        battleStart.SetActive(false);
        battleWin.SetActive(false);
        battleLose.SetActive(false);

        attack.SetActive(false);
        defense.SetActive(false);
        attDialog.SetActive(false);
        foreach (GameObject cell in objAttApearEff)
            cell.SetActive(false);
        foreach (GameObject cell in objDefApearEff)
            cell.SetActive(false);
        foreach (GameObject cell in objAttCriticalEff)
            cell.SetActive(false);
        foreach (GameObject cell in objDefCriticalEff)
            cell.SetActive(false);
        attBuffEff.SetActive(false);
        defBuffEff.SetActive(false);
        attCrashEff.SetActive(false);
        defCrashEff.SetActive(false);
        battleEff.SetActive(false);
        foreach (GameObject cell in battleCriticalEff)
            cell.SetActive(false);
        attWarningEff.SetActive(false);

        objAttSocketDock.SetActive(false);
        objAttSocketDock2.SetActive(false);
        objDefSocketDock.SetActive(false);
        objDefSocketDock2.SetActive(false);

        // Must run before CardBattleSequence, which uses attCardBhv and defCardBhv immediately.
        InitCard();

        StartCoroutine(CardBattleSequence());
    }

    private void InitCard()
    {
        // Card views come from UIController and are handed back in CloseBattle.
        attCardBhv = SceneSingleton<UIController>.Instance.AddCard(objAttCardDock);
        if (bAttOptActivated && attackCard.EquipSocket != null)
        {
            // The socket mini card is parented under the second dock, while the first dock is what
            // the sequence shows when the option fires.
            GameObject obj = Util.AddChildLocal(objAttSocketDock2, Resources.Load("card/SocketMiniCard") as GameObject);
            attSocketCardBhv = obj.GetComponent<SocketMiniCardBhv>();
            attSocketCardBhv.SetCard(attackCard.EquipSocket);
        }

        defCardBhv = SceneSingleton<UIController>.Instance.AddCard(objDefCardDock);
        if (bDefOptActivated && defenseCard.EquipSocket != null)
        {
            GameObject obj = Util.AddChildLocal(objDefSocketDock2, Resources.Load("card/SocketMiniCard") as GameObject);
            defSocketCardBhv = obj.GetComponent<SocketMiniCardBhv>();
            defSocketCardBhv.SetCard(defenseCard.EquipSocket);
        }
        // The win text is loaded under battleWin whatever the outcome, so it is only seen if that
        // banner is activated.
        StartCoroutine(LoadTextEff(battleWin, "eff_card_battle_win"));
    }

    /// <summary>
    /// Loads a text effect from the "texteff" bundle and instantiates it under parent. A null
    /// request leaves _textEff unset.
    /// </summary>
    IEnumerator LoadTextEff(GameObject parent, string strEff)
    {
        var request = AssetBundles.AssetBundleManager.LoadAssetAsync("texteff", strEff, typeof(GameObject));
        if (request == null) yield break;

        yield return StartCoroutine(request);
        _textEff = Util.AddChildLocal(parent, request.GetAsset<GameObject>());
    }

    /// <summary>
    /// Picks one game tip from the base card stats, not the buffed attackSt and defenseHP. In a
    /// sudden attack, equal values such as ST 5 against HP 5 show the "same" tip only when RandInt
    /// returns 0; otherwise the outcome branches decide. In a normal battle, equal values always
    /// show it.
    /// </summary>
    private void ShowTip()
    {
        if (bSuddenAttack)
        {
            if (attackCard.GetST() == defenseCard.GetHP() && Util.RandInt(2) == 0)
            {
                GameUIContext.tipController.ShowGameTip("sudden_att_def_same");
            }
            else if (attackWin && attackIsLocal)
            {
                // Fortress zones have their own tips, and zone level 0 selects the "1" variant
                // while any other level selects "2".
                if (zoneInfo.IsFortress())
                {
                    if (zoneInfo.Level == 0)
                        GameUIContext.tipController.ShowGameTip("sudden_att_win_fortress1");
                    else
                        GameUIContext.tipController.ShowGameTip("sudden_att_win_fortress2");
                }
                else
                {
                    if (zoneInfo.Level == 0)
                        GameUIContext.tipController.ShowGameTip("sudden_att_win1");
                    else
                        GameUIContext.tipController.ShowGameTip("sudden_att_win2");
                }
            }
            else if (attackWin && defenseIsLocal)
            {
                if (zoneInfo.IsFortress())
                {
                    if (zoneInfo.Level == 0)
                        GameUIContext.tipController.ShowGameTip("sudden_def_lose_fortress1");
                    else
                        GameUIContext.tipController.ShowGameTip("sudden_def_lose_fortress2");
                }
                else
                {
                    if (zoneInfo.Level == 0)
                        GameUIContext.tipController.ShowGameTip("sudden_def_lose1");
                    else
                        GameUIContext.tipController.ShowGameTip("sudden_def_lose2");
                }
            }
            else if (!attackWin && attackIsLocal)
            {
                GameUIContext.tipController.ShowGameTip("sudden_att_lose");
            }
            else if (!attackWin && defenseIsLocal)
            {
                GameUIContext.tipController.ShowGameTip("sudden_def_win");
            }
        }
        else
        {
            // Unlike the sudden case, a tie in base stats always wins over the outcome tips here.
            if (attackCard.GetST() == defenseCard.GetHP())
            {
                GameUIContext.tipController.ShowGameTip("battle_att_def_same");
            }
            else if (attackWin && attackIsLocal)
            {
                // Tribe is tested before fortress, so a zone that reports both gets the tribe tip.
                if (zoneInfo.IsTribe())
                {
                    if (Util.RandInt(2) == 0)
                        GameUIContext.tipController.ShowGameTip("battle_att_tribe_win1");
                    else
                        GameUIContext.tipController.ShowGameTip("battle_att_tribe_win2");
                }
                else if (zoneInfo.IsFortress())
                {
                    GameUIContext.tipController.ShowGameTip("battle_att_fortress_win");
                }
                else
                {
                    int rnd = Util.RandInt(2);
                    if (rnd == 0)
                        GameUIContext.tipController.ShowGameTip("battle_att_win1");
                    else
                        GameUIContext.tipController.ShowGameTip("battle_att_win2");
                }
            }
            else if (attackWin && defenseIsLocal)
            {
                if (zoneInfo.IsFortress())
                {
                    GameUIContext.tipController.ShowGameTip("battle_def_fortress_lose");
                }
                else
                {
                    GameUIContext.tipController.ShowGameTip("battle_def_lose1");
                }
            }
            else if (!attackWin && attackIsLocal)
            {
                if (zoneInfo.IsTribe())
                {
                    if (Util.RandInt(2) == 0)
                        GameUIContext.tipController.ShowGameTip("battle_att_tribe_lose1");
                    else
                        GameUIContext.tipController.ShowGameTip("battle_att_tribe_lose2");
                }
                else if (zoneInfo.IsFortress())
                {
                    GameUIContext.tipController.ShowGameTip("battle_att_fortress_lose");
                }
                else
                {
                    if (Util.RandInt(2) == 0)
                        GameUIContext.tipController.ShowGameTip("battle_att_lose1");
                    else
                        GameUIContext.tipController.ShowGameTip("battle_att_lose2");
                }
            }
            else if (!attackWin && defenseIsLocal)
            {
                if (zoneInfo.IsFortress())
                {
                    GameUIContext.tipController.ShowGameTip("battle_def_fortress_win");
                }
                else
                {
                    GameUIContext.tipController.ShowGameTip("battle_def_win1");
                }
            }
        }
    }

    /// <summary>
    /// Main presentation timeline. Fixed waits and clip lengths set the pacing, and stat increases
    /// are awaited in turn, so their durations push back everything after them.
    /// </summary>
    private IEnumerator CardBattleSequence()
    {
        battleStart.SetActive(true);
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.BattleCrowd(true);

        attCardBhv.SetCard(attackCard);
        // The resistance shown comes from the zone's race compared with the attacking card's race;
        // the defender card gets no resistance here.
        attCardBhv.SetResistance(
            GameContext.gameStage.GetZoneResistance(zoneInfo.Race, attackCard.Race)
        );
        attack.SetActive(true);
        // The entrance effect matches the card grade.
        objAttApearEff[(int)attackCard.Grade].SetActive(true);
        attack.GetComponent<Animation>().Play("attack_in_05");
        attName.text = attacker.Name;
        localAttackSpr.enabled = attackIsLocal;

        defCardBhv.SetCard(defenseCard);
        defense.SetActive(true);
        objDefApearEff[(int)defenseCard.Grade].SetActive(true);
        defense.GetComponent<Animation>().Play("defense_in_05");
        defName.text = defender.Name;
        localDefenseSpr.enabled = defenseIsLocal;

        // The tip is shown at the start, while the cards are still entering.
        ShowTip();
        //최초 카드상황 표시

        yield return new WaitForSeconds(25f / 30f);

        // Sounds after 25/30 s, and the stat focus follows 5/30 s later, so it comes exactly 1.0 s
        // in.
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.FirstTurnCardOpen();

        yield return new WaitForSeconds(5f / 30f);

        // Buff effects first reflect buffs already on the cards; the socket and critical steps may
        // turn them on later.
        if (attackCard.HasSTBuff())
            attBuffEff.SetActive(true);
        if (defenseCard.HasHPBuff())
            defBuffEff.SetActive(true);

        attCardBhv.SetFocusType(CardFocusType.Attack);
        attCardBhv.SetStatVisible(CardFocusType.Attack, 0f);
        defCardBhv.SetFocusType(CardFocusType.Defense);
        defCardBhv.SetStatVisible(CardFocusType.Defense, 0f);

        yield return new WaitForSeconds(0.5f);

        //기본기술 활성화
        if (bAttOptActivated && bDefOptActivated)
        {
            // With both options active, the two increases run one after the other at 0.8 s each,
            // shorter than the 1.0 s used when only one side has an option.
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.SocketActivated();
            objAttSocketDock.SetActive(true);
            objDefSocketDock.SetActive(true);

            if (attackSt > attackCard.GetST())
            {
                // The buff effect is turned on only if it isn't already showing.
                if (!attBuffEff.activeInHierarchy)
                    attBuffEff.SetActive(true);
                yield return StartCoroutine(attCardBhv.ChangeSTStat_Coroutine(attackSt, 0.8f));
            }
            if (defenseHP > defenseCard.GetHP())
            {
                if (!defBuffEff.activeInHierarchy)
                    defBuffEff.SetActive(true);
                yield return StartCoroutine(defCardBhv.ChangeHPStat_Coroutine(defenseHP, 0.8f));
            }
            yield return new WaitForSeconds(0.4f);
        }
        else if (bAttOptActivated)
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.SocketActivated();
            objAttSocketDock.SetActive(true);

            if (attackSt > attackCard.GetST())
            {
                if (!attBuffEff.activeInHierarchy)
                    attBuffEff.SetActive(true);
                yield return StartCoroutine(attCardBhv.ChangeSTStat_Coroutine(attackSt, 1.0f));
            }
            yield return new WaitForSeconds(1.0f);
        }
        else if (bDefOptActivated)
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.SocketActivated();
            objDefSocketDock.SetActive(true);

            if (defenseHP > defenseCard.GetHP())
            {
                if (!defBuffEff.activeInHierarchy)
                    defBuffEff.SetActive(true);
                yield return StartCoroutine(defCardBhv.ChangeHPStat_Coroutine(defenseHP, 1.0f));
            }
            yield return new WaitForSeconds(1.0f);
        }

        //크리티컬
        if (bAttCriticalActivated)
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.CriticalStart();
            objAttCriticalEff[(int)attackCard.Grade].SetActive(true);
            // An increase is animated here only if the option block didn't already do it. With
            // both option and critical on, the critical shows just its effect.
            if (!bAttOptActivated && attackSt > attackCard.GetST())
            {
                if (!attBuffEff.activeInHierarchy)
                    attBuffEff.SetActive(true);
                yield return StartCoroutine(attCardBhv.ChangeSTStat_Coroutine(attackSt, 1.0f));
            }
        }
        if (bDefCriticalActivated)
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.CriticalStart();
            objDefCriticalEff[(int)defenseCard.Grade].SetActive(true);
            if (!bDefOptActivated && defenseHP > defenseCard.GetHP())
            {
                if (!defBuffEff.activeInHierarchy)
                    defBuffEff.SetActive(true);
                yield return StartCoroutine(defCardBhv.ChangeHPStat_Coroutine(defenseHP, 1.0f));
            }
        }

        // The attacker's line appears 0.5 s before the defender's.
        attDialog.SetActive(true);
        attDialog.GetComponentInChildren<UILabel>().text = atttalk;
        attDialog.GetComponent<Animation>().Play("speechBubble");

        yield return new WaitForSeconds(0.5f);

        defDialog.SetActive(true);
        defDialog.GetComponentInChildren<UILabel>().text = deftalk;
        defDialog.GetComponent<Animation>().Play("speechBubble");

        // This wait is derived from the defense intro clip length minus 1.5 s, so the clash timing
        // follows that clip.
        yield return new WaitForSeconds(defense.GetComponent<Animation>()["defense_in_05"].length - 1.5f);

        attack.GetComponent<Animation>().Play("battle_01");
        defense.GetComponent<Animation>().Play("battle_01");

        if (bAttCriticalActivated && bDefCriticalActivated)
            battleCriticalEff[2].SetActive(true);
        else if (bAttCriticalActivated)
            battleCriticalEff[0].SetActive(true);
        else if (bDefCriticalActivated)
            battleCriticalEff[1].SetActive(true);
        else
            battleEff.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        if (bAttCriticalActivated || bDefCriticalActivated)
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.CriticalHit();
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.BattleAttack(attackWin);
        }

        // Waits for the rest of battle_01 after the 0.2 s already spent, so the crash follows the
        // end of the clip.
        yield return new WaitForSeconds(defense.GetComponent<Animation>()["battle_01"].length - 0.2f);

        // The loser's card and local marker are hidden, and only the winner speaks its result
        // line.
        if (attackWin)
        {
            defCardBhv.gameObject.SetActive(false);
            localDefenseSpr.enabled = false;
            defCrashEff.SetActive(true);

            attDialog.SetActive(true);
            attDialog.GetComponentInChildren<UILabel>().text = resultatt;
            attDialog.GetComponent<Animation>().Play("speechBubble");
        }
        else
        {
            attCardBhv.gameObject.SetActive(false);
            localAttackSpr.enabled = false;
            attCrashEff.SetActive(true);

            defDialog.SetActive(true);
            defDialog.GetComponentInChildren<UILabel>().text = resultdef;
            defDialog.GetComponent<Animation>().Play("speechBubble");
        }

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.BattleResult();

        // The attacker's crash particle duration sets this wait for both outcomes.
        yield return new WaitForSeconds(attCrashEff.GetComponent<ParticleSystem>().main.duration);

        objAttSocketDock.SetActive(false);
        objDefSocketDock.SetActive(false);

        attack.SetActive(false);
        defense.SetActive(false);

        // The banner is chosen from the local player's view. For example, with attackWin false and
        // defenseIsLocal true, the win banner shows, and the sudden-defense sound plays when
        // bSuddenAttack is set.
        if (attackWin && attackIsLocal)
        {
            battleWin.SetActive(true);

            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.BattleWin();

            if (SceneSingleton<VoiceAudioController>.Instance != null)
                SceneSingleton<VoiceAudioController>.Instance.BattleWin();
        }
        else if (attackWin && defenseIsLocal)
        {
            battleLose.SetActive(true);

            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.BattleLose();
            if (SceneSingleton<VoiceAudioController>.Instance != null)
                SceneSingleton<VoiceAudioController>.Instance.BattleLose();

        }
        else if (!attackWin && attackIsLocal)
        {
            battleLose.SetActive(true);

            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.BattleLose();
            if (SceneSingleton<VoiceAudioController>.Instance != null)
                SceneSingleton<VoiceAudioController>.Instance.BattleLose();

        }
        else if (!attackWin && defenseIsLocal)
        {
            battleWin.SetActive(true);

            if (SceneSingleton<AudioController>.Instance != null)
            {
                if (bSuddenAttack)
                    SceneSingleton<AudioController>.Instance.SuddenDefenseWin();
                else
                    SceneSingleton<AudioController>.Instance.BattleWin();
            }

            if (SceneSingleton<VoiceAudioController>.Instance != null)
                SceneSingleton<VoiceAudioController>.Instance.BattleWin();

        }

        // The lose banner's clip length sets this wait even when the win banner is the one shown.
        yield return new WaitForSeconds(battleLose.GetComponent<Animation>()["battle_lose_01"].length);

        Complete();
    }

    /// <summary>
    /// Ends the battle. It restores map music, ends the crowd sound, hides the tip, unregisters the
    /// UI sequence, leaves modal mode, clears the battle and camera references, then tears down the
    /// screen through CloseBattle.
    /// </summary>
    public void Complete()
    {
        if (AppSingleton<BGMPlayer>.Instance != null)
        {
            // Past turn 20 the "_01" variants are chosen, and red wall stages use their own pair.
            if (GameContext.gameStage.GetCurrentTurn() > 20)
            {
                if (GameContext.gameStage.isRedWall)
                {
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_redwall_01");
                }
                else
                {
                    AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_game_01");
                }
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
        GameUIContext.RemoveUISequence(mUISeq);
        GameUIContext.DoModal = false;
        GameUIContext.cardBattle = null;
        if (GameContext.cameraController != null)
            GameContext.cameraController.SetTarget(null, false);
        CloseBattle();
    }
}
