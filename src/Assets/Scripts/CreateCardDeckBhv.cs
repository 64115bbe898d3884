/*
 * Runs the first-turn card pick screen. It shows five card objects. A pick, either from one of the
 * OnSelectFirstTurnCard buttons or from a first-turn response sent by the local character,
 * highlights that card and tweens the other four into the deck transforms. After the last tween's
 * duration it either sends CG_GetFirstTurnReq with the chosen card's OID and then destroys itself,
 * or destroys itself without sending. While alive it sets GameUIContext.DoModal and listens for
 * packets. OnDestroy releases every card given through AddCard, clears the modal flag and stops
 * listening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateCardDeckBhv : MonoBehaviour, UIPacketControl, ITutorialHelp
{
	private static CreateCardDeckBhv _instance;
	
	private List<CardBehaviour> mCardBhvs = new List<CardBehaviour>();
	
	/// <summary>
	/// Set once the request is sent; after that OnPacket ignores every packet.
	/// </summary>
	private bool mbSendPacket = false;
	
	public float PlayTime = 1.8f;
	
	public GameObject[] cardObjs = new GameObject[5];
	
	public Transform[] decks = new Transform[4];

    /// <summary>
    /// 999 means no card has been chosen, and _SendFirstTurnPacket sends nothing while it remains.
    /// </summary>
    private int mFirstCardOid = 999;

    private List<GameObject> mTutorialStuffs = new List<GameObject>();

	public static CreateCardDeckBhv Instance
	{
		get
		{
			return _instance;
		}
	}
	
	private void Awake()
	{
		_instance = this;
	}
	
	private void Start()
	{
		GameUIContext.DoModal = true;
		AppSingleton<NetworkSystem>.Instance.AddPacketControl(this);
	}
	
	private void OnDestroy()
	{
		_instance = null;
		
		foreach (CardBehaviour card in this.mCardBhvs)
		{
			SceneSingleton<UIController>.Instance.ReleaseCard(card);
		}
		
		GameUIContext.DoModal = false;

        // Unregisters only when NetworkSystem is awake.
        if (AppSingleton<NetworkSystem>.IsAwake)
        {
            AppSingleton<NetworkSystem>.Instance.RemovePacketControl(this);
        }
	}

    private void OnEnable()
    {
        //선턴 정하기 나레이션 준비 
        if (SceneSingleton<VoiceAudioController>.Instance != null &&
            GameContext.gameStage.IsTutorialVoiceTurnOn == false)
        {
            SceneSingleton<VoiceAudioController>.Instance.FirstTurnSelectCard();
        }
    }

	/// <summary>
	/// mCardBhvs is indexed by the same positions as cardObjs, so cards must be added in cardObjs
	/// order for nSkip to pick the right one.
	/// </summary>
	public void AddCard(CardBehaviour cardbhv)
	{
		this.mCardBhvs.Add(cardbhv);
	}
	
	public void OnPacket(SCPacket pkt)
	{
		if (this.mbSendPacket)
		{
			return;
		}
		
		// Only the first-turn response is handled. When its sender is the local character, card 1
		// is highlighted and the screen closes without sending a request.
		if (pkt.proto == 1021)
		{
			GC_GetFirstTurnRes gC_GetFirstTurnRes = pkt as GC_GetFirstTurnRes;
			Character character = GameContext.gameStage.GetCharacter(gC_GetFirstTurnRes.sender);
			if (character == null)
			{
				return;
			}
			
			if (character.LocalCharacter)
			{
				this.MoveToDeck(1, false);
			}
		}
	}
	
	private void MoveToDeck(int nSkip, bool sendPacket = true)
	{
        //튜토리얼 메세지 박스 있으면 닫기 
        if (NewTutorialMsgBhv.Instance != null)
            NewTutorialMsgBhv.Instance.Close();

        //덱 생성 소리 
        if (SceneSingleton<AudioController>.Instance != null)
            SceneSingleton<AudioController>.Instance.GetDownInitDecks();

		//선택한 아이는 선택 효과 
		if (nSkip >= 0 && nSkip < this.mCardBhvs.Count)
		{
			this.mCardBhvs[nSkip].SetSelectEff(true, 0.2f);
            this.mFirstCardOid = this.mCardBhvs[nSkip].card.OID;
		}
	
		float duration = 0f;
		
		//나머지 덱으로 
		int nCount = 0;
		// Expects five cardObjs and four decks. Each card that was not picked takes the next deck
		// slot in order, e.g. nSkip 2 sends cards 0, 1, 3 and 4 to decks 0 to 3.
		for (int i = 0; i < 5; i++)
		{
			if (i == nSkip)
			{
				UITweener[] components = this.cardObjs[i].GetComponents<UITweener>();
				foreach (UITweener tweener in components)
				{
					// The picked card plays its group 2 tweens; the others play their group 1
					// TweenTransform toward a deck.
					if (tweener.tweenGroup == 2)
					{
						tweener.enabled = true;
						tweener.PlayForward();
					}
				}
			}
			else
			{
				TweenTransform[] components2 = this.cardObjs[i].GetComponents<TweenTransform>();
				foreach (TweenTransform tweenTransform in components2)
				{
					if (tweenTransform.tweenGroup == 1)
					{
						tweenTransform.to = this.decks[nCount++];
						tweenTransform.enabled = true;
						tweenTransform.PlayForward(); 
						// The delay below uses the duration of the last group 1 tween started.
						duration = tweenTransform.duration;
					}
				}
			}
		}
		
		if (sendPacket)
		{
			// Invoke waits until the tweens finish before sending or destroying.
			base.Invoke("_SendFirstTurnPacket", duration);
		}
		else
		{
			base.Invoke("_Destroy", duration);
		}
	}

    public void ShowTutorial(int type)
    {
        // Type 0 marks only the first card, and only when there is more than one card object. Any
        // other type marks every card. Each marker sits at (-63, -28) local to its card.
        if (type == 0)
        {
            if (cardObjs.Length > 1)
            {
                GameObject focus = Util.AddChildLocal(cardObjs[0], Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
                focus.transform.localPosition = new Vector3(-63, -28, 0);
                mTutorialStuffs.Add(focus);
            }
        }
        else
        {
            foreach (GameObject card in cardObjs)
            {
                GameObject focus = Util.AddChildLocal(card, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
                focus.transform.localPosition = new Vector3(-63, -28, 0);
                mTutorialStuffs.Add(focus);
            }
        }
    }

    public void HideTutorial()
    {
        // Destroys the markers and clears the list, so a repeated call does nothing.
        if (this.mTutorialStuffs.Count > 0)
        {
            foreach (GameObject stuff in this.mTutorialStuffs)
            {
                UnityEngine.Object.Destroy(stuff);
            }

            this.mTutorialStuffs.Clear();
        }
    }
	
	private void _SendFirstTurnPacket()
	{
        if (this.mFirstCardOid != 999)
		{
			CG_GetFirstTurnReq cG_GetFirstTurnReq = new CG_GetFirstTurnReq();
			cG_GetFirstTurnReq.cardOId = this.mFirstCardOid;
			cG_GetFirstTurnReq.SendPacket();
			this.mbSendPacket = true;
		}
		
		this._Destroy();
	}
	
	private void _Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	/// <summary>
	/// The five handlers pick indices 0 to 4 and always send the request after the tweens.
	/// </summary>
	public void OnSelectFirstTurnCard1()
	{
		this.MoveToDeck(0, true);
	}

    public void OnSelectFirstTurnCard2()
	{
		this.MoveToDeck(1, true);
	}
	
	public void OnSelectFirstTurnCard3()
	{
		this.MoveToDeck(2, true);
	}
	
	public void OnSelectFirstTurnCard4()
	{
		this.MoveToDeck(3, true);
	}
	
	public void OnSelectFirstTurnCard5()
	{
		this.MoveToDeck(4, true);
	}
}
