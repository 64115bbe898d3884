/*
 * Runs the card upgrade screen, which holds several sub-views, one for each ReinforceType:
 * level-up (shared by general, lord and socket modes), composite, general grade-up, lord grade-up
 * and socket extraction. SetReinforceState, called from the tab toggles, records the type and
 * shows only the matching view. The type then routes card additions and removals, success results,
 * help text and back presses to that view. The screen and the source card list slide with
 * TweenPositions that Awake finds by their y values. The finish callback either hides the main
 * lobby or deactivates the screen, as in the other lobby controllers.
 */
using System;
using UnityEngine;

public class UpgradeController : MonoBehaviour, ILobbyControl
{
	public enum CardType { None, Target, Source }

	public UpgradeTab[] upgradeTabs;
	
	// 합성, 강화에 소스로 사용될 카드 리스트
	public CardListPopup cardList;

	public UpgradeView upgradeView;
	public GenGradeUpView genGradeUpView;
	public LordGradeUpView lordGradeUpView;
	public SocketExtractView socketExtractView;
	public GenCompositeView genCompositeView;

	public UpgradeTopView topView;

	#region help
	public GameObject helpPopup;
	public UILabel helpDesc;
	public UILabel helpTitle;
	#endregion

	public GameObject screenOut;
	public GameObject objRoof;

	public UIButton btnBack;

	public Color trueColor;
	public Color falseColor;

	#region reinforce Type 관련
	/// <summary>
	/// Current mode. Every routing method below switches on it, so it must be set through
	/// SetReinforceState before cards are added.
	/// </summary>
	ReinforceType reinforceType;
	#endregion
	#region Animation 관련
	TweenPosition tp;
	/// <summary>
	/// A TweenPosition is picked as this one when its from or to y equals cardListTweenY. The
	/// screen tween is picked by a y of 950. A tween matching neither is ignored, and if several
	/// match, the last one wins.
	/// </summary>
	TweenPosition cardListUpTP;		// 카드리스트 Up 애니메이션
	TweenPosition cardListTP;

	const float cardListTweenY = 260f;
	#endregion

	/// <summary>
	/// Bound by method name in Start, so renaming ConfirmNoMoneyApply or ConfirmNoMoneyCancel
	/// breaks these delegates.
	/// </summary>
	public EventDelegate confirmNoMoneyApply = new EventDelegate();
	public EventDelegate confirmNoMoneyCancel = new EventDelegate();

    private bool toActive = true;

	void Awake() {
		TweenPosition[] tps = GetComponents<TweenPosition>();
		for (int i = 0; i < tps.Length; i++) {
			if (tps[i].from.y == 950 || tps[i].to.y == 950) {
				tp = tps[i];
			}
			else if (tps[i].from.y == cardListTweenY || tps[i].to.y == cardListTweenY) {
				cardListUpTP = tps[i];
			}
		}

		cardListTP = cardList.GetComponent<TweenPosition>();
	}

	void OnEnable() {
		LobbyStage.SetState(LobbyState.Lobby_Reinforce);

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, true);

		// Only tab 0's visuals are activated here. The reinforce type itself is changed through
		// OnToggleChange or SetReinforceState.
		upgradeTabs[0].Activate();

		topView.Refresh();

        toActive = true;

		tp.PlayForward();

		// A flag value of 0 closes the help popup on entry. A value of 1 makes OnTweenFinished
		// open the help popup and reset the flag to 0, so the popup appears automatically only
		// once.
		if (AppSingleton<AccountSystem>.Instance.IsGenUpgradeNotify == 0)
			OnHelpCloseBtnPressed();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageDown();
        }
	}

	void Start() {
		confirmNoMoneyApply.Set(this, "ConfirmNoMoneyApply");
		confirmNoMoneyCancel.Set(this, "ConfirmNoMoneyCancel");

        toActive = true;

		tp.PlayForward();
	}

	public void OnTweenFinished()
	{
        if (toActive)
        {
            LobbyStage.SetMainActive(false, null);

			AppSingleton<AccountSystem>.Instance.TrackUserFunnel("EnterUpgrade");

			if (AppSingleton<AccountSystem>.Instance.IsGenUpgradeNotify == 1) {
                OnHelpButtonPressed();
				AppSingleton<AccountSystem>.Instance.IsGenUpgradeNotify = 0;
            }

			if(CameraResolution.Instance.isDefaultResolution) objRoof.SetActive(false);
            else objRoof.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        NGUITools.SetActive(LobbyStage.Instance.deactiveSpr, false);
    }

	public void OnBackButtonPressed() {
		// When the card list is open, a back press closes the current mode's card list instead of
		// leaving the screen. The level-up and socket level-up modes all close through the shared
		// upgradeView.
		if (!btnBack.isEnabled) return;

		if (cardList.gameObject.activeInHierarchy) {
			switch(reinforceType) {
			case ReinforceType.LevelUp_General:
				upgradeView.OnCloseBtnPressed();
				break;
			case ReinforceType.LevelUp_Lord:
				upgradeView.OnCloseBtnPressed();
				break;
			case ReinforceType.Composite_General:
				genCompositeView.OnCloseBtnPressed();
				break;
			case ReinforceType.GradeUp_General:
                genGradeUpView.OnCloseBtnPressed();
				break;
			case ReinforceType.GradeUp_Lord:
				lordGradeUpView.OnCloseBtnPressed();
				break;
			case ReinforceType.Extract_Socket:
				socketExtractView.OnCloseBtnPressed();
				break;
			case ReinforceType.LevelUp_Socket:
				upgradeView.OnCloseBtnPressed();
				break;
			default:
				break;
			}

			return;
		}

		objRoof.SetActive(true);

        LobbyStage.SetMainActive(true, this);
	}

	// 도움말 팝업 닫기
	public void OnHelpCloseBtnPressed() {
		helpPopup.GetComponent<TweenScale>().PlayReverse();
	}

	public void SetDefaultState() {
        toActive = false;

		if(tp != null) tp.PlayReverse();

        if (SceneSingleton<MetaGameAudioController>.Instance != null)
        {
            SceneSingleton<MetaGameAudioController>.Instance.PageUp();
        }
	}

	public ReinforceType GetReinforceType() {
		return reinforceType;
	}

	// 도움말 팝업 열기
	public void OnHelpButtonPressed() {
		string desc = string.Empty;
		// An unknown type leaves the description empty. The help title is set separately in
		// SetReinforceState.
		switch(reinforceType) {
		case ReinforceType.LevelUp_General:
			desc = Localization.Get("oui_upgrade_help_levelup_gen");
			break;
		case ReinforceType.LevelUp_Lord:
			desc = Localization.Get("oui_upgrade_help_levelup_lord");
			break;
		case ReinforceType.Composite_General:
			desc = Localization.Get("oui_upgrade_help_gen");
			break;
		case ReinforceType.GradeUp_General:
			desc = Localization.Get("oui_upgrade_help_gradeup_gen");
			break;
		case ReinforceType.GradeUp_Lord:
			desc = Localization.Get("oui_upgrade_help_lord");
			break;
		case ReinforceType.Extract_Socket:
			desc = Localization.Get("oui_upgrade_help_extract_socket");
			break;
		case ReinforceType.LevelUp_Socket:
			desc = Localization.Get("oui_upgrade_help_levelup_socket");
			break;

		default:
			break;
		}
		helpDesc.text = desc;

		helpPopup.GetComponent<TweenScale>().PlayForward();
	}

	public void OnToggleChange() {
		// Reacts only when a toggle turns on. Tabs 0 to 3 map to general level-up, composite,
		// general grade-up and socket extraction. Every other tab is deactivated. If the current
		// toggle is not one of the first four, targetIndex stays -1 and all tabs are deactivated.
		if (UIToggle.current.value) { // 선택시.
			int targetIndex = -1;
			if (UIToggle.current == upgradeTabs[0].toggle) {
				targetIndex = 0;
				upgradeTabs[0].Activate();
				SetReinforceState(ReinforceType.LevelUp_General);
			}
			else if (UIToggle.current == upgradeTabs[1].toggle) {
				targetIndex = 1;
				upgradeTabs[1].Activate();
				SetReinforceState(ReinforceType.Composite_General);
			}
			else if (UIToggle.current == upgradeTabs[2].toggle) {
				targetIndex = 2;
				upgradeTabs[2].Activate();
				SetReinforceState(ReinforceType.GradeUp_General);
			}
			else if (UIToggle.current == upgradeTabs[3].toggle) {
				targetIndex = 3;
				upgradeTabs[3].Activate();
				SetReinforceState(ReinforceType.Extract_Socket);
			}

			for (int i = 0 ; i < upgradeTabs.Length ; i++) {
				if (i != targetIndex) {
					upgradeTabs[i].DeActivate();
				}
			}
		}
	}

	/// <summary>
	/// The top view is refreshed for every type. The three level-up types forward nothing to a
	/// sub-view.
	/// </summary>
	public void OnSuccess(InventoryItem item) {
		topView.Refresh();

		switch(reinforceType) {
		case ReinforceType.LevelUp_General:
		case ReinforceType.LevelUp_Lord:
		case ReinforceType.LevelUp_Socket:
            break;
		case ReinforceType.Composite_General:
			genCompositeView.OnSuccess(item);
			break;
		case ReinforceType.GradeUp_General:
			genGradeUpView.OnSuccess(item);
			break;
		case ReinforceType.GradeUp_Lord:
			lordGradeUpView.OnSuccess(item);
			break;
		case ReinforceType.Extract_Socket:
			socketExtractView.OnSuccess(item);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each branch leaves exactly one sub-view active. upgradeView serves all three level-up types
	/// and is switched into General, Lord or Socket mode. The top view state and the help title key
	/// both use the enum's integer value, for example "oui_upgrade_type" followed by that number.
	/// </summary>
	public void SetReinforceState(ReinforceType type) {
		reinforceType = type;

		if (reinforceType == ReinforceType.LevelUp_General) {
			upgradeView.gameObject.SetActive(true);
			genCompositeView.gameObject.SetActive(false);
			genGradeUpView.gameObject.SetActive(false);
			lordGradeUpView.gameObject.SetActive(false);
			socketExtractView.gameObject.SetActive(false);
			upgradeView.SetReinforceState(UpgradeView.ReinforceState.General);
		}
		else if (reinforceType == ReinforceType.LevelUp_Lord) {
			upgradeView.gameObject.SetActive(true);
			genCompositeView.gameObject.SetActive(false);
			genGradeUpView.gameObject.SetActive(false);
			lordGradeUpView.gameObject.SetActive(false);
			socketExtractView.gameObject.SetActive(false);
			upgradeView.SetReinforceState(UpgradeView.ReinforceState.Lord);
		}
		else if (reinforceType == ReinforceType.Composite_General) {
			genCompositeView.gameObject.SetActive(true);
			upgradeView.gameObject.SetActive(false);
			genGradeUpView.gameObject.SetActive(false);
			lordGradeUpView.gameObject.SetActive(false);
			socketExtractView.gameObject.SetActive(false);
		}
		else if (reinforceType == ReinforceType.GradeUp_General) {
			genGradeUpView.gameObject.SetActive(true);
			upgradeView.gameObject.SetActive(false);
			genCompositeView.gameObject.SetActive(false);
			lordGradeUpView.gameObject.SetActive(false);
			socketExtractView.gameObject.SetActive(false);
		}
		else if (reinforceType == ReinforceType.GradeUp_Lord) {
			lordGradeUpView.gameObject.SetActive(true);
			upgradeView.gameObject.SetActive(false);
			genCompositeView.gameObject.SetActive(false);
			genGradeUpView.gameObject.SetActive(false);
			socketExtractView.gameObject.SetActive(false);
		}
		else if (reinforceType == ReinforceType.Extract_Socket) {
			socketExtractView.gameObject.SetActive(true);
			upgradeView.gameObject.SetActive(false);
			genCompositeView.gameObject.SetActive(false);
			genGradeUpView.gameObject.SetActive(false);
			lordGradeUpView.gameObject.SetActive(false);
		}
		else if (reinforceType == ReinforceType.LevelUp_Socket) {
			upgradeView.gameObject.SetActive(true);
			genCompositeView.gameObject.SetActive(false);
			genGradeUpView.gameObject.SetActive(false);
			lordGradeUpView.gameObject.SetActive(false);
			socketExtractView.gameObject.SetActive(false);
			upgradeView.SetReinforceState(UpgradeView.ReinforceState.Socket);
		}

		topView.SetCurrentState((int)type);
		helpTitle.text = Localization.Get(string.Format("oui_upgrade_type{0}", (int)type));
	}

	public void RemoveCard(InventoryItem item) {
		// Only the composite, general grade-up and socket extraction views get removals. The other
		// types do nothing with the card.
		if (reinforceType == ReinforceType.LevelUp_General | reinforceType == ReinforceType.LevelUp_Lord) {
		}
		else if (reinforceType == ReinforceType.Composite_General) {
			genCompositeView.RemoveCard(item);
		}
		else if (reinforceType == ReinforceType.GradeUp_General) {
			genGradeUpView.RemoveCard(item);
		}
		else if (reinforceType == ReinforceType.GradeUp_Lord) {
		}
		else if (reinforceType == ReinforceType.Extract_Socket) {
			socketExtractView.RemoveCard(item);
		}
		else if (reinforceType == ReinforceType.LevelUp_Socket) {
		}
	}

	public void AddCard(InventoryItem item) {
		// All level-up variants send the card to the shared upgradeView.
		if (reinforceType == ReinforceType.LevelUp_General | reinforceType == ReinforceType.LevelUp_Lord | reinforceType == ReinforceType.LevelUp_Socket) {
			upgradeView.AddCard(item);
		}
		else if (reinforceType == ReinforceType.Composite_General) {
			genCompositeView.AddCard(item);
		}
		else if (reinforceType == ReinforceType.GradeUp_General) {
			genGradeUpView.AddCard(item);
		}
		else if (reinforceType == ReinforceType.GradeUp_Lord) {
			lordGradeUpView.AddCard(item);
		}
		else if (reinforceType == ReinforceType.Extract_Socket) {
			socketExtractView.AddCard(item);
		}
	}

	public void ActiveScreenOut(bool flag) {
		screenOut.SetActive(flag);
	}

	void ConfirmNoMoneyApply() {
		// Shop index 1 is the same one used by TrainingController's gold plus button.
		LobbyStage.Instance.MoveToShop(1);
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	void ConfirmNoMoneyCancel() {
		LobbyStage.Instance.confirmPopup.gameObject.SetActive(false);
	}

	public void OpenSourceCardList() {
		// The card list and the whole screen tween together. CloseSourceCardList reverses both.
		cardListTP.PlayForward();
		cardListUpTP.PlayForward();
	}

	public void CloseSourceCardList() {
		cardListTP.PlayReverse(); 
		cardListUpTP.PlayReverse(); 
	}

	public void OnCardListTweenFinished() {
		// Runs once the screen is back at y 0, that is, after the close has finished. The list is
		// hidden and moved back to y -213 so the next open starts from the same place.
		if (transform.localPosition.y == 0) {
			cardList.gameObject.SetActive(false);
			Vector3 listPos = cardList.transform.localPosition;
			listPos.y = -213;
			cardList.transform.localPosition = listPos;
		}
	}
}
