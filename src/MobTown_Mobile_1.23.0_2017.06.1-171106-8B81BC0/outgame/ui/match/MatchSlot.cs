/*
 * One player seat on the matching screen, shown as unused, searching, found but hidden, or opened
 * with a lord card. SetSlotState first restores the searching look and then adjusts it per state.
 * SetSlot chooses Hide or Open from user data, and Open reveals the card for the stored
 * lordCardId. If no LordCard child is assigned, one is created from Resources, checked in Awake,
 * Init and SetSlotState.
 */
using UnityEngine;

public class MatchSlot : MonoBehaviour
{
    public enum SlotState
    {
        None = 0,   // 사용되지 않음
        Searching,  // 아직 안들어옴
        Hide,       // 카드는 있지만 본인것이 아님
        Open        // 카드가 깔림
    }

    public enum MatchType
	{
		Single = 0,
		Team
	}

	public UILabel userName;

	public UILabel searchingLabel;      // '찾는중' 라벨

    public UISprite slotBG;             // 슬롯배경

	public GameObject objSlotNone;      // 슬롯이 비었을때 나타나는 회색배경

	public GameObject glasses;			// 안경 아이콘
	public GameObject openEff;			// 오픈 이펙트
	public LordCardBhv lordCard;
	public MatchType matchType;

	private int lordCardId;
	private SlotState slotState = SlotState.None;

    void Awake()
    {
        if( lordCard == null )
            _AddLordCard();
    }

    void OnEnable()
    {
		Init();
	}

    /// <summary>
    /// Clears the name and card id and hides the card. A seat in use returns to Searching, while a
    /// None seat stays None.
    /// </summary>
    public void Init()
    {
        if (lordCard == null)
            _AddLordCard();

        if ( lordCard != null )
            lordCard.ActivateWidget(false);

        lordCardId = 0;
		userName.text = string.Empty;

		if (slotState != SlotState.None)
			SetSlotState(SlotState.Searching);
	}

    public SlotState GetSlotType()
    {
        return slotState;
    }

	public void SetSlotState(SlotState state)
	{
        if (lordCard == null)
            _AddLordCard();

        slotState = state;

        // Every call resets to the Searching look ("search_lord" background, label, glasses, no
        // grey box), so each case only changes what differs; Searching itself uses the default
        // branch with that look.
        slotBG.enabled = true;
        searchingLabel.enabled = true;

        slotBG.spriteName = "search_lord";

        glasses.SetActive(true);

        objSlotNone.SetActive(false);

		switch ( slotState )
		{
			case SlotState.None:
				searchingLabel.enabled = false;
                slotBG.enabled = false;
                
                objSlotNone.SetActive(true);
				glasses.SetActive(false);
				break;
			// Hide shows the "found_lord" background with the card art still hidden.
			case SlotState.Hide:
				searchingLabel.enabled = false;
                slotBG.spriteName = "found_lord";

                lordCard.ActivateWidget(false);
                
                glasses.SetActive(false);
				break;
			case SlotState.Open:
                searchingLabel.enabled = false;
                slotBG.enabled = false;
                
                glasses.SetActive(false);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// index is not read. A card id of 0 means no player, so the seat is reset through Init
	/// instead.
	/// </summary>
	public void SetSlot(RoomUserInfo userInfo, int index)
	{
		lordCardId = userInfo.nLordCard;
		if( lordCardId == 0 )
		{
			Init();
			return;
		}

		// A seat already opened stays opened when user data is refreshed; any other seat shows as
		// found but hidden.
		if( slotState == SlotState.Open )
		{
			SetSlotState(SlotState.Open);
		}
		else
		{
			SetSlotState(SlotState.Hide);
		}

		userName.text = userInfo.szCharacterName;
	}

	public void Open( bool showEff = true )
	{
        // None seats are never opened, so unused seats keep the grey background.
        if (slotState == SlotState.None)
            return;

        SetSlotState(SlotState.Open);

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
            SceneSingleton<MetaGameAudioController>.Instance.OpenPlayer();

        if (showEff)
		  openEff.SetActive(true);

		// lordCardId is the value stored by the last SetSlot, or 0 after Init.
		LordCardInfo cardInfo = LordCardTable.Get(lordCardId);
		lordCard.SetLordCard(cardInfo);
	}

    void _AddLordCard()
    {
        GameObject objCard = Util.AddChildLocal(this.gameObject, Resources.Load("card/LordCard") as GameObject);
        lordCard = objCard.GetComponent<LordCardBhv>();
    }
}
