/*
 * Shows a lord card and its story text. Init runs on both Start and OnEnable and uses the user's
 * current lord card, while SetLordInfo shows any given item looked up by id and level.
 */
using UnityEngine;

public class LordInfoView : MonoBehaviour
{
	public LordCardBhv lordCard;

	public UILabel lordDesc;

	private void OnEnable()
	{
		this.Init();
	}

	private void Start()
	{
		this.Init();
	}

	private void Init()
	{
		InventoryItem currentLordCard = AccountSystem.User.GetCurrentLordCard(0);
		LordCardInfo lordInfo = currentLordCard.lordInfo;
		this.lordCard.SetLordCard(lordInfo);
		this.lordDesc.text = lordInfo.LordStory;
	}

	public void SetLordInfo(InventoryItem item)
	{
		LordCardInfo lordCardInfo = LordCardTable.Get(item.nItemId, item.nItemLev);
		this.lordCard.SetLordCard(lordCardInfo);
		this.lordDesc.text = lordCardInfo.LordStory;
	}
}
