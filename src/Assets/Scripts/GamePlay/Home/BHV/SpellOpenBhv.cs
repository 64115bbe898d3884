/*
 * Plays the popup that offers a spell card. Start takes the open, close and rollback tweens from
 * objSpellDock by tweenGroup 0, 1 and 2, plays the open tween, fills the labels from SpellTable
 * and loads the card art from an asset bundle. Without replace, the popup shows descLabel2 and
 * closes itself after PlayTime seconds. With replace, it shows descLabel and the replace object
 * and waits for OnClickedGet or OnClickedPass, which report the choice to the game server and then
 * close. bHiding lets only the first close request play, and OnHideComplete deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public class SpellOpenBhv : MonoBehaviour {
	public int spellId;
	public bool replace;
	public Transform tfPlayer;
	public Transform tfZone;
	public Transform tfCenter;

	public GameObject objSpellDock;	// your hand image starting point
	public GameObject objSpellReplace;

	private Transform tfTarget = null;
	private bool bHiding;
	private TweenTransform twStart;
	private TweenTransform twStartReverse;
	private TweenTransform twEnd;

	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel descLabel2;
	public GameObject objSpellCard;

	public float DelayOpenTime = 0.1f;
	public float PlayTime = 3.5f;

	public void SetTarget(Transform tf)
	{
		tfTarget = tf;
	}

	void Start () {
		// If a group has no tween, its field stays null and the enabled assignments below throw.
		// If two tweens share a group, the later one in the array is kept.
		TweenTransform[] tts = objSpellDock.GetComponents<TweenTransform>();
		foreach (TweenTransform tw in tts) {
			if (tw.tweenGroup == 0) {
				twStart = tw;
			} else if (tw.tweenGroup == 1) {
				twEnd = tw;
			} else if (tw.tweenGroup == 2) {
				twStartReverse = tw;
			}
		}

		
		twStart.enabled = true;
		twEnd.enabled = false;
		twStartReverse.enabled = false;

		twStart.ResetToBeginning();
		twStart.PlayForward();

		if (replace) {
			descLabel.enabled = true;
            descLabel2.enabled = false;
			objSpellReplace.SetActive(true);
		}
		else {
            descLabel.enabled = false;
            descLabel2.enabled = true;
			objSpellReplace.SetActive(false);
			// The automatic close is scheduled only in the non-replace mode; a replace popup stays
			// open until a button, the back key or a direct Hide call closes it.
			Invoke ("Hide", PlayTime);		// hide automatically

		}
		
		Spell spell = SpellTable.Get(spellId);
		// With no table entry the name and description are blanked and no card art is requested.
		if (spell != null) {
			nameLabel.text = spell.mSpellName;
			descLabel.text = spell.mDesc;
            descLabel2.text = spell.mDesc;
			StartCoroutine(LoadPortrait());
		} else {
			nameLabel.text = string.Empty;
			descLabel.text = string.Empty;
		}
	}

	void Update() {
		// Each frame the popup is moved to the position of the transform given to SetTarget, if
		// one was given.
		if (tfTarget != null) {
			tfPlayer.position = tfTarget.position;
		}

		if (Application.platform == RuntimePlatform.Android) {
            // On Android the back key closes the popup as Hide does, so in replace mode it counts
            // as a pass and sends change = false.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
				Hide ();
            }
        }
	}

	void _Hide(bool rollback) {
		// bHiding is never cleared, so later Hide, pass or get calls neither replay a tween nor
		// restart the close.
		if (bHiding)
			return;

		bHiding = true;

		// A pass plays the group 2 tween; a normal close or a get plays the group 1 tween.
		if (rollback) {
			twStartReverse.enabled = true;
			twStartReverse.ResetToBeginning();
			twStartReverse.PlayForward();
		} else {
			twEnd.enabled = true;
			twEnd.ResetToBeginning();
			twEnd.PlayForward();
		}
	}

	public void OnHideComplete() {
		gameObject.SetActive(false);
	}

	public void Hide() {
		if (replace) {
			OnClickedPass();
		} else {
			_Hide(false);
		}
	}

	public void OnClickedPass() {
		// Observers, and any game state other than State_Start, send nothing, but the popup still
		// closes.
		if (!GameContext.IsObserver && GameContext.gameStage.GameState == enGameState.State_Start) {
			CG_ChangeSpellReq send = new CG_ChangeSpellReq();
			send.spellid = spellId;
			send.change = false;
			send.SendPacket();
		}

		_Hide(true);
	}

	public void OnClickedGet() {
		if (!GameContext.IsObserver && GameContext.gameStage.GameState == enGameState.State_Start) {
			CG_ChangeSpellReq send = new CG_ChangeSpellReq();
				send.spellid = spellId;
				send.change = true;
			send.SendPacket();
		}

		_Hide(false);
	}

	IEnumerator LoadPortrait() {
		// The asset name is spell_ followed by the id, so spellId 12 loads spell_12 from the spell
		// bundle. A null request ends the coroutine without adding art.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("spell", string.Format("spell_{0}", spellId), typeof(GameObject));
		if (request == null)
			yield break;

		yield return StartCoroutine (request);
		Util.AddChildLocal(objSpellCard, request.GetAsset<GameObject>());
	}
}
