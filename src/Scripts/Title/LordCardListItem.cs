/*
 * Shows one lord card in a scroll list, with a highlight that marks it as the current choice of
 * the parent LordSelectController. Awake builds the card view from the "card/LordCard" prefab
 * under objLordDock, but only when a dock is assigned. SetInfo fills the card and sets the
 * highlight by comparing the item's info with the controller's current selection.
 */
using UnityEngine;

public class LordCardListItem : cUIScrollListBase {

	#region 멤버 변수

	public LordCardBhv lordCard;
	public GameObject objLordDock;
	public GameObject onSelectEff;

	private LordSelectController lordSelectController;

	private CardInfo info;

	#endregion

	private void Awake()
	{
		if (objLordDock != null)
		{
			GameObject newItem = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
			lordCard = newItem.GetComponent<LordCardBhv>();
		}
	}

	private void Start()
	{
		lordSelectController = NGUITools.FindInParents<LordSelectController>(gameObject);
	}

	public void SetInfo(int index, CardInfo cardInfo)
	{
		// Passing the same CardInfo again skips the card and highlight refresh.
		if (info == cardInfo)
			return;

		// Only lord-card ids update the card view; info is stored either way.
		if (ItemInfo.IsLordCardItem(cardInfo.cardId))
		{
			lordCard.SetLordCard(LordCardTable.Get(cardInfo.cardId, 0));
		}

		info = cardInfo;

		// SetInfo can run before Start has found the controller, so the lookup is repeated here.
		if (lordSelectController == null)
		{
			lordSelectController = NGUITools.FindInParents<LordSelectController>(gameObject);
		}

		// Reference comparison with the controller's selection decides the highlight.
		if (lordSelectController.GetCurrentInfo() == info)
		{
			onSelectEff.SetActive(true);
		}
		else
		{
			onSelectEff.SetActive(false);
		}
	}

	public CardInfo GetInfo()
	{
		return info;
	}

	public void ActiveOnSelect(bool flag)
	{
		onSelectEff.SetActive(flag);
	}
}
