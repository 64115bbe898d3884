/*
 * Shows one lord card with its name and story. When a dock is set, Awake builds a card from
 * card/LordCard and replaces lordCard with it. SetLordCard looks up and displays the info, which
 * GetLordInfo returns.
 */
using UnityEngine;

public class SelectLordPopup : MonoBehaviour {

	public LordCardBhv lordCard;
	public GameObject objLordDock;
	public UILabel lbName;
	public UILabel lbStory;

	private LordCardInfo lordInfo;

	private void Awake()
	{
		if (objLordDock != null)
		{
			GameObject newItem = Util.AddChildLocal(objLordDock, Resources.Load("card/LordCard") as GameObject);
			lordCard = newItem.GetComponent<LordCardBhv>();
		}
	}

	public void SetLordCard(int lordCardId)
	{
		lordInfo = LordCardTable.Get(lordCardId, 0);

		lordCard.SetLordCard(lordInfo);
		lbName.text = lordInfo.LordName;
		lbStory.text = lordInfo.LordStory;
	}

	public LordCardInfo GetLordInfo()
	{
		return lordInfo;
	}
}
