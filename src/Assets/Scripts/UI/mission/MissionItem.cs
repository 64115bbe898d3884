/*
 * Fills one mission row from a MissionInfo. SetMissionItem picks the background by mission kind,
 * shows progress and decides whether the reward is claimable, already collected or still in
 * progress, then sets the reward icon, texts and widths. A local showMission flag carries that
 * decision into the reward layout and hides reward and EXP widgets once a reward has been
 * collected. Socket-item icons come from an asset bundle through the LoadEquip coroutine, which
 * swaps the sprite's atlas. Each later SetMissionItem call therefore stops a pending load and
 * restores the default atlas. OnRewardButtonPressed sends the claim request for the mission last
 * passed in.
 */
using UnityEngine;
using System.Collections;

public class MissionItem : cUIScrollListBase {

	public UISprite bgLeft;	
	public UISprite bgRight;
	public UISprite bgTop;
	public UISprite bgBottom;

	public UISprite expIcon;
	public UILabel expLabel;

	public UISprite rewardFrame;
	public UISprite rewardSprite;
	public UILabel   rewardTitle;
	public UILabel   rewardLabel;

	public UISprite completeSprite;
	public UILabel descLabel;
	public UILabel countLabel;
	public UIButton btnGetReward;

	private MissionInfo mInfo = null;
	/// <summary>
	/// Captured in Awake before any LoadEquip swap, and used to undo that swap for non-socket
	/// rewards.
	/// </summary>
	private UIAtlas	defaultAtlas = null;

	/// <summary>
	/// Filled with daily, week or month to choose the left and right background sprites.
	/// </summary>
	private string bgSprL = "list_{0}_left";
	private string bgSprR = "list_{0}_right";

	/// <summary>
	/// Left background widths for three layouts: EXP plus item, item only, EXP only. Each pairs
	/// with the reward frame width below.
	/// </summary>
	private const int bgLeftFullWidth = 604;
	private const int bgLeftOnlyReward = 684;
	private const int bgLeftOnlyEXP = 779;

	/// <summary>
	/// Each frame width plus its background width gives 904 (604 + 300, 684 + 220, 779 + 125), so
	/// the row keeps one total width.
	/// </summary>
	private const int rewardFrameFullWidth = 300;
	private const int rewardFrameOnlyReward = 220;
	private const int rewardFrameOnlyEXP = 125;

	void Awake()
	{
		defaultAtlas = rewardSprite.atlas;
	}

	public void SetMissionItem(MissionInfo info, MissionController.MissionListType type) {
		
		// A disabled sprite means a LoadEquip coroutine from an earlier call is still pending;
		// stopping it keeps the old icon from arriving after the new data is set.
		if(!rewardSprite.enabled) {
			StopAllCoroutines();
			rewardSprite.enabled = true;
		}

		mInfo = info;
		descLabel.text = Util.GetFormattedLocalization(info.m_szTitle);

		// None hides both end caps, First shows only the top, Last only the bottom; any other
		// value leaves the caps as they were.
		switch(type) {
		case MissionController.MissionListType.None: {
			NGUITools.SetActive(this.bgTop.gameObject, false);
			NGUITools.SetActive(this.bgBottom.gameObject, false);
			break;	
		}
		case MissionController.MissionListType.First: {
			NGUITools.SetActive(this.bgTop.gameObject, true);
			NGUITools.SetActive(this.bgBottom.gameObject, false);
			break;
		}
		case MissionController.MissionListType.Last: {
			NGUITools.SetActive(this.bgTop.gameObject, false);
			NGUITools.SetActive(this.bgBottom.gameObject, true);
			break;
		}
		default: break;
		}

		// Set only when the reward is not yet collected, whether claimable or in progress; it
		// later decides whether reward and EXP widgets are shown.
		bool showMission = false;

		// m_Type 1 to 3 read daily, weekly and monthly counters, 4 a general event counter and 5
		// the user level. Any other value leaves background, count and button untouched and
		// showMission false.
		switch(info.m_Type) {
			case 1: {
				bgLeft.spriteName = (string.Format(bgSprL, "daily"));
				bgRight.spriteName = (string.Format(bgSprR, "daily"));

				int nowCount = AccountSystem.User.GetDailyEventValue( info.m_nEventType );
				// The shown count is capped at the goal, so progress 12 on a goal of 10 displays (
				// 10 / 10 ).
				countLabel.text = string.Format("( {0} / {1} )", nowCount > info.m_nEventValue ? info.m_nEventValue : nowCount, info.m_nEventValue );
				if (nowCount >= info.m_nEventValue) {
					int dailyState = AccountSystem.User.GetDailyEventState( info.m_nEventType );
					// m_nEventState must be nonzero here. The claim flag is the last decimal digit
					// of dailyState / m_nEventState: state 10 with m_nEventState 10 gives 1,
					// meaning collected, while 0 or any other digit keeps the button enabled.
					int sigTime = dailyState/info.m_nEventState;

					sigTime %= 10;//0: 첫도전이거나 보상 미수령, 1: 이미 보상 수령

					if( 1 != sigTime )
					{
						btnGetReward.isEnabled = true;
						showMission = true;
						NGUITools.SetActive( completeSprite.gameObject, false);
					}
					else
					{
						btnGetReward.isEnabled = false;
						NGUITools.SetActive(rewardSprite.gameObject, false);
						NGUITools.SetActive(rewardLabel.gameObject, false);
						NGUITools.SetActive(rewardTitle.gameObject, false);
						NGUITools.SetActive( completeSprite.gameObject, true);
					}
				}
				else {
					btnGetReward.isEnabled = false;
					showMission = true;
					NGUITools.SetActive( completeSprite.gameObject, false);
				}
			}

			break;
			case 2: {
				bgLeft.spriteName = (string.Format(bgSprL, "week"));
				bgRight.spriteName = (string.Format(bgSprR, "week"));
				
				int nowCount = AccountSystem.User.GetWeeklyEventValue( info.m_nEventType );
				
				countLabel.text = string.Format("( {0} / {1} )", nowCount > info.m_nEventValue ? info.m_nEventValue : nowCount, info.m_nEventValue );
				if (nowCount >= info.m_nEventValue) {
					int state = AccountSystem.User.GetWeeklyEventState( info.m_nEventType );
					// Weekly rewards use a plain flag: only state 0 counts as unclaimed; any other
					// value counts as collected.
					if (state == 0) {
						btnGetReward.isEnabled = true;
						showMission = true;
						NGUITools.SetActive( completeSprite.gameObject, false);
					}
					else {
						btnGetReward.isEnabled = false;
						NGUITools.SetActive(rewardSprite.gameObject, false);
						NGUITools.SetActive(rewardLabel.gameObject, false);
						NGUITools.SetActive(rewardTitle.gameObject, false);
						NGUITools.SetActive( completeSprite.gameObject, true);
					}
				}
				else {
					btnGetReward.isEnabled = false;
					showMission = true;
					NGUITools.SetActive( completeSprite.gameObject, false);
				}
			}
			break;

			case 3: {
				bgLeft.spriteName = (string.Format(bgSprL, "month"));
				bgRight.spriteName = (string.Format(bgSprR, "month"));

				int nowCount = AccountSystem.User.GetMonthlyEventValue( info.m_nEventType );
				countLabel.text = string.Format("( {0} / {1} )", nowCount > info.m_nEventValue ? info.m_nEventValue : nowCount, info.m_nEventValue );
				if (nowCount >= info.m_nEventValue) {
					int state = AccountSystem.User.GetMonthlyEventState( info.m_nEventType );
					if (state == 0) {
						btnGetReward.isEnabled = true;
						showMission = true;
						NGUITools.SetActive( completeSprite.gameObject, false);
					}
					else {
						btnGetReward.isEnabled = false;
						NGUITools.SetActive(rewardSprite.gameObject, false);
						NGUITools.SetActive(rewardLabel.gameObject, false);
						NGUITools.SetActive(rewardTitle.gameObject, false);
						NGUITools.SetActive( completeSprite.gameObject, true);
					}
				}
				else {
					btnGetReward.isEnabled = false;
					showMission = true;
					NGUITools.SetActive( completeSprite.gameObject, false);
				}
			}
			break;

			case 4: {
				bgLeft.spriteName = (string.Format(bgSprL, "month"));
				bgRight.spriteName = (string.Format(bgSprR, "month"));
				
				int nowCount = AccountSystem.User.GetEventValue( info.m_nEventType );
				//R889. 평상시에는 퀘스트의 완료시, 보유 현항 혹은 보유도달 혹은 목표치로 보이도록 표기 ,*보유 현황 혹은 보유 도달 혹은 (8/8)
				countLabel.text = string.Format("( {0} / {1} )", nowCount > info.m_nEventValue ? info.m_nEventValue : nowCount, info.m_nEventValue );
				if (nowCount >= info.m_nEventValue) {
					int iEventState = AccountSystem.User.GetEventState( info.m_nEventType );
					// Same last-digit test as the daily case, applied to the general event state.
					int sigTime = iEventState/info.m_nEventState;
					
					sigTime %= 10;//0: 첫도전이거나 보상 미수령, 1: 이미 보상 수령

					if( 1 != sigTime )
					{
						btnGetReward.isEnabled = true;
						showMission = true;
						NGUITools.SetActive( completeSprite.gameObject, false);
					}
					else
					{
						btnGetReward.isEnabled = false;
						NGUITools.SetActive(rewardSprite.gameObject, false);
						NGUITools.SetActive(rewardLabel.gameObject, false);
						NGUITools.SetActive(rewardTitle.gameObject, false);
						NGUITools.SetActive( completeSprite.gameObject, true);
					}
				}
				else {
					btnGetReward.isEnabled = false;
					showMission = true;
					NGUITools.SetActive( completeSprite.gameObject, false);
				}
			}
				break;

			case 5: {
				bgLeft.spriteName = (string.Format(bgSprL, "month"));
				bgRight.spriteName = (string.Format(bgSprR, "month"));
				
				// Level missions show no count and compare the user level with the goal; the event
				// state must be exactly 1 to count as collected.
				int nowLevel = AccountSystem.User.Level;
				countLabel.text =  string.Empty;
				if (nowLevel >= info.m_nEventValue) {
					int iEventState = AccountSystem.User.GetEventState( info.m_nEventType );
					int sigTime = iEventState;
					
					if( 1 != sigTime )
					{
						btnGetReward.isEnabled = true;
						showMission = true;
						NGUITools.SetActive( completeSprite.gameObject, false);
					}
					else
					{
						btnGetReward.isEnabled = false;
						NGUITools.SetActive(rewardSprite.gameObject, false);
						NGUITools.SetActive(rewardLabel.gameObject, false);
						NGUITools.SetActive(rewardTitle.gameObject, false);
						NGUITools.SetActive( completeSprite.gameObject, true);
					}
				}
				else {
					btnGetReward.isEnabled = false;
					showMission = true;
					NGUITools.SetActive( completeSprite.gameObject, false);
				}
			}
				break;
		}

		// Undoes an atlas swap left by an earlier socket reward; socket rewards keep whatever
		// atlas LoadEquip assigns.
		if(ItemInfo.IsSocketItem(info.m_nItemId) == false) rewardSprite.atlas = defaultAtlas;

		// Item type 0 is an EXP-only reward: item widgets stay hidden and the widest background is
		// used. EXP shows only when positive and the reward is not collected.
		if(info.m_nItemType == 0) {
			NGUITools.SetActive(rewardSprite.gameObject, false);
			NGUITools.SetActive(rewardLabel.gameObject, false);
			NGUITools.SetActive(rewardTitle.gameObject, false);

			if( info.m_nEXP > 0 && showMission) {
				NGUITools.SetActive(expIcon.gameObject, true);
				NGUITools.SetActive(expLabel.gameObject, true);
				expLabel.text = info.m_nEXP.ToString("#,##0");
			}
			else {
				NGUITools.SetActive(expIcon.gameObject, false);
				NGUITools.SetActive(expLabel.gameObject, false);
			}

			bgLeft.width = bgLeftOnlyEXP;
			rewardFrame.width = rewardFrameOnlyEXP;
		} else {
			// Reward widgets follow showMission, so a collected mission keeps them hidden.
			NGUITools.SetActive(rewardSprite.gameObject, showMission);
			NGUITools.SetActive(rewardLabel.gameObject, showMission);
			NGUITools.SetActive(rewardTitle.gameObject, showMission);

			// Types 100, 200, 300, 500 and 600 set the icon and texts; any other type leaves the
			// previous contents of these widgets in place.
			switch( info.m_nItemType )
			{
				// Item ids 70000002 and 70000003 get fixed icons, and socket items load
				// asynchronously. Other shop items map their image name to an icon, defaulting to
				// the card pack.
				case 100:
					ShopItemInfo shopItem = ShopItemTable.GetItem(info.m_nItemId);
					if(info.m_nItemId == 70000002)
					{
						rewardSprite.spriteName = "icon_gradeup";
					}
					else if(info.m_nItemId == 70000003) 
					{
						rewardSprite.spriteName = "icon_composite";
					}
					else if(ItemInfo.IsSocketItem(info.m_nItemId) == true)
					{
						SocketInfo socketItem = SocketTable.Get(info.m_nItemId);
						if(socketItem != null)
						{
							string sprName = string.Format("{0}_s", socketItem.socketSpr);
							// Starts the asynchronous icon load; the sprite stays disabled until
							// it completes.
							StartCoroutine(LoadEquip(sprName, rewardSprite));

						}
					}
					else if(shopItem != null)
					{
						if (shopItem.itemImgName.Equals("gacha_equip")) {
							rewardSprite.spriteName = "icon_equip";
						}
						else if (shopItem.itemImgName.Equals("gacha_rare_2")) {
							rewardSprite.spriteName = "icon_box1";
						}
						else if (shopItem.itemImgName.Equals("gacha_rare_1")) {
							rewardSprite.spriteName = "icon_box2";
						}
						else {
							rewardSprite.spriteName = "icon_cardpack";
						}
					}
					else {
						rewardSprite.spriteName = "icon_cardpack";	
					}

					rewardTitle.text = Localization.GetCard(string.Format("{0}", info.m_nItemId));
					rewardLabel.text = info.m_nAmount.ToString();
					break;

				case 300:
					rewardTitle.text = Localization.Get("oui_reward_cash");
					// Cash and coin amounts get thousands separators, so 12500 shows as 12,500;
					// the other types print plain numbers.
					rewardLabel.text = info.m_nAmount.ToString("#,##0");
					rewardSprite.spriteName = "icon_cash";
					break;

				case 200:
					rewardTitle.text = Localization.Get("oui_reward_coin");
					rewardLabel.text = info.m_nAmount.ToString("#,##0");
					rewardSprite.spriteName = "icon_coin";
					break;

				case 500:
					rewardTitle.text = Localization.Get("oui_reward_royalseal");
					rewardLabel.text = info.m_nAmount.ToString();
					rewardSprite.spriteName = "icon_seal";
					break;

				case 600:
					rewardTitle.text = Localization.Get("oui_reward_peach");
					rewardLabel.text = info.m_nAmount.ToString();
					rewardSprite.spriteName = "icon_peach";
					break;
			}

			// Scales the icon so its longer side is 80 pixels: a 120 x 60 sprite gives ratio
			// 80/120 and becomes 80 x 40.
			rewardSprite.MakePixelPerfect();
			float ratio = 80.0f / System.Math.Max(rewardSprite.width, rewardSprite.height);
			rewardSprite.SetDimensions( Mathf.RoundToInt(rewardSprite.width * ratio), Mathf.RoundToInt(rewardSprite.height * ratio) );

			// A positive EXP reward alongside an item uses the shared layout (604/300); otherwise
			// the row uses the item-only layout (684/220).
			if( info.m_nEXP > 0 ) {
				if(showMission) {
					NGUITools.SetActive(expIcon.gameObject, true);
					NGUITools.SetActive(expLabel.gameObject, true);
					expLabel.text = info.m_nEXP.ToString("#,##0");
				}
				else {
					NGUITools.SetActive(expIcon.gameObject, false);
					NGUITools.SetActive(expLabel.gameObject, false);
				}

				bgLeft.width = bgLeftFullWidth;
				rewardFrame.width = rewardFrameFullWidth;
			}
			else {
				NGUITools.SetActive(expIcon.gameObject, false);
				NGUITools.SetActive(expLabel.gameObject, false);
	
				bgLeft.width = bgLeftOnlyReward;
				rewardFrame.width = rewardFrameOnlyReward;
			}
		}
	}

	/// <summary>
	/// Relies on SetMissionItem having set mInfo. The button is disabled at once, so repeated
	/// presses send no second request until the row is filled again.
	/// </summary>
	public void OnRewardButtonPressed() {
		CG_GetMissionRewardReq kNetAction = new CG_GetMissionRewardReq();
		kNetAction.nMissionId = mInfo.m_Id;
		kNetAction.SendPacket();
		
		btnGetReward.isEnabled = false;
	}

	/// <summary>
	/// Hides the sprite while the equip bundle loads. If the load request is null, the sprite stays
	/// hidden until SetMissionItem enables it again.
	/// </summary>
	IEnumerator LoadEquip(string sprName, UISprite spr)
	{
		spr.enabled = false;

		UIAtlas equipAtlas = null;

		AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
		if (request == null)
			yield break;
		yield return StartCoroutine(request);

		GameObject equip = request.GetAsset<GameObject>();
		// Replaces the sprite's atlas; SetMissionItem restores defaultAtlas for later non-socket
		// rewards.
		equipAtlas = equip.GetComponent<UIAtlas>();
		spr.atlas = equipAtlas;
		spr.spriteName = sprName;
		spr.enabled = true;
	}

}
