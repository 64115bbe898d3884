/*
 * Holds one public clip per menu action and gives each action a parameterless method that hands
 * that clip to AudioPlayer.Instance.Play, so UI events can trigger sounds by method name. None of
 * these methods checks AudioPlayer.Instance for null, so it must exist whenever one of them is
 * called.
 */
using UnityEngine;

public class MetaGameAudioController : SceneSingleton<MetaGameAudioController> {
    /// <summary>
    /// Each clip field below is read by exactly one method of this class.
    /// </summary>
    public AudioClip pageDown;
    public AudioClip pageUp;
    public AudioClip vsBtn;
    public AudioClip showCardList;
    public AudioClip hideCardList;
    public AudioClip cardSelect;
    public AudioClip cardScroll;
    public AudioClip cardLevupTarget;
    public AudioClip cardLevupExp;
    public AudioClip cardLevupLev;
    public AudioClip cardGradeup;
    public AudioClip cardComposite;
    public AudioClip deckCancel;
    public AudioClip deckSet;
    public AudioClip changeLord;
    public AudioClip lordSet;
    public AudioClip rollback;
    public AudioClip selectCardToSell;
    public AudioClip sellCards;
	public AudioClip socketExtract;
	public AudioClip socketEquip;
	public AudioClip socketUnEquip;
    public AudioClip openCardpack;
    public AudioClip getLow;
    public AudioClip getHighGen;
    public AudioClip getLowLord;
    public AudioClip getHighLord;
    public AudioClip selectFriend;
    public AudioClip selectItem;
    public AudioClip openPlayer;
    public AudioClip count;
    public AudioClip startGame;
    public AudioClip eventNotice;

	public void PageDown()
	{
		AudioPlayer.Instance.Play(this.pageDown);
	}

	public void PageUp()
	{
		AudioPlayer.Instance.Play(this.pageUp);
	}

	public void EnterMatch()
	{
		// This plays vsBtn, whose name does not match the method's.
		AudioPlayer.Instance.Play(this.vsBtn);
	}

	public void ShowCardList()
	{
		AudioPlayer.Instance.Play(this.showCardList);
	}

	public void HideCardList()
	{
		AudioPlayer.Instance.Play(this.hideCardList);
	}

	public void CardSelect()
	{
		AudioPlayer.Instance.Play(this.cardSelect);
	}

	public void CardScroll()
	{
		AudioPlayer.Instance.Play(this.cardScroll);
	}

	public void CardUpgradeTarget()
	{
		// This plays cardLevupTarget; the method says Upgrade where the field says Levup, so
		// search by field name when changing this clip.
		AudioPlayer.Instance.Play(this.cardLevupTarget);
	}

	public void CardLevupExp()
	{
		AudioPlayer.Instance.Play(this.cardLevupExp);
	}

	public void CardLevupLev()
	{
		AudioPlayer.Instance.Play(this.cardLevupLev);
	}

	public void CardGradeUp()
	{
		AudioPlayer.Instance.Play(this.cardGradeup);
	}

	public void CardComposite()
	{
		AudioPlayer.Instance.Play(this.cardComposite);
	}

	public void GenCancel()
	{
		// This plays deckCancel; the Gen prefix of the method does not appear in the field name.
		AudioPlayer.Instance.Play(this.deckCancel);
	}

	public void GenSet()
	{
		// This plays deckSet, the counterpart of GenCancel.
		AudioPlayer.Instance.Play(this.deckSet);
	}

	public void ChangeLordBtn()
	{
		// This plays changeLord; the Btn suffix exists only on the method.
		AudioPlayer.Instance.Play(this.changeLord);
	}

	public void SelectLord()
	{
		// SelectLord maps to lordSet, not to a field named after the method.
		AudioPlayer.Instance.Play(this.lordSet);
	}

	public void RollBack()
	{
		AudioPlayer.Instance.Play(this.rollback);
	}

    public void SelectCardToSell()
    {
        AudioPlayer.Instance.Play(this.selectCardToSell);
    }

	public void SellCards()
	{
		AudioPlayer.Instance.Play(this.sellCards);
	}

    public void SocketExtract()
	{
		AudioPlayer.Instance.Play(this.socketExtract);
	}

	public void SocketEquip()
	{
		AudioPlayer.Instance.Play(this.socketEquip);
	}

	public void SocketUnEquip()
	{
		AudioPlayer.Instance.Play(this.socketUnEquip);
	}

    public void OpenCardpack()
    {
        AudioPlayer.Instance.Play(this.openCardpack);
    }

    public void GetCardLow()
    {
        // This plays getLow; the Card in the method name is absent from the field, as for the
        // three methods after it.
        AudioPlayer.Instance.Play(this.getLow);
    }

    public void GetCardHighGen()
    {
        AudioPlayer.Instance.Play(this.getHighGen);
    }

    public void GetCardLowLord()
    {
        AudioPlayer.Instance.Play(this.getLowLord);
    }

    public void GetCardHighLord()
    {
        AudioPlayer.Instance.Play(this.getHighLord);
    }

    public void SelectFriendCard()
    {
        // This plays selectFriend; the Card suffix exists only on the method.
        AudioPlayer.Instance.Play(this.selectFriend);
    }

	public void SelectItemCard()
	{
		// This plays selectItem; as with SelectFriendCard, the Card suffix exists only on the
		// method.
		AudioPlayer.Instance.Play(this.selectItem);
	}

	public void OpenPlayer()
	{
		AudioPlayer.Instance.Play(this.openPlayer);
	}

	public void Count()
	{
		AudioPlayer.Instance.Play(this.count);
	}

	public void GameStart()
	{
		// GameStart plays startGame; the word order differs between the method and the field.
		AudioPlayer.Instance.Play(this.startGame);
	}

    public void EventNotice()
    {
        AudioPlayer.Instance.Play(this.eventNotice);
    }
}
