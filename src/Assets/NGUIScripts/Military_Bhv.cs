/*
 * Animates a soldier icon from its start position to the map center, shows a price label, and
 * after showTime hides and resets itself. Callers set position, price, owner and character, then
 * call Play. The iTween move calls OnMoved when it completes, and OnMoved schedules _Hide. _Hide
 * restores the start position so the icon can play again, and may spawn a MilitaryGetBhv that
 * follows the character's gold transform.
 */
using UnityEngine;

public class MilitaryBhv : MonoBehaviour {

	public UISprite solSprite;
	public Vector3 vCenter;
	public GameObject objPrice;
	public TweenScale twScale;
	public TweenPosition twPosPrice;
	public string price;

	public float moveTime = 0.5f;
	public float showTime = 1.0f;

	private Vector3 mStartPos;
	private Character mTargetChr;
	
	// Use this for initialization
	void Start () {
		// Start overwrites vCenter, so any value set in the inspector is not kept.
		vCenter = GameContext.gameStage.mapInfo.centerPos.transform.position;
	}

	public void SetPosition(Vector3 vPos)
	{
		gameObject.transform.position = vPos;
		mStartPos = vPos;
	}

	public void SetPrice(string strPrice)
	{
		objPrice.GetComponent<UILabel>().text = strPrice;
	}

	public void SetCharacter(Character chr)
	{
		mTargetChr = chr;
	}

	public void Play()
	{
		gameObject.SetActive(true);
		twScale.PlayForward();

		iTween.MoveTo(gameObject, iTween.Hash("position", vCenter, 
		                                      "time", moveTime, 
		                                      "easetype", "linear",
		                                      "oncomplete", "OnMoved"));
	}

	void OnMoved()
	{
		objPrice.SetActive(true);
		twPosPrice.PlayForward();

		Invoke("_Hide", showTime);
	}

	void _Hide()
	{
		twScale.ResetToBeginning();
		twPosPrice.ResetToBeginning();
		objPrice.SetActive(false);
		
		gameObject.SetActive(false);
		gameObject.transform.position = mStartPos;

		// No follow-up effect is spawned while GameUIContext.militaryGetBhv is set; MilitaryGetBhv
		// clears that field in Close.
		if( GameUIContext.militaryGetBhv == null && mTargetChr != null )
		{
			GameObject obj = NGUITools.AddChild(GameUIContext.center, Resources.Load("IngameUI/militaryunit_get") as GameObject);

			MilitaryGetBhv bhv = obj.GetComponent<MilitaryGetBhv>();
			bhv.SetSprite(solSprite.spriteName);
			bhv.tfCenter.position = Util.GuiPosFromWorldPos(vCenter);
			bhv.SetTarget(mTargetChr.GetGoldTF());
			bhv.Play();
		}
	}

	public void SetOwner(string postfix)
	{
		// For example, postfix "a" selects sprite "sol_a".
		solSprite.spriteName = "sol_" + postfix;
	}
}
