/*
 * Drives the go/stop choice panel shown in play. SetInfo enables only the button for the given
 * choice, adds a select prompt to it, fills both reward labels and queues the panel in
 * GameUIContext's UI sequence. OnActivation turns on the modal state, plays a voice line when a
 * VoiceAudioController exists and shows one of two tips. Either button sends a CG_GoStopGameReq,
 * logs an analytics event and calls Hide, which undoes the tip, the modal state and the sequence
 * entry.
 */
using UnityEngine;
using TapjoyUnity;

public class GoStopBhv : UISeqControl, ITutorialHelp {
	public UISprite box;
	public UILabel lbLastReward;
	public UILabel lbCurrentReward;
	public UIButton goButton;
	public UIButton stopButton;
	
	private int mUISeq;
	private GameObject mTutorialStuff;
	
	void Start() {
		Util.AddChildInstantiate(GameUIContext.center, this.gameObject);
		// The panel stays inactive until its sequence entry is activated.
		gameObject.SetActive( false );
	}
	
	public void SetInfo(int nType, int nGoCount, enGoStopChoiceType type)
	{
		// A type that is neither Go nor Stop leaves both buttons as they were and adds no prompt.
		if ( type == enGoStopChoiceType.Go )
		{
			goButton.isEnabled = true;
			stopButton.isEnabled = false;
			// This prompt is not stored in mTutorialStuff, so HideTutorial does not remove it.
			Util.AddChildLocal(goButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
		}
		else if ( type == enGoStopChoiceType.Stop )
		{
			goButton.isEnabled = false;
			stopButton.isEnabled = true;
			Util.AddChildLocal(stopButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select_BattleChoice") as GameObject);
		}
		
		// The current reward is one more than the go count; for example, nGoCount 2 shows 3. The
		// last reward is fixed at 5.
		lbCurrentReward.text = string.Format(Localization.Get("ui_gostop_btn_reward", true), (nGoCount + 1));
		lbLastReward.text =  string.Format(Localization.Get("ui_gostop_btn_reward", true), 5);

		mUISeq = GameUIContext.AddUISequence( this, false );
	}
	
	public override void OnActivation()
	{
		base.OnActivation();
		
		GameUIContext.DoModal = true;

		if(SceneSingleton<VoiceAudioController>.Instance != null) {
			SceneSingleton<VoiceAudioController>.Instance.GoStopLocal();
		}
			
		// Picks the "gostop1" tip when RandInt(2) returns 0 and "gostop2" for any other value.
		if( Util.RandInt(2) == 0 ) {
			GameUIContext.tipController.ShowGameTip( "gostop1" );
		}
		else {
			GameUIContext.tipController.ShowGameTip( "gostop2" );
		}
	}
	
	
	public void Hide()
	{
		GameUIContext.tipController.HideGameTip();
		GameUIContext.DoModal = false;
		GameUIContext.RemoveUISequence( mUISeq );
		gameObject.SetActive( false );
	}
	
	// Button event
	public void OnGoButton() {
		CG_GoStopGameReq packet = new CG_GoStopGameReq();
		packet.go = true;
		packet.SendPacket();
		
		int nCharCount = GameContext.gameStage.GetCharacterCount();
		// GetRemainPlayer is passed the character count minus one. OnStopButton differs only in go
		// = false and GetMonopolyAfter(true).
		Tapjoy.TrackEvent("Play", "독점 후 액션", TapJoyInfo.GetMonopolyAfter(false), TapJoyInfo.GetRemainPlayer(nCharCount - 1), 0);

		
		Hide();
	}
	
	public void OnStopButton() {
		CG_GoStopGameReq packet = new CG_GoStopGameReq();
		packet.go = false;
		packet.SendPacket();
		
		int nCharCount = GameContext.gameStage.GetCharacterCount();
		Tapjoy.TrackEvent("Play", "독점 후 액션", TapJoyInfo.GetMonopolyAfter(true), TapJoyInfo.GetRemainPlayer(nCharCount - 1), 0);

		
		Hide();
	}
	


	/// <summary>
	/// Types 1 and 2 put a focus marker 82 units up on the go or stop button. Types 3 and 4 put a
	/// select marker 88 units up. Any other value adds nothing.
	/// </summary>
	public void ShowTutorial(int type) {
	
		if( type == 1) {
			mTutorialStuff = Util.AddChildLocal(goButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
			mTutorialStuff.transform.localPosition = new Vector3(0, 82, 0);
		}
		if( type == 2) {
			mTutorialStuff = Util.AddChildLocal(stopButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
			mTutorialStuff.transform.localPosition = new Vector3(0, 82, 0);
		}
		if( type == 3) {	
			mTutorialStuff = Util.AddChildLocal(goButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select") as GameObject);	
			mTutorialStuff.transform.localPosition = new Vector3(0, 88, 0);
		}
		if( type == 4) {
			mTutorialStuff = Util.AddChildLocal(stopButton.gameObject, Resources.Load("IngameUI/tutorial/tutorial_select") as GameObject);
			mTutorialStuff.transform.localPosition = new Vector3(0, 88, 0);
		}
	}
	
	/// <summary>
	/// Destroys only the marker from the latest ShowTutorial call, because each call overwrites
	/// mTutorialStuff.
	/// </summary>
	public void HideTutorial() {
		if( mTutorialStuff != null) {
			GameObject.Destroy(mTutorialStuff);
		}
	}
	
	
}
