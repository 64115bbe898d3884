/*
 * Plays a short, self-destroying battle cutscene between two creatures, driven by public fields
 * that must be filled in before Start runs. Start switches to battle music and launches three
 * coroutines that run side by side. CardBattleSequence is the main timeline. SocketAttackActivate
 * and SocketDefenseActivate read the same option and critical flags to raise the shown attack stat
 * and defense HP at the right moment. The timeline hides the zone's creature, shows both fighters,
 * plays their clash and hides the loser. It then restores the zone, reselects map music by turn
 * and wall state, and destroys its own GameObject. Time runs faster while the object is enabled.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CardBattleOtherBhv : MonoBehaviour
{
    public GameObject attackObj;
    public GameObject attackChangeObj;
    public GameObject attackCrashObj;
    public GameObject attDialog;

    public GameObject defenseObj;
    public GameObject defenseChangeObj;
    public GameObject defenseCrashObj;
    public GameObject defDialog;

    public GameObject battleEffObj;
    /// <summary>
    /// Indexed by outcome: 0 for an attacker-only critical, 1 for a defender-only critical, 2 when
    /// both sides crit, so it needs at least three entries.
    /// </summary>
    public GameObject[] battleCriticalEff;

    public BattleCreatureBhv attackBhv;
    public BattleCreatureBhv defenseBhv;

    public Card attackCard;
    public Card defenseCard;

    public ZoneInfo zoneInfo;

    public int attackSeq;
    public int defenseSeq;
    public bool attackWin;
    /// <summary>
    /// Final attack value to display. It is compared with attackCard.GetST() to decide whether an
    /// increase is animated, and the value 0 is applied directly by the main sequence.
    /// </summary>
    public int attackSt;
    public int defenseHP;

    public bool bAttOptActivated;
    public bool bDefOptActivated;
    public bool bAttCriticalActivated;
    public bool bDefCriticalActivated;

    public string atttalk;
    public string deftalk;
    public string resultatt;
    public string resultdef;

    public void Start()
    {
        //BGM재생
        AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_battle");
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.OtherBattle();

        StartCoroutine(CardBattleSequence());
        StartCoroutine(SocketAttackActivate());
        StartCoroutine(SocketDefenseActivate());
    }

    void OnEnable()
    {
        // Scaled time runs faster than real time while enabled, so every WaitForSeconds below
        // finishes sooner in real seconds. OnDisable, which also runs when Destroy removes the
        // object, puts it back to 1.
        Time.timeScale = 1.4444444f;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// The 2.7 s wait lands 0.7 s after the main sequence starts the item animation (0.1 + 1.9 =
    /// 2.0 s), so the socket lights up during that clip.
    /// </summary>
    IEnumerator SocketAttackActivate()
    {
        if (bAttOptActivated)
        {
            yield return new WaitForSeconds(2.7f);
            attackBhv.ActivateSocket();
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.SocketActivated();
            // Only increases are animated: with a base ST of 4 and attackSt 6 it changes to 6,
            // while equal or lower values leave the display untouched.
            if (attackSt > attackCard.GetST())
                attackBhv.ChangeStat(attackSt, 0.5f);
        }
        else if (bAttCriticalActivated && attackSt > attackCard.GetST())
        {
            // A critical without an option has no fixed delay; it polls each frame until
            // CardBattleSequence activates the creature after its 0.1 s wait, because ChangeStat
            // needs the creature shown.
            while (!attackBhv.gameObject.activeInHierarchy)
                yield return new WaitForEndOfFrame();

            attackBhv.ChangeStat(attackSt, 1.0f);
        }
    }
    IEnumerator SocketDefenseActivate()
    {
        if (bDefOptActivated)
        {
            yield return new WaitForSeconds(2.7f);
            defenseBhv.ActivateSocket();
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.SocketActivated();
            if (defenseHP > defenseCard.GetHP())
                defenseBhv.ChangeStat(defenseHP, 0.5f);
        }
        else if (bDefCriticalActivated && defenseHP > defenseCard.GetHP())
        {
            while (!defenseBhv.gameObject.activeInHierarchy)
                yield return new WaitForEndOfFrame();

            defenseBhv.ChangeStat(defenseHP, 1.0f);
        }
    }

    /// <summary>
    /// Main timeline of fixed waits totalling 7.5 s of scaled time (0.1 + 1.9 + 0.4 + 1.5 + 1.1 +
    /// 0.5 + 2.0), ending in self-destruction.
    /// </summary>
    IEnumerator CardBattleSequence()
    {
        yield return new WaitForSeconds(0.1f);

        zoneInfo.DeActivateCreature(true);
        zoneInfo.HighLight(false);

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.BattleCrowd(true);

        // The last argument marks this side as the attacker; the defender gets false.
        attackBhv.SetCard(attackSeq, attackCard, true);
        attackObj.SetActive(true);
        attackBhv.gameObject.SetActive(true);
        attackChangeObj.SetActive(true);

        defenseBhv.SetCard(defenseSeq, defenseCard, false);
        defenseObj.SetActive(true);
        defenseBhv.gameObject.SetActive(true);
        defenseChangeObj.SetActive(true);

        yield return new WaitForSeconds(1.9f);

        // The change effects stay up for 1.9 s before the fight animations start.
        attackChangeObj.SetActive(false);
        defenseChangeObj.SetActive(false);

        if (bAttOptActivated)
            attackObj.GetComponent<Animation>().Play("other_battle_atk_item");
        else
            attackObj.GetComponent<Animation>().Play("other_battle_atk");
        if (bDefOptActivated)
            defenseObj.GetComponent<Animation>().Play("other_battle_def_item");
        else
            defenseObj.GetComponent<Animation>().Play("other_battle_def");

        // Exactly one clash effect is shown; the combined critical takes priority over either
        // single one.
        if (bAttCriticalActivated && bDefCriticalActivated)
            battleCriticalEff[2].SetActive(true);
        else if (bAttCriticalActivated)
            battleCriticalEff[0].SetActive(true);
        else if (bDefCriticalActivated)
            battleCriticalEff[1].SetActive(true);
        else
            battleEffObj.SetActive(true);

        yield return new WaitForSeconds(0.4f);

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.OtherBattleAttack();

        yield return new WaitForSeconds(1.5f);

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.OtherBattleAttack();

        // A zero attack is set directly at 3.9 s into the timeline; positive increases are left to
        // SocketAttackActivate.
        if (attackSt == 0)
            attackBhv.ChangeStat(attackSt, 1.0f);

        yield return new WaitForSeconds(1.1f);

        if (bAttCriticalActivated || bDefCriticalActivated)
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.CriticalHit();
        }
        else
        {
            if (SceneSingleton<AudioController>.Instance != null)
                SceneSingleton<AudioController>.Instance.OtherBattleAttack();
        }

        yield return new WaitForSeconds(0.5f);

        // The loser's creature is hidden and its crash effect shown; the winner stays visible
        // until both containers close 2 s later.
        if (attackWin)
        {
            defenseBhv.gameObject.SetActive(false);
            defenseCrashObj.SetActive(true);
        }
        else
        {
            attackBhv.gameObject.SetActive(false);
            attackCrashObj.SetActive(true);
        }

        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.OtherBattleCrash();

        yield return new WaitForSeconds(2.0f);

        attackObj.SetActive(false);
        defenseObj.SetActive(false);

        // Gives the zone back its normal state after DeActivateCreature at the start.
        zoneInfo.Enabled();

        if (AppSingleton<BGMPlayer>.Instance != null)
        {
            // Past turn 20 the "_01" track variants are chosen, and red wall stages use their own
            // pair, so there are four possible tracks.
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

        // Destroying the object also fires OnDisable, which resets the time scale.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Loads the equip atlas from the "general" bundle and assigns it and the sprite name to spr.
    /// If no request is created it returns without touching the sprite.
    /// </summary>
    IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
    {
        UIAtlas equipAtlas = null;

        var request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
        if (request == null) yield break;

        yield return StartCoroutine(request);
        equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
        spr.atlas = equipAtlas;
        spr.spriteName = sprName;

        if (makePixelPerfect)
            spr.MakePixelPerfect();
    }
}
