/*
 * Drives one tutorial-guided UI element. On enable it looks up the actions registered for its uxId
 * in UxTable and picks the first whose platform, account event and level conditions hold. That
 * action hides, shows, focuses or locks the element. Focusing can lock other elements by id
 * through UxManager, queue tutorial messages and hook a click handler, so that a press advances
 * the user's event state. The advance cancels every element sharing this id and has UxManager
 * reload all elements, which re-runs the checks so the next step's action takes over. A few
 * upgrade-screen buttons, recognised by object name, get extra coroutines that move the tutorial
 * on or keep a button disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

// 구 버전 튜토리얼
// 현재도 유저가 겪어야할 컨텐츠 중 튜토리얼을 겪어야하는 상황도 있습니다.
// 각 컨텐츠 별 Detail이라는 클래스의 State 상태와 UxTable에 등록한 정보로 이벤트를 처리합니다.

public class UserExperience : MonoBehaviour {

	public int uxId;
	public string uxname;

    public UIToggle toggle;
	public GameObject objGlow;
	public GameObject objTutorialSelect;
    public GameObject objGlowLock;

	public CardListItem cardListItem;
	public CardSlot cardSlotItem;
	public CardThumbnail cardThumbnail;

	/// <summary>
	/// Holds the element that was focused most recently.
	/// </summary>
	public static UserExperience Current = null;
	public bool reloadInstantly;

	/// <summary>
	/// Reset to true on every check and cleared by Focus when an attached card item has
	/// userExperience false. Only representative elements show the glow, take the click hook and
	/// are returned by UxManager.GetUserExperience.
	/// </summary>
	bool representative;
	
	public bool Representative { get { return representative; }}

	int currentEventType;
	int currentEventValue;
	int currentEventState;
	List<int> currentUnfocusIds;
	List<int> currentTutorialMsgs;
	string currentFunnel;
	
	public UIButton[] currentButtons;

	/// <summary>
	/// Set once an action has run or the element has been locked, so OnDisable only cancels
	/// elements the tutorial actually changed.
	/// </summary>
	bool activatedUX;
	UIDraggablePanel2 draggablePanel;
    /// <summary>
    /// Bound by method name to OnUxButtonClicked in Start, then added to and removed from the click
    /// lists of buttons and of the tutorial dialog.
    /// </summary>
    private EventDelegate pressButton = new EventDelegate();

    // Use this for initialization
    void Start () {
		// Only UIButtons on this same object are collected, and the first of them is the one that
		// receives the click hook.
		currentButtons = GetComponents<UIButton>();
        pressButton.Set(this, "OnUxButtonClicked");
        draggablePanel = GetComponentInParent<UIDraggablePanel2>();
    }

    private void OnEnable()
    {
        // Every enable re-runs the tutorial check, so an element re-evaluates each time its panel
        // opens.
        InvokeCheckUX();

        // 강화 선택 창이 닫혔을때 대상카드가 없으면 탭을 넘기는 코드
        if (name == "btn_close")
        {
            UpgradeController upgradeCon = GetComponentInParent<UpgradeController>();
            if (upgradeCon != null)
            {
                if (upgradeCon.upgradeView.GetSubState() == UpgradeView.SubState.Source)
                {
                    StartCoroutine(HandleUpgradeState());
                }
            }
        }

        // 강화 튜토리얼일 때 길게 누르기 버튼이 눌리지 않도록 처리
        if (name == "btn_apply" && LobbyTutorialMsgBhv.Instance != null)
        {
            UpgradeController upgradeController = GetComponentInParent<UpgradeController>();

            if (upgradeController != null)
            {
                StartCoroutine(BlockUpgradeApply(upgradeController));
            }
        }
    }

    IEnumerator HandleUpgradeState()
    {
        CardListPopup cardList = GetComponentInParent<CardListPopup>();

        // Waits until the popup list is empty; the step is forced only when no event was stored by
        // an earlier focus.
        yield return new WaitUntil(() => cardList.GetCardCount() == 0);

        if (currentEventType == 0 && currentEventValue == 0 && currentEventState == 0)
        {
            // ChangeState stores the current state plus one, so this writes state 9 for event type
            // 2 and value 3.
            currentEventType = 2;
            currentEventValue = 3;
            currentEventState = 8;

            ChangeState();
        }
    }

    /// <summary>
    /// Waits for the tutorial dialog to appear and then keeps the button off. It is turned on again
    /// once the upgrade view is back at its Source sub state and the card list is both empty and
    /// hidden.
    /// </summary>
    IEnumerator BlockUpgradeApply(UpgradeController upgradeController)
    {
        yield return new WaitUntil(() => LobbyTutorialMsgBhv.Instance.objDlg.activeSelf);

        UIButton button = GetComponent<UIButton>();
        CardListPopup cardList = upgradeController.GetComponentInChildren<CardListPopup>(true);

        if (button != null && cardList != null)
        {
            button.enabled = false;

            yield return new WaitUntil(() => upgradeController.upgradeView.GetSubState() == UpgradeView.SubState.Source);
            yield return new WaitUntil(() => cardList.GetCardCount() == 0 && !cardList.gameObject.activeInHierarchy);

            button.enabled = true;
        }
    }
    
    void OnDisable()
    {
        if (activatedUX == false)
            return;

        Cancel();
    }

    public void InvokeCheckUX()
    {
        // Without reloadInstantly the check runs 0.3 seconds later through Invoke. The flag itself
        // is overwritten during each check by the last action visited.
        if (reloadInstantly == true)
            CheckUX();
        else
            Invoke( "CheckUX", 0.3f );
    }
        
	void CheckUX()
	{
		// Per-check state is reset before the table lookup, so a previous action's targets and
		// messages do not carry over.
		activatedUX = false;

        currentUnfocusIds = new List<int>();
		currentTutorialMsgs = new List<int>();
		representative = true;

        // Registration happens on every check; UxManager ignores a second registration of the same
        // component under the same id.
        UxManager.AddUserExperience(uxId, this);
		
		UxInfo uxInfo = UxTable.Get( uxId );
		
		if( uxInfo != null )
		{
			// Actions are tried in table order, and only the first one whose conditions pass is
			// run.
			for( int i=0; i<uxInfo.actions.Count; ++i )
			{
				UxAction uxAction = uxInfo.actions[i];
				
				reloadInstantly = uxAction.reloadInstant;
				
				if( uxAction.action == 0 )
					continue;
					
				// OS 검사
				bool checkState = false;
				// os 1 means Android, 2 means iPhone, 3 means a guest account and 0 means any
				// platform; any other value fails the action.
				if( uxAction.os == 1 && 
					Application.platform == RuntimePlatform.Android )
				{
					checkState = true;
				}
				else if( uxAction.os == 2 && 
					Application.platform == RuntimePlatform.IPhonePlayer )
				{
					checkState = true;
				}
                else if (uxAction.os == 3 &&
                    AccountSystem.Instance.IsGuest == true)
                {
                    checkState = true;
                }
                else if ( uxAction.os == 0 )
				{
					checkState = true;
				}
				
				// EventType 검사
				if( uxAction.eventType != 0 )
				{
					int valueOfType = AccountSystem.User.GetEventValue(uxAction.eventType);
					int stateOfType = AccountSystem.User.GetEventState(uxAction.eventType);
									
					// Compare mode 0 needs the event value to equal eventValue, and the state to
					// match too unless eventState is -1. Modes 1 and 2 need the value to be below
					// or above eventValue, with an exact state match. Any other mode leaves the OS
					// result unchanged.
					if( uxAction.eventCompare == 0 )
					{
						if( valueOfType == uxAction.eventValue && uxAction.eventState == -1 )
						{
							checkState = checkState && true;
						}
						else if( valueOfType == uxAction.eventValue && stateOfType == uxAction.eventState )
						{
							checkState = checkState && true;
						}
						else
						{
							checkState = false;							
						}
					}
					else if( uxAction.eventCompare == 1 )
					{
						if( valueOfType < uxAction.eventValue && stateOfType == uxAction.eventState )
							checkState = checkState && true;
						else
							checkState = false;
					}
					else if( uxAction.eventCompare == 2 )
					{
						if( valueOfType > uxAction.eventValue && stateOfType == uxAction.eventState )
							checkState = checkState && true;
						else
							checkState = false;
					}
				}
				
				// Level 검사
				if( uxAction.lv > 0 )
				{
					// A positive lv replaces the result of the earlier checks instead of combining
					// with it. With lv 10, a level 7 user passes whatever the platform or event
					// state, and a level 12 user fails.
					if( uxAction.lv > AccountSystem.User.Level )
					{
						checkState = true;
					}
					else
					{
						checkState = false;
					}
				}
				
				// 조건 만족 시 실행
				if( checkState == true )
				{
					ActionUX( uxAction, uxAction.action );
					break;
				}
			}
		}
		
        if( UxManager.Instance != null )
            UxManager.Instance.CheckHighLight( uxId );
	}
	
	void ActionUX( UxAction uxAction, int action )
	{
		activatedUX = true;

        // Action 1 hides the object, 4 shows it, and 3 shows and locks it. Actions 2, 5 and 6
        // store the action's event and targets, then focus through the buttons, the tutorial
        // dialog, or both glow and dialog. These three do nothing when the object is inactive in
        // the hierarchy.
        if (action == 1)
        {
            gameObject.SetActive(false);
        }
        else if (action == 2)
        {
            if (gameObject.activeInHierarchy == false)
                return;

            currentEventType = uxAction.eventType;
            currentEventValue = uxAction.eventValue;
            currentEventState = uxAction.eventState;
            currentUnfocusIds = uxAction.unfocusIds;
            currentTutorialMsgs = uxAction.tutorialmsgs;
            currentFunnel = uxAction.funnel;

            Focus();
        }
        else if (action == 3)
        {
            if (gameObject.activeInHierarchy == false)
            {
                gameObject.SetActive(true);
            }

            UnFocus();
        }
        else if (action == 4)
        {
            gameObject.SetActive(true);
        }
        else if (action == 5)
        {
            if (gameObject.activeInHierarchy == false)
                return;

            currentEventType = uxAction.eventType;
            currentEventValue = uxAction.eventValue;
            currentEventState = uxAction.eventState;
            currentUnfocusIds = uxAction.unfocusIds;
            currentTutorialMsgs = uxAction.tutorialmsgs;
            currentFunnel = uxAction.funnel;

            FocusMsg();
        }
        else if (action == 6)
        {
            if (gameObject.activeInHierarchy == false)
                return;

            currentEventType = uxAction.eventType;
            currentEventValue = uxAction.eventValue;
            currentEventState = uxAction.eventState;
            currentUnfocusIds = uxAction.unfocusIds;
            currentTutorialMsgs = uxAction.tutorialmsgs;
            currentFunnel = uxAction.funnel;

            FocusAll();
        }
    }
		
	public bool SetHightLight()
	{
		// The glow is shown only for an active representative element whose first button is
		// enabled. The return value tells UxManager whether the highlight has to wait.
		if( objGlow != null && 
			this.gameObject.activeInHierarchy == true && 
			representative == true && 
			currentButtons != null && 
			currentButtons.Length > 0 && 
			currentButtons[0].isEnabled == true )
		{
			objGlow.SetActive( true );
			return true;
		}

        return false;
	}
	
	public void SetUnHightLight()
	{
		if( objGlow != null && representative == true )
			objGlow.SetActive( false );
	}
	
	public void Focus()
	{
		Current = this;
		
		// Any attached card item with userExperience false demotes this element, so its buttons
		// are disabled instead of hooked.
		if( cardListItem != null && cardListItem.userExperience == false )
			representative = false;
		
		if( cardSlotItem != null && cardSlotItem.userExperience == false )
			representative = false;
		
		if( cardThumbnail != null && cardThumbnail.userExperience == false )
			representative = false;
		
		// 강조 되는 것들
		if( representative == true )
		{
			if( objGlow != null )
				objGlow.SetActive( true );
			
			if( objTutorialSelect != null )
				objTutorialSelect.SetActive(true);

            if (objGlowLock != null)
                objGlowLock.SetActive(false);

            // The parent scroll panel is switched off, so the list cannot be dragged while the
            // element is focused.
            if (draggablePanel != null)
                draggablePanel.enabled = false;
        }
		
		// 버튼들
		if( currentButtons != null )
		{
			if( representative == true )
			{
				foreach( UIButton btn in currentButtons)
				{
					btn.enabled = true;
					btn.isEnabled = true;
				}
				
				// The hook is inserted at index 0, so the tutorial advance runs before the
				// button's own handlers.
				AddButtonEvent();
			}
			else
			{
				foreach( UIButton btn in currentButtons )
				{
					btn.enabled = false;
				}
			}
		}
		
		// 툴팀
		if( toggle != null )
			toggle.value = true;
		

		// Starts at once and repeats every second until UnFocusOthers finds all its targets and
		// has no messages left.
		InvokeRepeating( "UnFocusOthers", 0f, 1f );
	}

    void FocusMsg()
    {
        // Only the tutorial dialog gets the click hook here; the element's own buttons keep their
        // handlers.
        var tutorialDlg = LobbyTutorialMsgBhv.GetTutorialDlg();
        if (tutorialDlg != null)
        {
            tutorialDlg.onClick.Add(pressButton);
        }

        InvokeRepeating("UnFocusOthers", 0f, 1f);
    }
    
    void FocusAll()
    {
        // 강조 되는 것들
        if (objGlow != null)
            objGlow.SetActive(true);

        if (objTutorialSelect != null)
            objTutorialSelect.SetActive(true);

        if (objGlowLock != null)
            objGlowLock.SetActive(false);


        var tutorialDlg = LobbyTutorialMsgBhv.GetTutorialDlg();
        if (tutorialDlg != null)
        {
            tutorialDlg.onClick.Add(pressButton);
        }

        InvokeRepeating("UnFocusOthers", 0f, 1f);
    }

    public void OnUxButtonClicked()
    {
        ChangeState();
    }
    
    void ChangeState()
    {
        // The stored event has its state raised by one, for example from 3 to 4, which lets the
        // next check pick a different action.
        AccountSystem.User.SetEventStateValue(currentEventType, currentEventValue, currentEventState + 1);

        if (UxManager.Instance != null)
        {
            var uxList = UxManager.GetUxList(uxId);

            // Every element sharing this id is reset and the targets this element locked are
            // unlocked. Then all registered elements re-run their checks.
            foreach (var ux in uxList)
            {
                ux.Cancel();
            }

            CancelUnFocusOthers();

            UxManager.Reload();
        }
    }
	
	public void Cancel()
	{
		// 강조 되는 것들
		if( objGlow != null )
			objGlow.SetActive( false );
		
		if( objTutorialSelect != null )
			objTutorialSelect.SetActive(false);

        if (objGlowLock != null)
            objGlowLock.SetActive(false);

		// 버튼들
		if( currentButtons != null )
		{
			foreach( UIButton btn in currentButtons )
			{
				if( btn != null )
				{
					btn.isEnabled = true;
					btn.enabled = true;
				}
			}
			
			// The click hook is removed from both the first button and the tutorial dialog, so
			// Cancel undoes any of the three focus modes.
			RemoveButtonEvent();
		}
		
		// 툴팀
		if( toggle != null )
			toggle.enabled = true;


        if (draggablePanel != null)
            draggablePanel.enabled = true;
    }

	public void AddButtonEvent()
	{
		if( currentButtons != null && currentButtons.Length > 0 && 
		    currentButtons[0].onClick.Contains(pressButton) == false)
            currentButtons[0].onClick.Insert(0, pressButton);
    }
    
	public void RemoveButtonEvent()
	{
		if( currentButtons != null && currentButtons.Length > 0 )
            currentButtons[0].onClick.Remove(pressButton);

        var tutorialDlg = LobbyTutorialMsgBhv.GetTutorialDlg();
        if (tutorialDlg != null)
            tutorialDlg.onClick.Remove(pressButton);
    }
	
	public void UnFocus()
	{
		// Marked as activated so that disabling a locked element later restores its buttons
		// through Cancel.
		activatedUX = true;

        if (objGlowLock != null)
            objGlowLock.SetActive(true);

        if (objGlow != null)
			objGlow.SetActive(false);
		
		if( objTutorialSelect != null )
			objTutorialSelect.SetActive(false);
		
		// 버튼들
		if( currentButtons != null )
		{
			foreach( UIButton btn in currentButtons )
			{
				// Only isEnabled is cleared here, while CancelUnFocus sets both isEnabled and
				// enabled back to true.
				btn.isEnabled = false;
			}
		}

		// 툴팀
		if( toggle != null )
			toggle.enabled = false;
	}
	
	public void CancelUnFocus()
	{
		if( currentButtons != null )
		{
			foreach( UIButton btn in currentButtons )
			{
				btn.isEnabled = true;
				btn.enabled = true;
			}
		}
		
		if( toggle != null )
			toggle.enabled = true;
	}
	
	void UnFocusOthers()
	{
		if( currentUnfocusIds == null )
			return;
			
		if( UxManager.Instance == null )
			return;
			
		// Counts the targets found registered; ids whose element has not registered yet are tried
		// again on the next repeat.
		int checkCount = 0;
		
		for( int i=0; i<currentUnfocusIds.Count; ++i )
		{
            var userEx = UxManager.GetUserExperience(currentUnfocusIds[i]);
            if ( userEx != null)
            {
                userEx.UnFocus();
                checkCount++;
            }
        }

        // 메시지
        if (LobbyTutorialMsgBhv.Instance != null)
        {
            for(int i=0; i<currentTutorialMsgs.Count; ++i)
            {
				// The message text is looked up under the key tut_ followed by the message id, and
				// each message is queued with a three-second duration.
				string strMsg = Localization.Get(string.Format ("tut_{0}", currentTutorialMsgs[i]), true);
				
                LobbyTutorialMsg lobbyTutorialMsg = new LobbyTutorialMsg();
                lobbyTutorialMsg.durationTime = 3;
                lobbyTutorialMsg.msgId = currentTutorialMsgs[i];
                lobbyTutorialMsg.strMsg = strMsg;
				lobbyTutorialMsg.funnel = currentFunnel;
				
                LobbyTutorialMsgBhv.Instance.AddMsg( lobbyTutorialMsg );
            }

            // Messages are queued once and then cleared, so later repeats do not enqueue them
            // again.
            currentTutorialMsgs.Clear();
        }

        // Stops repeating only when every target id was found on this pass.
        if ( (checkCount == currentUnfocusIds.Count) && currentTutorialMsgs.Count == 0)
			CancelInvoke( "UnFocusOthers" );
	}
	
	void CancelUnFocusOthers()
	{
		if( currentUnfocusIds == null )
			return;

		// Mirrors UnFocusOthers by re-enabling the buttons and toggle of each target's
		// representative element.
		for( int i=0; i<currentUnfocusIds.Count; ++i )
		{
            var userEx = UxManager.GetUserExperience(currentUnfocusIds[i]);
            if ( userEx != null)
            {
                userEx.CancelUnFocus();
            }

        }
	}
	
	/// <summary>
	/// Hides the glow three seconds after the coroutine starts.
	/// </summary>
	IEnumerator EndEffect_Coroutine()
	{
		yield return new WaitForSeconds( 3.0f );
		
		if( objGlow != null )
			objGlow.SetActive( false );
	}
	
}
