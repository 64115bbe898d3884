/*
 * Shows one drawn item on a result screen. SetCard uses the id to pick which of three views to
 * show: a lord card, a general card or a socket item. It then fills that view from its table,
 * sends the grade to Tapjoy, switches the grade effects and plays a sound. It also stores a
 * HighState from the grade and level. ActiveTween later reads that state and plays only one group
 * of tweens: group 1 for HighGen or NormalLord, group 2 for HighLord, group 0 otherwise. Init
 * hides every view and effect, rewinds the tweens and clears the state on Awake and on each
 * OnEnable, so a reused slot starts blank.
 */
using UnityEngine;
using TapjoyUnity;

public class ResultCardSlot : MonoBehaviour
{
    /// <summary>
    /// SetCard sets this state and ActiveTween and GetHighState read it. None is the reset value,
    /// and it is also the result for a level-0 general card of grade B or C.
    /// </summary>
    public enum HighState
    {
        HighGen,
        HighLord,
        NormalLord,
        None
    }

    public CardBehaviour genCard;
    public LordCardBhv lordCard;
    public SocketCardBhv socketCardBhv;

    public GameObject objCardDock = null;
    public GameObject objLordDock = null;
    public GameObject objSocketDock = null;

    public GameObject resultEff = null;
    public GameObject gradeAEff = null;

    public GameObject resultEffLord = null;
    public GameObject gradeAEffLord = null;

    /// <summary>
    /// Tween components on this same GameObject. Awake collects them, which replaces whatever was
    /// assigned in the inspector. Each one carries a tweenGroup number that ActiveTween matches
    /// against the state.
    /// </summary>
    public TweenAlpha[] ta;
    public TweenPosition[] tp;
    public TweenScale[] ts;

    /// <summary>
    /// Init resets this to None. SetCard overwrites it for lord and general cards of each grade it
    /// handles, but for socket items only at grades SS, S and A.
    /// </summary>
    HighState highState = HighState.None;

    #region MonobehaviourFunc

    void Awake()
    {
        // These are gathered before Init runs, so that ResetTween inside Init has arrays to
        // rewind.
        ta = GetComponents<TweenAlpha>();
        tp = GetComponents<TweenPosition>();
        ts = GetComponents<TweenScale>();
        Init();
    }


    void OnEnable()
    {
        // On the first activation Awake has already run Init, so that enable resets twice. Later
        // enables reset a reused slot before it is shown again.
        Init();
    }

    #endregion

    /// <summary>
    /// Only the three card views are null-checked. The four effect objects are used directly, so
    /// they must be assigned or Init throws.
    /// </summary>
    public void Init()
    {
        if (genCard != null)
        {
            genCard.gameObject.SetActive(false);
        }
        
        if (lordCard != null)
        {
            lordCard.gameObject.SetActive(false);
        }

        if (socketCardBhv != null)
        {
            socketCardBhv.gameObject.SetActive(false);
        }

        resultEff.SetActive(false);
        gradeAEff.SetActive(false);

        resultEffLord.SetActive(false);
        gradeAEffLord.SetActive(false);

        // Rewinds every tween so the next ActiveTween starts from its first frame.
        ResetTween();

        highState = HighState.None;
    }

    public HighState GetHighState()
    {
        return highState;
    }

    //처음엔 숨겨졌다가 카드 이미지대입 등이 끝나고 보여진다. 이 자체가 버튼.
    public void SetCard(int cardId, int cardLv)
    {
        // The type checks run in order: lord, then general, then socket. An id that matches none
        // of them changes nothing, so the views, effects and state stay as they were.
        if (ItemInfo.IsLordCardItem(cardId))
        {
            genCard.gameObject.SetActive(false);
            socketCardBhv.gameObject.SetActive(false);
            lordCard.gameObject.SetActive(true);
            lordCard.ActivateWidget(true);

            // The lord table is looked up by id and level, while the general and socket tables
            // below use the id alone. The result is used without a null check.
            LordCardInfo info = LordCardTable.Get(cardId, cardLv);

            lordCard.SetLordCard(info);

            Tapjoy.TrackEvent("Card", "카드 획득", info.Grade.ToString(), "카드팩", 0);

            resultEffLord.SetActive(true);
            resultEff.SetActive(false);
            gradeAEff.SetActive(false);

            // Grades SS/S and A lead to the same state, effect and sound here. Grade B or C above
            // level 0 still counts as HighLord but plays the low lord sound. For example, a B lord
            // at level 2 gets HighLord with gradeAEffLord on, while at level 0 it gets NormalLord
            // with both grade effects off. Grades not listed leave highState unchanged.
            if (info.Grade == enCardGrade.SS || info.Grade == enCardGrade.S)
            {
                highState = HighState.HighLord;

                gradeAEffLord.SetActive(true);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardHighLord();
                }
            }
            else if (info.Grade == enCardGrade.A)
            {
                highState = HighState.HighLord;

                gradeAEffLord.SetActive(true);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardHighLord();
                }
            }
            else if (info.Grade == enCardGrade.B || info.Grade == enCardGrade.C)
            {
                if (cardLv > 0)
                {
                    highState = HighState.HighLord;

                    gradeAEffLord.SetActive(true);
                }
                else
                {
                    // NormalLord makes ActiveTween play group 1, the same group as HighGen, rather
                    // than the lord group 2.
                    highState = HighState.NormalLord;

                    gradeAEff.SetActive(false);
                    gradeAEffLord.SetActive(false);
                }

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardLowLord();
                }
            }
        }
        else if (ItemInfo.IsGenCardItem(cardId))
        {
            lordCard.gameObject.SetActive(false);
            socketCardBhv.gameObject.SetActive(false);
            genCard.gameObject.SetActive(true);
            genCard.ActivateWidgets(true);

            // The grade comes from CardTable, while SetCardId fills the view using both the id and
            // the level.
            CardInfo info = CardTable.Get(cardId);
            genCard.SetCardId(cardId, cardLv);

            Tapjoy.TrackEvent("Card", "카드 획득", info.grade.ToString(), "카드팩", 0);

            resultEff.SetActive(true);
            resultEffLord.SetActive(false);
            gradeAEffLord.SetActive(false);
            // For the top general grades the effect switched on is the lord-style one. The lines
            // just above turned it off, so this branch is the only general case that leaves it on.
            if (info.grade == enCardGrade.SSS || info.grade == enCardGrade.SS || info.grade == enCardGrade.S)
            {
                highState = HighState.HighGen;

                // 일반카드에서 SS/S카드 lord카드 이펙트
                gradeAEffLord.SetActive(true);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardHighGen();
                }
            }
            else if (info.grade == enCardGrade.A)
            {
                highState = HighState.HighGen;

                gradeAEff.SetActive(true);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardHighGen();
                }
            }
            else if (info.grade == enCardGrade.B || info.grade == enCardGrade.C)
            {
                if (cardLv > 0)
                {
                    highState = HighState.HighGen;

                    gradeAEff.SetActive(true);
                }
                else
                {
                    // A level-0 general card of grade B or C ends at None, so ActiveTween plays
                    // group 0. A level-1 card of the same grade gets HighGen and group 1.
                    highState = HighState.None;

                    gradeAEff.SetActive(false);
                    gradeAEffLord.SetActive(false);
                }

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardLow();
                }
            }
        }
        else if (ItemInfo.IsSocketItem(cardId))

        {
            lordCard.gameObject.SetActive(false);
            genCard.gameObject.SetActive(false);
            socketCardBhv.gameObject.SetActive(true);
            socketCardBhv.ActivateWidgets(true);

            SocketInfo info = SocketTable.Get(cardId);
            socketCardBhv.SetSocketCard(cardId, cardLv);

            Tapjoy.TrackEvent("Card", "장비 획득", info.socketGrade.ToString(), "카드팩", 0);
            
            resultEff.SetActive(true);
            resultEffLord.SetActive(false);
            gradeAEffLord.SetActive(false);

            // For a socket item, grades B and C only hide the grade effects and play the low
            // sound. highState keeps its earlier value, which is None right after Init.
            if (info.socketGrade == enCardGrade.SS || info.socketGrade == enCardGrade.S)
            {
                highState = HighState.HighGen;

                // 일반카드에서 SS/S카드 lord카드 이펙트
                gradeAEffLord.SetActive(true);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardHighGen();
                }
            }
            else if (info.socketGrade == enCardGrade.A)
            {
                highState = HighState.HighGen;

                gradeAEff.SetActive(true);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardHighGen();
                }
            }
            else if (info.socketGrade == enCardGrade.B || info.socketGrade == enCardGrade.C)
            {
                gradeAEff.SetActive(false);
                gradeAEffLord.SetActive(false);

                if (MetaGameAudioController.Instance != null)
                {
                    MetaGameAudioController.Instance.GetCardLow();
                }
            }
        }
    }

    /// <summary>
    /// Every tween whose tweenGroup matches the group chosen from highState is enabled and played
    /// forward. All other tweens are disabled so they cannot run alongside. For example, after a
    /// HighLord card only the group-2 alpha, position and scale tweens run.
    /// </summary>
    public void ActiveTween()
    {
        if (highState == HighState.HighGen || highState == HighState.NormalLord)
        {
            foreach (TweenAlpha talpha in ta)
            {
                if (talpha.tweenGroup == 1)
                {
                    talpha.enabled = true;
                    talpha.PlayForward();
                }
                else
                {
                    talpha.enabled = false;
                }
            }

            foreach (TweenPosition tpos in tp)
            {
                if (tpos.tweenGroup == 1)
                {
                    tpos.enabled = true;
                    tpos.PlayForward();
                }
                else
                {
                    tpos.enabled = false;
                }
            }

            foreach (TweenScale tscale in ts)
            {
                if (tscale.tweenGroup == 1)
                {
                    tscale.enabled = true;
                    tscale.PlayForward();
                }
                else
                {
                    tscale.enabled = false;
                }
            }
        }
        else if (highState == HighState.HighLord)
        {
            foreach (TweenAlpha talpha in ta)
            {
                if (talpha.tweenGroup == 2)
                {
                    talpha.enabled = true;
                    talpha.PlayForward();
                }
                else
                {
                    talpha.enabled = false;
                }
            }

            foreach (TweenPosition tpos in tp)
            {
                if (tpos.tweenGroup == 2)
                {
                    tpos.enabled = true;
                    tpos.PlayForward();
                }
                else
                {
                    tpos.enabled = false;
                }
            }

            foreach (TweenScale tscale in ts)
            {
                if (tscale.tweenGroup == 2)
                {
                    tscale.enabled = true;
                    tscale.PlayForward();
                }
                else
                {
                    tscale.enabled = false;
                }
            }
        }
        else
        {
            foreach (TweenAlpha talpha in ta)
            {
                if (talpha.tweenGroup == 0)
                {
                    talpha.enabled = true;
                    talpha.PlayForward();
                }
                else
                {
                    talpha.enabled = false;
                }
            }

            foreach (TweenPosition tpos in tp)
            {
                if (tpos.tweenGroup == 0)
                {
                    tpos.enabled = true;
                    tpos.PlayForward();
                }
                else
                {
                    tpos.enabled = false;
                }
            }

            foreach (TweenScale tscale in ts)
            {
                if (tscale.tweenGroup == 0)
                {
                    tscale.enabled = true;
                    tscale.PlayForward();
                }
                else
                {
                    tscale.enabled = false;
                }
            }
        }

        
    }

    /// <summary>
    /// The null checks let this run even while the tween arrays are unset.
    /// </summary>
    public void ResetTween()
    {
        if (ta != null)
        {
            foreach (TweenAlpha talpha in ta)
            {
                talpha.ResetToBeginning();
            }
        }
        if (tp != null)
        {
            foreach (TweenPosition tpos in tp)
            {
                tpos.ResetToBeginning();

            }
        }

        if (ts != null)
        {
            foreach (TweenScale tscale in ts)
            {
                tscale.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// Reading Renderer.material gives each particle renderer its own material instance, so raising
    /// its queue leaves the shared material asset untouched.
    /// </summary>
    private void SetEffectRQ(GameObject obj)
    {
        //뽑기 결과화면, JPEG과 함께 이펙트가 뜨는 경우 다른 풀스크린이펙트를 가리는 경우때문에 이펙트 렌더큐를 높임
        ParticleSystem[] emitters = obj.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem renderer in emitters)
        {
            renderer.GetComponent<Renderer>().material.renderQueue = 4500;
        }
    }
}
