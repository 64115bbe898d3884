/*
 * Plays a card traveling between a board zone and a player. SetTarget stores both targets and
 * places this object at the zone's GUI position. Update then keeps tfPlayer and tfZone on their
 * targets every frame. Reload borrows a card, shows the effects and schedules Close after
 * playTime. Close returns the card, adds it to the local player's hand when localcharacter is set,
 * and destroys this object, so each instance plays once.
 */
using System;
using UnityEngine;

public class CardReturnBhv : MonoBehaviour
{
	public Transform tfZone;
	
	public Transform tfPlayer;
	
	public GameObject objCard;

    ///카드의 정보
	public Card getCard;

    /// <summary>
    /// 로컬유저가 카드를 받을 경우 true
    /// </summary>
    public bool localcharacter;

    public GameObject objEffect;

    /// <summary>
    /// 아이템 이펙트
    /// </summary>
    public GameObject objPath;
	
	private Transform mTargetPlayer;
	
	private Transform mTargetZone;
	
	private CardBehaviour _cardObj;
	
	public float playTime = 1.5f;
	
	public void SetTarget(Transform tfTargetPlayer, Transform tfTargetZone, bool bLocalCharacter)
	{
		this.mTargetPlayer = tfTargetPlayer;
		this.mTargetZone = tfTargetZone;
        this.localcharacter = bLocalCharacter;

		// The zone is in world space, so its position is converted to GUI coordinates first.
		base.transform.position = Util.GuiPosFromWorldPos(this.mTargetZone.position);
	}

	public void Reload()
	{
		this._cardObj = SceneSingleton<UIController>.Instance.AddCard(this.objCard);
		this._cardObj.SetCard(this.getCard);

        // objEffect is optional; objPath has no null check, so it must be assigned.
        if (this.objEffect != null)
            this.objEffect.SetActive(true);

		this.objPath.SetActive(true);
		
		base.Invoke("Close", this.playTime);
	}
	
	private void Update()
	{
		if (this.mTargetPlayer != null)
		{
			// tfPlayer copies the world position directly, while tfZone goes through the GUI
			// conversion.
			this.tfPlayer.position = this.mTargetPlayer.position;
		}
		
		if (this.mTargetZone != null)
		{
			this.tfZone.position = Util.GuiPosFromWorldPos(this.mTargetZone.position);
		}
	}
	
	private void Close()
	{
		SceneSingleton<UIController>.Instance.ReleaseCard(this._cardObj);

        // The card joins the hand only when the animation ends, not when it starts.
        if (this.localcharacter == true && this.getCard != null)
            GameContext.localPlayer.AddHandCard(this.getCard, false);

		UnityEngine.Object.Destroy(base.gameObject);
	}
}
