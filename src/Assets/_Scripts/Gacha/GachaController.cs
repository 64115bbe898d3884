/*
 * Runs a pick-a-card draw over two rounds, tracked by `count`. On enable it shows a confirm
 * prompt. The first apply press spawns face-down slot buttons and spreads them out; a later press
 * flips the remaining cards back and shuffles them. Clicking a card sends a draw request carrying
 * the round number, records the clicked button and locks all cards. `SetCardItem` then receives
 * the drawn item: it flips the chosen card, moves it aside, reveals the other cards and offers
 * another round or the exit button. Disabling the object destroys every spawned card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaController : MonoBehaviour, ILobbyControl {

    public GameObject selectWindow;
    public GameObject title;
    public GameObject cardBackface;
    public GameObject confirm;
    public Transform tempSlot;
    public GameObject exitBtn;

    /// <summary>
    /// Round counter. It is reset to 1 on enable and incremented at the end of each reveal. It
    /// picks between spawning and shuffling in `OnApplyButtonPressed` and between re-prompting and
    /// exiting after a reveal, and it is sent as `nGachaCount`.
    /// </summary>
    int count;
    int cost;
    private int startCardCount = 5;        //초기 카드 갯수
    public UILabel desc;

    /// <summary>
    /// Slot prefab loaded in `Start`. `OnApplyButtonPressed` instantiates one copy per starting
    /// card.
    /// </summary>
    private GameObject slot;

    /// <summary>
    /// Cards still in play. The chosen card is removed before the others are revealed, so later
    /// loops only touch unchosen cards.
    /// </summary>
    private List<UIButton> cardBtns = new List<UIButton>();
    /// <summary>
    /// The button clicked in `OnSelectCard`. `SetCardItem` needs it to be set first.
    /// </summary>
    private UIButton currentBtn;

    private InventoryItem getCard;

    private void Start()
    {
        slot = Resources.Load("OutgameUI/slot", typeof(GameObject)) as GameObject;
        desc.enabled = false;
        count = 1;
    }

    /// <summary>
    /// Spawned cards are destroyed and the list is cleared, so the next enable starts with no
    /// leftover buttons.
    /// </summary>
    private void OnDisable()
    {
        foreach (var item in cardBtns)
        {
            Destroy(item.gameObject);
        }

        cardBtns.Clear();
        exitBtn.SetActive(false);
    }

    private void OnEnable()
    {
        confirm.SetActive(true);
        confirm.GetComponentInChildren<UILabel>().text = "240 을 사용하여 카드를 뽑으시겠습니까?";
        title.SetActive(true);
        cardBackface.SetActive(true);
        count = 1;
    }

    public void SetDefaultState()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removing `currentBtn` before the coroutine aligns `cardBtns` with `extraCards`. For example,
    /// with five cards the four unchosen ones take `extraCards[0]` to `extraCards[3]` in list
    /// order.
    /// </summary>
    public void SetCardItem(InventoryItem item, List<int> extraCards)
    {
        getCard = item;

        currentBtn.GetComponent<TweenRotation>().PlayForward();
        currentBtn.GetComponentInChildren<CardBehaviour>().SetCardId(getCard.nItemId);

        desc.text = string.Format("{0}({1})를 획득하였습니다.", CardTable.Get(getCard.nItemId).cardName, CardTable.Get(getCard.nItemId).grade);

        cardBtns.Remove(currentBtn);

        StartCoroutine(ShowOtherCards_Coroutine(currentBtn, extraCards));
    }

    #region Button Pressed

    public void OnApplyButtonPressed()
    {
        // On a later round this re-enables the cards that `OnSelectCard` locked. On the first
        // round the list is empty here because `OnDisable` cleared it.
        ButtonActivate(true);
        
        if (count == 1)
        {
            title.SetActive(false);
            cardBackface.SetActive(false);
            confirm.SetActive(false);

            // One delegate is shared by all cards. `OnSelectCard` tells them apart through
            // `UIButton.current`.
            EventDelegate ed = new EventDelegate();
            ed.Set(this, "OnSelectCard");

            for (int i = 0; i < startCardCount; i++)            //시작 카드 갯수만큼 반복
            {
                var go = Util.AddChildLocal(selectWindow, slot);
                var btn = go.GetComponent<UIButton>();
                btn.onClick.Add(ed);

                cardBtns.Add(go.GetComponent<UIButton>());

            }
            Reposition();
            desc.enabled = true;
            desc.text = "선택해주세요.";

        }
        else
        {
            confirm.SetActive(false);
            StartCoroutine(Shuffle_Coroutine());
        }

    }

    #endregion

    /// <summary>
    /// Flips each card face-down by reversing its rotation tween. After 0.5 s every card slides to
    /// the local origin, and after another 1 s `Reposition` spreads them out again.
    /// </summary>
    private IEnumerator Shuffle_Coroutine()
    {
        foreach (var b in cardBtns)
        {
            b.GetComponent<TweenRotation>().PlayReverse();
        }

        yield return new WaitForSeconds(0.5f);
        foreach (var b in cardBtns)
        {
            TweenPosition tw = b.GetComponent<TweenPosition>();
            tw.from = b.transform.localPosition;
            tw.to = Vector3.zero;
            tw.method = UITweener.Method.EaseInOut;
            tw.ResetToBeginning();
            tw.PlayForward();
        }

        yield return new WaitForSeconds(1);

        Reposition();

        desc.enabled = true;
        desc.text = "선택해주세요.";
    }

    /// <summary>
    /// The clicked button is captured before locking so that `SetCardItem` can flip it. The locked
    /// cards stay unclickable until the next apply press.
    /// </summary>
    private void OnSelectCard()
    {
        CG_UseGachaponReq req = new CG_UseGachaponReq();
        {
            req.gachaIdx = 1100;
            req.nSelectIdx = 1;
            req.nGachaCount = count;
        }
        req.SendPacket();
        currentBtn = UIButton.current;
        ButtonActivate(false);
    }

    /// <summary>
    /// The 1 s wait lets the chosen card's flip play before it is tweened from its own transform to
    /// `tempSlot`. After 2 s the remaining cards get their ids and flip face-up, and the chosen
    /// card is destroyed.
    /// </summary>
    private IEnumerator ShowOtherCards_Coroutine(UIButton button, List<int> extraCards)
    {
        yield return new WaitForSeconds(1);

        TweenTransform twTransform = button.GetComponent<TweenTransform>();
        twTransform.from = button.transform;
        twTransform.to = tempSlot;
        twTransform.method = UITweener.Method.EaseInOut;
        twTransform.ResetToBeginning();
        twTransform.PlayForward();

        yield return new WaitForSeconds(2);

        for (int i = 0; i < cardBtns.Count; i++)
        {
            cardBtns[i].GetComponentInChildren<CardBehaviour>().SetCardId(extraCards[i]);
            cardBtns[i].GetComponent<TweenRotation>().PlayForward();
        }

        cardBtns.Remove(button);
        Destroy(button.gameObject);

        yield return new WaitForSeconds(1);

        // After the first round the confirm prompt is offered again for another draw. After any
        // later round only the exit button appears.
        if (count == 1)
        {
            confirm.SetActive(true);
            confirm.GetComponentInChildren<UILabel>().text = "100000000 인데 또뽑을라고?";
            desc.enabled = false;
        }
        else
        {
            desc.enabled = false;
            exitBtn.SetActive(true);
        }

        ++count;
    }

    /// <summary>
    /// Centres the cards on x = 0, spaced 200 apart, keeping each card's current y and z. With 5
    /// cards `fPoint` is 800, giving x = -400, -200, 0, 200, 400. With 4 cards it is 600, giving
    /// -300, -100, 100, 300.
    /// </summary>
    private void Reposition()
    {
        float fPoint = (cardBtns.Count - 1) * 200;

        for (var i = 0; i < cardBtns.Count; ++i)
        {
            TweenPosition tw = cardBtns[i].GetComponent<TweenPosition>();
            tw.from = cardBtns[i].transform.localPosition;
            Vector3 vec3 = tw.from;
            vec3.x = -(fPoint * 0.5f) + i * 200;
            tw.to = vec3;
            tw.method = UITweener.Method.EaseInOut;
            tw.ResetToBeginning();
            tw.PlayForward();
        }
    }

    private void ButtonActivate(bool flag)
    {
        foreach (var btn in cardBtns)
        {
            btn.enabled = flag;
        }
    }

}
