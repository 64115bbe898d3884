/*
 * Fills one reward list row from a RewardInfo: the icon sprite name, plus a localized title and
 * description looked up by key.
 */
using UnityEngine;

public class RewardListItem : cUIScrollListBase
{
	public UISprite rewardImg;
	public UILabel titleLabel;
	public UILabel descLabel;
	public GameObject complete;

	private RewardInfo rewardInfo;

	void Start () {
	
	}

	public void SetInfo(RewardInfo info)
	{
		rewardInfo = info;

		rewardImg.spriteName = info.iconSpr;
		titleLabel.text = Localization.Get(rewardInfo.titleKey);
		descLabel.text = Localization.Get(info.descKey);
	}
}
