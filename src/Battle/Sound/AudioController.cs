/*
 * Plays the battle scene's sound effects through the shared AudioPlayer, both in reaction to
 * server packets and on direct calls from game code. The clips are serialized fields grouped by
 * game area. Most calls play one clip once at the origin, and a few loop until a paired call stops
 * them. On Init the singleton registers as a packet listener when NetworkSystem is awake, and
 * OnPacket routes notifications to the handlers. On destruction it unloads the "sound" asset
 * bundle and unregisters. Five zone-effect sounds keep their last AudioSource, so a repeat request
 * is dropped while the earlier one is still playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

//------------------------------------------------------------------------------

public class AudioController : SceneSingleton<AudioController>, UIPacketControl
{
    /// <summary>
    /// The public clips below are serialized on the scene object, not assigned in code.
    /// receiveCards is played once by CreateCardDecks, and downInitCards by GetDownInitDecks.
    /// </summary>
    public AudioClip receiveCards;              //	카드 10장 받기
    public AudioClip downInitCards;             //	카드 10장 받기
    /// <summary>
    /// cardChoice is the one card clip passed through the single-argument Play overload
    /// (SelectCard). The deck clips below go through the positioned overload with PlayMode.Once.
    /// </summary>
    public AudioClip cardChoice;                //	카드 고를때 동그라미 굴려지는소리
    public AudioClip receiveOneCard;            //	카드 한장 배치되는 소리
    public AudioClip cardDeckChoice;            //	덱에서 카드박스 선택
    public AudioClip cardDeckDown;              //	카드덱이 닫힐때
    public AudioClip cardDeckUp;                //	카드덱이 열릴때

    //------------------------------------------------------------------------------
    //	Result
    //------------------------------------------------------------------------------
    public AudioClip resultMonopolyFortressWin;         //  요새독점승리
    /// <summary>
    /// The six monopoly clips form win/lose pairs, picked by the bool passed to
    /// ResultMonopolyFortress, ResultMonopolyRegion and ResultUnity. Each is played through the
    /// single-argument Play overload.
    /// </summary>
    public AudioClip resultMonopolyFortressLose;        //  요새독점실패    11111
    public AudioClip resultMonopolyRegionWin;           //  전선독점승리
    public AudioClip resultMonopolyRegionLose;          //  전선독점실패    11111
    public AudioClip resultMonopolyUnityWin;            //  집결지독점승리
    public AudioClip resultMonopolyUnityLose;           //  집결지독점실패  11111
    /// <summary>
    /// resultNormalWin and resultNormalLose are picked by ResultNormal(isWin), the same way as the
    /// monopoly pairs above.
    /// </summary>
    public AudioClip resultNormalWin;                   //  승리
    public AudioClip resultNormalLose;                  //  패배
    /// <summary>
    /// resultWin and resultLose are picked by ResultWindow, and resultMonopoly is played by
    /// ResultMonopoly. resultReward loops from ResultUpdateCount(true) until
    /// ResultUpdateCount(false) stops it.
    /// </summary>
    public AudioClip resultWin;                         //  승리종이
    public AudioClip resultLose;                        //  패배종이
    public AudioClip resultMonopoly;                    //  독점달성(종이)
    public AudioClip resultReward;                      //  보상나타나는소리
//------------------------------------------------------------------------------
    //	전장카드
    //------------------------------------------------------------------------------
    public AudioClip zoneOccupy;                    //	점령되는소리      2222
    public AudioClip zoneChangeCard;                //	땅 카드 변경    2222
    /// <summary>
    /// These three first-turn clips are played in turn by FirstTurnCardOpen, FirstTurnCardSlash and
    /// FirstTurnCardConfirm.
    /// </summary>
    public AudioClip firstCardOpen;                 //  첫턴 카드 오픈
    public AudioClip firstCardBattle;               //  카드 승패 갈릴시
    public AudioClip firstCardConfirm;              //  카드 뒤집고 최종 결과가 나왔을때

    //------------------------------------------------------------------------------
    //	Dice
    //------------------------------------------------------------------------------
    public AudioClip diceRollUp;                    //  주사위 던질때(시작)    3333
    public AudioClip diceRollDown;                  //  주사위 던질때(제어)    3333
    /// <summary>
    /// DiceDrop plays two entries of this array together, and they are distinct whenever it holds
    /// more than one clip.
    /// </summary>
    public AudioClip[] diceDrop;                    //  주사위 놓을때          3333
    public AudioClip diceDouble;                    //  주사위 더블 나왔을때     3333
    public AudioClip diceControl;                   //  주사위 굴릴때(현재안)                        21 : 주사위 정지(멈출시 소리)    3333    3333
    public AudioClip diceThrow;                     //  주사위 던질때             25 : 주사위 굴림                 3333  3333

    //------------------------------------------------------------------------------
    //	Recruit
    //------------------------------------------------------------------------------
    public AudioClip recruitArrived;                //                      11 : 용병도착(-궁수)    4444
    public AudioClip recruitSelect;                 //                      13 : 용병영입선택    4444
    public AudioClip recruitReceiveGood;            //                      14 : 용병영입성공    4444
    public AudioClip recruitReceiveBad;             //                      15 : 용병영입실패    4444

    //------------------------------------------------------------------------------
    //	Altar
    //------------------------------------------------------------------------------
    public AudioClip altarArrived;                  //                      22 : 제단도착(-건물5)    7777
    public AudioClip altarBumperYear;               //                      16 : 제단풍년     7777
    public AudioClip altarEpidemic;					//					   18 : 제단전염병, 지진    7777
    public AudioClip altarLightning;				//					   17 : 제단낙뢰        7777
    public AudioClip altarOrthoptera;               //                      19 : 제단메뚜기, 홍수    7777

    //------------------------------------------------------------------------------
    //	Altar2
    //------------------------------------------------------------------------------
    public AudioClip altar2Arrived;                 //                      32 : 제단2도착(-건물5)    8888
    public AudioClip altar2Wind;                    //                      34 : 제단2바람세기    8888

    //------------------------------------------------------------------------------
    //	Fortress
    //------------------------------------------------------------------------------
    public AudioClip fortressBuild;                 //                      49 : 요새건설            5555
    public AudioClip fortressUpgrade;               //                      50 : 요새업글            5555

    //------------------------------------------------------------------------------
    //	Zone _ Effect
    //------------------------------------------------------------------------------
    public AudioClip[] zoneChocLevUp;               //                      55 : 레벨업(촉)      2222
    public AudioClip[] zoneWeiLevUp;                //                      51 : 레벨업(위)      2222
    public AudioClip[] zoneOhLevUp;                 //                      46 : 레벨업(오)      2222

    /// <summary>
    /// zoneBattleOccupy and zoneBattleThrough are reached through PlaySoundByZoneHit with no
    /// overlap guard.
    /// </summary>
    public AudioClip zoneBattleOccupy;              //                      40 : 전장점령       2222
    public AudioClip zoneBattleThrough;             //                      41 : 전장관통       2222
    /// <summary>
    /// In PlaySoundByZoneHit only the three toll clips and the two defense clips are guarded by the
    /// playingZoneEff* sources. The attack clips and the remaining effect clips play on every
    /// request.
    /// </summary>
    public AudioClip zoneEffTollUp;                 //                                          2222
    public AudioClip zoneEffTollDown;               //                                          2222
    public AudioClip zoneEffTollInit;               //                                          2222
    public AudioClip zoneEffDefUp;                  //                                          2222
    public AudioClip zoneEffDefDown;                //                                          2222
    public AudioClip zoneEffAttUp;                  //                                          2222
    public AudioClip zoneEffAttDown;                //                                          2222

    public AudioClip zoneEffThrough;               //                        2222
    public AudioClip zoneEffOccupy;               //                        2222
    public AudioClip zoneEffLevUp;                //                        2222
    public AudioClip zoneEffWithraw;                //                                          2222
    /// <summary>
    /// zoneEffStartMoney plays when a GC_PASSBY_START_NOTI packet arrives.
    /// </summary>
    public AudioClip zoneEffStartMoney;             //                                          2222

    public AudioClip zoneEffRandom;               //                        2222

    //------------------------------------------------------------------------------
    //	Event
    //------------------------------------------------------------------------------

    public AudioClip eventCoin;                 //  이벤트 주사위 또는 전형 사용  6666
    /// <summary>
    /// eventCoin is played by EventCoinUse and eventGetCoin by GetEventCoin. The arena clips below
    /// map one to one onto ArenaCardOpen, ArenaCardBattle and ArenaCardSlash.
    /// </summary>
    public AudioClip eventGetCoin;              //  이벤트 주사위 획득           6666
    public AudioClip eventArenaCard;            //  카드 뒤집을때               6666
    public AudioClip eventArenaCardBattle;      //  카드 두기고                6666
    public AudioClip eventArenaCardSlash;       //  카드 승패 갈릴시            6666
    public AudioClip arena2Arrived;             //                 30 : 이벤트투기장2도착  6666
    /// <summary>
    /// eventPortalMove is packet-driven and plays on GC_USE_PORTAL_RES. eventPortalArrive is played
    /// only when game code calls PortalArrived.
    /// </summary>
    public AudioClip eventPortalMove;           //미니게임 포탈이동- 44          6666
    public AudioClip eventPortalArrive;         //미니게임 포탈 도착- 57         6666
    //------------------------------------------------------------------------------
    //	Support
    //------------------------------------------------------------------------------
    public AudioClip fortSupportArrived;            //  성벽지원도착(-맥스햵)   9999

    //------------------------------------------------------------------------------
    //	Spell
    //------------------------------------------------------------------------------
    public AudioClip spellPopUp;                        //주문 상세창 오픈
    /// <summary>
    /// spellPopUp plays on GC_START_SPELL_NOTI. OnSpellUse picks most of the clips below by spell
    /// type, and spellEquip is shared by ExitRestZone and SpellDefense. spellAmbush is the
    /// exception: it plays on GC_OCCUPY_AMBUSH_NOTI.
    /// </summary>
    public AudioClip spellMoney;                        //주문(돈)
    public AudioClip spellEquip;                        //주문(면세,방어)
    public AudioClip spellSalvation;                    //주문(재탄생)
    public AudioClip spellRestZoneThunder;              //주문(휴식지뇌락)
    public AudioClip spellAmbushHit;                    //주문(매복이동)
    public AudioClip spellAmbush;                       //주문(매복)
    public AudioClip spellAltarNoWind;                  //주문(제단바람막기)

    //------------------------------------------------------------------------------
    //	Battle
    //------------------------------------------------------------------------------

    public AudioClip battleStart;                 //                        35 : 전투시작(ui)       1010
    /// <summary>
    /// battleCardConflict is played once by BattleAttack, and battleResult, battleWin and
    /// battleLose by their matching methods.
    /// </summary>
    public AudioClip battleCardConflict;          //                        27 : 전투카드충돌       1010
    public AudioClip battleResult;                //                                               1010
    public AudioClip battleWin;                   //                        39 : 전투승리          1010
    public AudioClip battleLose;                  //                        38 : 전투패배          1010
    public AudioClip battleOtherBattle;           //                        36 : 타전투중           1010
    /// <summary>
    /// battleCrowd is looped both by BattleCrowd(true) and by OtherBattle_Coroutine. Both stop it
    /// by passing this same clip to AudioPlayer.Stop.
    /// </summary>
    public AudioClip battleCrowd;                 //                        37 : 전투시 환호        1010
    /// <summary>
    /// battleOtherAttack and battleOtherCrash go through the single-argument Play overload, with no
    /// position or play mode given.
    /// </summary>
    public AudioClip battleOtherAttack;           //                        26 : 타전투중, 카드소리  1010
    public AudioClip battleOtherCrash;            //                        28 : 타전투중, 카드소리  1010
    public AudioClip suddenAttack;                //                        42 : 기습공격           1010
    public AudioClip suddenAttackDefWin;          //                        43 : 기습방어승리        1010
    public AudioClip criticalStart;               //                        52 : 크리티컬 시작       1010
    public AudioClip criticalHit;                 //                        20 : 크리티컬 히트       1010
    //------------------------------------------------------------------------------
    //	Character
    //------------------------------------------------------------------------------
    public AudioClip charMove;                    //                        56 : 헥스타일(주인공-걷기)    1111
    public AudioClip socketActivated;               //Socket 활성화
    //------------------------------------------------------------------------------
    //	Reward
    //------------------------------------------------------------------------------
    public AudioClip rewardShuffle;                 //                        01:보상셔플
    /// <summary>
    /// The reward clips are played through the single-argument overload by the RewardBonus*
    /// methods.
    /// </summary>
    public AudioClip rewardGet;                     //                        02:보상획득
    public AudioClip rewardClick;                   //                        03:보물상자 클릭
    public AudioClip rewardFinish;                  //                        04:보물상자 모두 획득
    //------------------------------------------------------------------------------
    //	Lord
    //------------------------------------------------------------------------------
    public AudioClip[] honorGet;                    //                        59 : 영웅명예획득
    /// <summary>
    /// InitHonor ignores any step outside honorStep rather than clamping it.
    /// </summary>
    public AudioClip[] honorStep;                    //                        60 : 영웅명예
    /// <summary>
    /// TroopsDamaged picks an element of troopDamage at random on each call.
    /// </summary>
    public AudioClip[] troopDamage;                 //                        53 : 군대피해
    public AudioClip lordPunish;                    //                        47 : 영지제제-16세기건물소리
    public AudioClip lordFree;                      //                        58 : 영지해방
    public AudioClip lordTake;                      //                        54 : 영지점령

    public AudioClip[] menuClick;
    
    public AudioClip lordAbility;                 // 리더 스킬/테마

    public AudioClip changeCard;

    //------------------------------------------------------------------------------
    //	Play Singleton
    //------------------------------------------------------------------------------


    private AudioSource playingZoneEffTollUp = null;
    private AudioSource playingZoneEffTollDown = null;
    private AudioSource playingZoneEffTollInit = null;
    private AudioSource playingZoneEffDefUp = null;
    private AudioSource playingZoneEffDefDown = null;

    /// <summary>
    /// Registration only happens when NetworkSystem is already awake at Init. Nothing else in this
    /// class calls AddPacketControl, so the packet-driven sounds need NetworkSystem to exist before
    /// this singleton initializes.
    /// </summary>
    protected override void Init()
    {
        if (NetworkSystem.IsAwake)
        {
            NetworkSystem.Instance.AddPacketControl(this);
        }
    }

    /// <summary>
    /// The "sound" bundle is unloaded before unregistering. The IsAwake check avoids touching a
    /// NetworkSystem that is already gone during teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        _UnLoad();

        if (NetworkSystem.IsAwake)
        {
            NetworkSystem.Instance.RemovePacketControl(this);
        }
    }

    #region Packet Control

    /// <summary>
    /// Once registered through AddPacketControl, each incoming packet's proto is cast to GCProtocol
    /// and dispatched. Protocols not listed here fall through the switch and produce no sound.
    /// </summary>
    public void OnPacket(SCPacket pkt)
    {
        switch ((GCProtocol)pkt.proto)
        {
            case GCProtocol.GC_MOVED_CHAR_NOTI:
                //	캐릭터 움직임
                OnCharacterMoved(pkt);
                break;
            case GCProtocol.GC_PASSBY_START_NOTI:
                // 출발지 통과
                OnCharPassByStart(pkt);
                break;
            case GCProtocol.GC_START_SPELL_NOTI:
                // 주문창열림/닫힘
                OnSpellOpen(pkt);
                break;
            case GCProtocol.GC_START_EQUIP_TOLLFREE_NOTI:
                //	장비 사용 — 면세
                OnEquipSpellUse(pkt);
                break;
            case GCProtocol.GC_USE_SPELL_BEAUTY_NOTI:
                //	미의 여신
                OnSpellBeauty(pkt);
                break;
            case GCProtocol.GC_USE_SPELL_CHANGECARD_NOTI:
                //	개벽의 긍지
                OnSpellChangeZone(pkt);
                break;
            case GCProtocol.GC_USE_SPELL_DONATION_NOTI:
                //	기부의 힘
                OnSpellDonation(pkt);
                break;
            case GCProtocol.GC_USE_SPELL_THUNDER_NOTI:
                //	강력한 뇌락
                OnSpellThunder(pkt);
                break;
            case GCProtocol.GC_USE_SPELL_RES:
                OnSpellUse(pkt);
                break;
            case GCProtocol.GC_USE_PORTAL_RES:
                OnPortalUse(pkt);
                break;
            case GCProtocol.GC_OCCUPY_AMBUSH_NOTI:
                //	매복
                OnCharOccupyAmbush(pkt);
                break;
        }
    }

    void OnCharacterMoved(SCPacket pkt)
    {

    }

    // 출발지 통과    // 출시지점 시작 돈 소리
    void OnCharPassByStart(SCPacket pkt)
    {
        // Passing the start point plays the start-money clip once at the origin. The packet's
        // contents are not read.
        AudioPlayer.Instance.Play(zoneEffStartMoney, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    void OnSpellOpen(SCPacket pkt)
    {
        // The spell window notification plays the pop-up clip whatever the packet says, for
        // opening and closing alike.
        AudioPlayer.Instance.Play(spellPopUp, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    void OnEquipSpellUse(SCPacket pkt)
    {

    }

    void OnSpellBeauty(SCPacket pkt)
    {
       
    }

    void OnSpellChangeZone(SCPacket pkt)
    {

    }

    void OnSpellDonation(SCPacket pkt)
    {

    }

    void OnSpellThunder(SCPacket pkt)
    {
        // This handler reuses the spell-type mapping, so a thunder notification plays
        // altarLightning. The bool that PlaySoundBySpellType returns is not used here.
        PlaySoundBySpellType(enSpellType.Thunder);
    }

    void OnPortalUse(SCPacket pkt)
    {
        // A portal response always plays the portal-move clip. The arrival clip is played
        // separately, through PortalArrived.
        AudioPlayer.Instance.Play(eventPortalMove, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    //------------------------------------------------------------------------------
    //	SpellType에 따른 소리 재생
    //------------------------------------------------------------------------------
    void OnSpellUse(SCPacket pkt)       
    {
        // OnPacket routes only GC_USE_SPELL_RES here, so the packet is expected to be a
        // GC_UseSpellRes. Its spellid is looked up in SpellTable to get the spell's mType.
        GC_UseSpellRes pktUse = pkt as GC_UseSpellRes;
        Spell spell = SpellTable.Get(pktUse.spellid);

        // Spell types without a case here play nothing. Altar-type spells are handled by
        // PlaySoundBySpellType, not by this switch.
        switch (spell.mType)
        {
            case enSpellType.Soul:
                //돈(영혼의힘)
                AudioPlayer.Instance.Play(spellMoney, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            case enSpellType.ExitRestZone:  // 휴식지 지점 나가기
                //장비(면세)(버전,아마존저주,보호막)
                AudioPlayer.Instance.Play(spellEquip, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            // SpellDefense deliberately shares spellEquip with ExitRestZone, so both spell types
            // sound the same.
            case enSpellType.SpellDefense:  // 주문 방어
                AudioPlayer.Instance.Play(spellEquip, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            case enSpellType.Salvation:
                //재탄생(재탄생)
                AudioPlayer.Instance.Play(spellSalvation, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            case enSpellType.ChangeRestZone:
                //뇌락휴식지(강력한뇌락)
                AudioPlayer.Instance.Play(spellRestZoneThunder, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            // Casting an Ambush spell plays spellAmbushHit. The separate spellAmbush clip is
            // reserved for the GC_OCCUPY_AMBUSH_NOTI packet.
            case enSpellType.Ambush:
                //매복(매복이동)
                AudioPlayer.Instance.Play(spellAmbushHit, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            case enSpellType.AltarNoWind:
                //제단바람막기(주문 바람)
                AudioPlayer.Instance.Play(spellAltarNoWind, Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
        }
    }

    void OnCharOccupyAmbush(SCPacket pkt)
    {
        // The ambush occupation notification plays spellAmbush once. The packet is not inspected.
        AudioPlayer.Instance.Play(spellAmbush, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    #endregion
    #region public

    /// <summary>
    /// Starts the walking clip looping at the character's current position. Every CharMove needs a
    /// matching CharMoved, or the loop keeps playing.
    /// </summary>
    public void CharMove(Character character)
    {
        AudioPlayer.Instance.Play(charMove, character.transform.position, AudioPlayer.PlayMode.Loop);
    }
    public void CharMoved(Character character)
    {
        // The loop is stopped by clip, not by a stored source, so the Character argument is not
        // needed to find it.
        AudioPlayer.Instance.Stop(charMove);
    }

    public void CreateCardDecks()
    {
        AudioPlayer.Instance.Play(receiveCards, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void GetDownInitDecks()
    {
        AudioPlayer.Instance.Play(downInitCards, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void SelectCard()
    {
        // This uses the single-argument Play overload, unlike the neighbouring card sounds, which
        // pass Vector3.zero and PlayMode.Once.
        AudioPlayer.Instance.Play(cardChoice);
    }
    public void SelectCardDeck()
    {
        AudioPlayer.Instance.Play(cardDeckChoice, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void CardOccupy()
    {
        AudioPlayer.Instance.Play(zoneOccupy, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void CardChange()
    {
        AudioPlayer.Instance.Play(zoneChangeCard, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void CardDeckOpen()
    {
        AudioPlayer.Instance.Play(cardDeckUp, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void CardHandReceive()
    {
        AudioPlayer.Instance.Play(receiveOneCard, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void FirstTurnCardOpen()
    {
        AudioPlayer.Instance.Play(firstCardOpen, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void FirstTurnCardSlash()
    {
        AudioPlayer.Instance.Play(firstCardBattle, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void FirstTurnCardConfirm()
    {
        AudioPlayer.Instance.Play(firstCardConfirm, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    /// <summary>
    /// Returns the AudioSource from Play so the caller can watch or control the roll sound.
    /// DiceRollDown does the same.
    /// </summary>
    public AudioSource DiceRollUp()
    {
        return AudioPlayer.Instance.Play(diceRollUp, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public AudioSource DiceRollDown()
    {
        return AudioPlayer.Instance.Play(diceRollDown, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void DiceThrow()
    {
        AudioPlayer.Instance.Play(diceThrow, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    /// <summary>
    /// Picks two random indices; Random.Range with int bounds excludes the upper bound, so both lie
    /// in 0..Length-1. For example, with three clips and rand1 = 1, rand2 is redrawn until it is 0
    /// or 2, so two different drop sounds play at once.
    /// </summary>
    public void DiceDrop()
    {
        int rand1 = UnityEngine.Random.Range(0, diceDrop.Length);
        int rand2 = UnityEngine.Random.Range(0, diceDrop.Length);
        // The Length > 1 condition stops the redraw loop from spinning forever with a single clip.
        // In that case both plays use index 0.
        while (rand1 == rand2 && diceDrop.Length > 1)
        {
            rand2 = UnityEngine.Random.Range(0, diceDrop.Length);
        }
        // Both clips start in the same call at the origin, layering two drop sounds.
        AudioPlayer.Instance.Play(diceDrop[rand1], Vector3.zero, AudioPlayer.PlayMode.Once);
        AudioPlayer.Instance.Play(diceDrop[rand2], Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void DiceDouble()
    {
        AudioPlayer.Instance.Play(diceDouble, Vector3.zero, AudioPlayer.PlayMode.Once);

    }

    public void DiceControl()
    {

    }
    public void RecruitArrived()
    {
        AudioPlayer.Instance.Play(recruitArrived, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void RecruitSelect()
    {
        AudioPlayer.Instance.Play(recruitSelect, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void RecruitSuccess()
    {
        AudioPlayer.Instance.Play(recruitReceiveGood, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void RecruitFailed()
    {
        AudioPlayer.Instance.Play(recruitReceiveBad, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void AltarArrived()
    {
        AudioPlayer.Instance.Play(altarArrived, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void Altar2Arrived()
    {
        AudioPlayer.Instance.Play(altar2Arrived, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void Altar2WindChange()
    {
        AudioPlayer.Instance.Play(altar2Wind, Vector3.zero, AudioPlayer.PlayMode.Once);
    }


    public void FortressBuild()
    {
        AudioPlayer.Instance.Play(fortressBuild, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void FortressUpgrade()
    {
        AudioPlayer.Instance.Play(fortressUpgrade, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    //------------------------------------------------------------------------------
    //	종족, 레벨에 따른 사운드 재생
    //------------------------------------------------------------------------------
    public void ZoneLevUp(enRaceType race, int level)
    {
        // A level of 0 plays nothing. For example, ZoneLevUp(enRaceType.Oh, 2) plays
        // zoneOhLevUp[2].
        if (level == 0)
        {
            return;
        }

        // Any race other than Choc, Oh or Wei falls through to the default case, which uses the
        // Wei array.
        switch (race)
        {
            case enRaceType.Choc:
                AudioPlayer.Instance.Play(zoneChocLevUp[level], Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            case enRaceType.Oh:
                AudioPlayer.Instance.Play(zoneOhLevUp[level], Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            case enRaceType.Wei:
                AudioPlayer.Instance.Play(zoneWeiLevUp[level], Vector3.zero, AudioPlayer.PlayMode.Once);
                break;
            default:
                AudioPlayer.Instance.Play(zoneWeiLevUp[level], Vector3.zero, AudioPlayer.PlayMode.Once);
                break;

        }
    }
    //------------------------------------------------------------------------------
    //	SpellType에 따른 사운드 재생
    //	재생해 주면 true, 없으면 false
    //------------------------------------------------------------------------------
    public bool PlaySoundBySpellType(enSpellType type)
    {
        // Maps altar-style spell types onto the altar clips and reports whether anything was
        // played. Flood and Grasshopper share one clip, and Plague and EarthQuake share another.
        switch (type)
        {
            case enSpellType.Harvest:
                AudioPlayer.Instance.Play(altarBumperYear, Vector3.zero, AudioPlayer.PlayMode.Once);
                return true;
            case enSpellType.Flood:     
                AudioPlayer.Instance.Play(altarOrthoptera, Vector3.zero, AudioPlayer.PlayMode.Once);
                return true;
            case enSpellType.Grasshopper:  
                AudioPlayer.Instance.Play(altarOrthoptera, Vector3.zero, AudioPlayer.PlayMode.Once);
                return true;
            case enSpellType.Plague:  
                AudioPlayer.Instance.Play(altarEpidemic, Vector3.zero, AudioPlayer.PlayMode.Once);
                return true;
            case enSpellType.EarthQuake:    
                AudioPlayer.Instance.Play(altarEpidemic, Vector3.zero, AudioPlayer.PlayMode.Once);
                return true;
            case enSpellType.Thunder:
                AudioPlayer.Instance.Play(altarLightning, Vector3.zero, AudioPlayer.PlayMode.Once);
                return true;
        }
        // Every other type plays nothing and returns false, so a caller can tell when it must
        // supply its own sound.
        return false;
    }
    //------------------------------------------------------------------------------
    //	전장 이펙트 타일에 따른 사운드 출력
    //------------------------------------------------------------------------------
    public void PlaySoundByZoneHit(enZoneHitSound type, Vector3 pos)
    {
        // Plays a zone-hit sound at the given world position. For the toll and defense types, a
        // request is dropped while the previous source for that type is still playing. For
        // example, if three toll-up hits arrive while the first clip is playing, only the first is
        // heard.
        switch (type)
        {
            case enZoneHitSound.SoundTollUp:
                // The null check covers the first request, before any source is stored. Once
                // isPlaying turns false, the next request starts a new source and replaces the
                // stored reference.
                if (playingZoneEffTollUp != null && playingZoneEffTollUp.isPlaying == true)
                {
                    return;
                }
                playingZoneEffTollUp = AudioPlayer.Instance.Play(zoneEffTollUp, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundTollDown:
                if (playingZoneEffTollDown != null && playingZoneEffTollDown.isPlaying == true)
                {
                    return;
                }
                playingZoneEffTollDown = AudioPlayer.Instance.Play(zoneEffTollDown, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundTollInit:
                if (playingZoneEffTollInit != null && playingZoneEffTollInit.isPlaying == true)
                {
                    return;
                }
                playingZoneEffTollInit = AudioPlayer.Instance.Play(zoneEffTollInit, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundDefUp:
                if (playingZoneEffDefUp != null && playingZoneEffDefUp.isPlaying == true)
                {
                    return;
                }
                playingZoneEffDefUp = AudioPlayer.Instance.Play(zoneEffDefUp, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundDefDown:
                if (playingZoneEffDefDown != null && playingZoneEffDefDown.isPlaying == true)
                {
                    return;
                }
                playingZoneEffDefDown = AudioPlayer.Instance.Play(zoneEffDefDown, pos, AudioPlayer.PlayMode.Once);
                break;
            // The cases from here down have no stored source, so repeated hits overlap freely.
            case enZoneHitSound.SoundAttUp:
                AudioPlayer.Instance.Play(zoneEffAttUp, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundAttDown:
                AudioPlayer.Instance.Play(zoneEffAttDown, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundOccupy:
                AudioPlayer.Instance.Play(zoneEffOccupy, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundLevUp:
                AudioPlayer.Instance.Play(zoneEffLevUp, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundWithdraw:
                AudioPlayer.Instance.Play(zoneEffWithraw, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundBattleOccupy:
                AudioPlayer.Instance.Play(zoneBattleOccupy, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundBattleThrough:
                AudioPlayer.Instance.Play(zoneBattleThrough, pos, AudioPlayer.PlayMode.Once);
                break;
            case enZoneHitSound.SoundRandomEff:
                AudioPlayer.Instance.Play(zoneEffRandom, pos, AudioPlayer.PlayMode.Once);
                break;
        }
    }

    //---이벤트
    public void EventCoinUse()
    {
        AudioPlayer.Instance.Play(eventCoin, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void GetEventCoin()
    {
        AudioPlayer.Instance.Play(eventGetCoin, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void ArenaCardOpen()
    {
        AudioPlayer.Instance.Play(eventArenaCard, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void ArenaCardBattle()
    {
        AudioPlayer.Instance.Play(eventArenaCardBattle, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void ArenaCardSlash()
    {
        AudioPlayer.Instance.Play(eventArenaCardSlash, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void PortalArrived()
    {
        AudioPlayer.Instance.Play(eventPortalArrive, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void Arena2Arrived()
    {
        AudioPlayer.Instance.Play(arena2Arrived, Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void FortSupportArrived()
    {
        AudioPlayer.Instance.Play(fortSupportArrived, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    
    //------------------------------------------------------------------
    //전투 사운드
    public void BattleCrowd(bool flag)
    {
        // true starts the crowd clip looping and false stops it. Calls must come in pairs, or the
        // crowd keeps looping.
        if(flag == true)
        {
            AudioPlayer.Instance.Play(battleCrowd, Vector3.zero, AudioPlayer.PlayMode.Loop);
        }
        else
        {
            AudioPlayer.Instance.Stop(battleCrowd);
        }
    }
    public void BattleAttack(bool flag)
    {
        AudioPlayer.Instance.Play(battleCardConflict, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void BattleResult()
    {
        AudioPlayer.Instance.Play(battleResult, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void BattleWin()
    {
        AudioPlayer.Instance.Play(battleWin, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void BattleLose()
    {
        AudioPlayer.Instance.Play(battleLose, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void OtherBattle()
    {
        // Each call starts an independent coroutine on this object. Overlapping calls each
        // schedule their own stop.
        StartCoroutine(OtherBattle_Coroutine());
    }
    public void OtherBattleAttack()
    {
        AudioPlayer.Instance.Play(battleOtherAttack);
    }
    public void OtherBattleCrash()
    {
        AudioPlayer.Instance.Play(battleOtherCrash);
    }
    IEnumerator OtherBattle_Coroutine()
    {
        // Loops the other-battle and crowd clips together, then stops both after 8.5 seconds. Both
        // stops go by clip, so the timing can affect a crowd loop started through
        // BattleCrowd(true), depending on how AudioPlayer.Stop matches sources.
        AudioPlayer.Instance.Play(battleOtherBattle, Vector3.zero, AudioPlayer.PlayMode.Loop);
        AudioPlayer.Instance.Play(battleCrowd, Vector3.zero, AudioPlayer.PlayMode.Loop);
        yield return new WaitForSeconds(8.5f);
        AudioPlayer.Instance.Stop(battleOtherBattle);
        AudioPlayer.Instance.Stop(battleCrowd);
    }
    public void SuddenAttack()
    {
        AudioPlayer.Instance.Play(suddenAttack, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void SuddenDefenseWin()
    {
        AudioPlayer.Instance.Play(suddenAttackDefWin, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void CriticalStart()
    {
        AudioPlayer.Instance.Play(criticalStart, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void CriticalHit()
    {
        AudioPlayer.Instance.Play(criticalHit, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    //------------------------------------------------------------------
    public void GetHonor(int nSeqNo)
    {
        // Indices past the end are clamped onto the last clip. For example, with honorGet.Length
        // 3, a call with nSeqNo 5 plays honorGet[2].
        if (nSeqNo >= honorGet.Length)
        {
            nSeqNo = honorGet.Length - 1;
        }
        AudioPlayer.Instance.Play(honorGet[nSeqNo], Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void InitHonor(int nStep)
    {
        // Out-of-range steps, negative ones included, return without playing anything.
        if (nStep < 0 || nStep >= honorStep.Length)
        {
            return;
        }
        AudioPlayer.Instance.Play(honorStep[nStep], Vector3.zero, AudioPlayer.PlayMode.Once);
    }

    public void TroopsDamaged()
    {
        // Util.RandInt receives the array length to choose which damage clip to play.
        AudioPlayer.Instance.Play(troopDamage[Util.RandInt(troopDamage.Length)], Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void LordPunish()
    {
        AudioPlayer.Instance.Play(lordPunish, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    //------------------------------------------------------------------
    public void LordFree()
    {
        AudioPlayer.Instance.Play(lordFree, Vector3.zero, AudioPlayer.PlayMode.Once);
    }
    public void LordTake()
    {
        AudioPlayer.Instance.Play(lordTake, Vector3.zero, AudioPlayer.PlayMode.Once);
    }


    public void ResultMonopolyFortress(bool isWin)
    {
        // Chooses between the fortress monopoly win and lose clips and plays it through the
        // single-argument overload. ResultMonopolyRegion, ResultUnity and ResultNormal below
        // follow the same pattern.
        if (isWin)
            AudioPlayer.Instance.Play(resultMonopolyFortressWin);
        else
            AudioPlayer.Instance.Play(resultMonopolyFortressLose);
    }
    public void ResultMonopolyRegion(bool isWin)
    {
        if (isWin)
            AudioPlayer.Instance.Play(resultMonopolyRegionWin);
        else
            AudioPlayer.Instance.Play(resultMonopolyRegionLose);
    }
    public void ResultUnity(bool isWin)
    {
        if (isWin)
            AudioPlayer.Instance.Play(resultMonopolyUnityWin);
        else
            AudioPlayer.Instance.Play(resultMonopolyUnityLose);
    }
    public void ResultNormal(bool isWin)
    {
        if (isWin)
            AudioPlayer.Instance.Play(resultNormalWin);
        else
            AudioPlayer.Instance.Play(resultNormalLose);
    }
    //------------------------------------------------------------------

    public void RewardBonusShuffle()
    {
        AudioPlayer.Instance.Play(rewardShuffle);
    }
    public void RewardBonusClick()
    {
        AudioPlayer.Instance.Play(rewardClick);
    }
    public void RewardBonusGet()
    {
        AudioPlayer.Instance.Play(rewardGet);
    }
    public void RewardBonusFinish()
    {
        AudioPlayer.Instance.Play(rewardFinish);
    }
    public void ResultWindow(bool isWin)
    {
        // Plays the result-screen win or lose clip, chosen by isWin.
        if (isWin == true)
        {
            AudioPlayer.Instance.Play(resultWin);
        }
        else
        {
            AudioPlayer.Instance.Play(resultLose);
        }
    }
    /// <summary>
    /// 독점 사운드
    /// </summary>
    public void ResultMonopoly()
    {
        AudioPlayer.Instance.Play(resultMonopoly);
    }
    public void ResultUpdateCount(bool flag)
    {
        // true loops the reward clip, for example while a count runs, and false stops it by clip.
        // Callers must send false to end the loop.
        if (flag == true)
        {
            AudioPlayer.Instance.Play(resultReward, Vector3.zero, AudioPlayer.PlayMode.Loop);
        }
        else
        {
            AudioPlayer.Instance.Stop(resultReward);
        }
    }


    public void LordAbility()
    {
        AudioPlayer.Instance.Play(lordAbility);
    }
    public void ChangeCard()
    {
        AudioPlayer.Instance.Play(changeCard);
    }
    public void SocketActivated()
    {
        AudioPlayer.Instance.Play(socketActivated);
    }
    //------------------------------------------------------------------
    void _UnLoad()
    {
        // Releases the "sound" asset bundle through AssetBundleManager. OnDestroy and the static
        // UnLoad both reach it.
        AssetBundleManager.UnloadAssetBundle("sound");
    }
    //------------------------------------------------------------------------------
    //------------------------------------------------------------------------------
    public static void UnLoad()
    {
        // 강제 Unload
        if (AudioController._instance != null)
        {
            // Forces the bundle unload through the current instance without destroying it. When
            // there is no instance, nothing happens. A later OnDestroy calls _UnLoad again.
            AudioController._instance._UnLoad();
        }
    }
    #endregion
}
