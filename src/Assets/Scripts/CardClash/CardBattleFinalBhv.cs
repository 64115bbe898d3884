/*
 * Plays a timed card-battle cutscene and then removes itself. The caller must fill in the public
 * cards, characters, zone, stats and dialog before Start runs. Start makes the UI modal, switches
 * music, takes two card views from UIController and runs CardBattleSequence. The sequence reveals
 * both cards and may show the defender's socket boost. It then shows a loss to a local attacker or
 * a win to a local defender and calls Complete. Complete restores music and modal state and
 * destroys the object. OnDestroy hands the card views back.
 */
using System.Collections;
using UnityEngine;

public class CardBattleFinalBhv : UISeqControl
{
	public GameObject battleWin;

	public GameObject battleLose;

	public UILabel lbAttDialog;

	public UILabel lbDefDialog;

	public GameObject[] objAttApearEff;

	public GameObject[] objDefApearEff;

	public GameObject attBuffEff;

	public GameObject defBuffEff;

	public GameObject objAttCardDock;

	public GameObject objDefCardDock;

	public CardBehaviour attCardBhv;

	public CardBehaviour defCardBhv;

	public GameObject objDefSocketDock;

	public GameObject objDefSocketDock2;

	public UISprite localAttackSpr;

	public UISprite localDefenseSpr;

	public float PlayTime = 8.5f;

	public Card attackCard;

	public Card defenseCard;

	public bool attackWin;

	public int attackSt;

	public int defenseHP;

	public bool bDefOptActivated;

	public Character attacker;

	public Character defender;

	public ZoneInfo zoneInfo;

	public UILabel attName;

	public UILabel defName;

	public bool attackIsLocal;

	public bool defenseIsLocal;

	public string atttalk;

	public string deftalk;

	public string resultatt;

	public string resultdef;

	private SocketMiniCardBhv defSocketCardBhv;

	private int mUISeq;

	private void Start()
	{
		mUISeq = GameUIContext.AddUISequence(this, true);
		GameUIContext.DoModal = true;
		AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_battle");
		InitCard();
		StartCoroutine(CardBattleSequence());
	}

	private void OnDestroy()
	{
		// Returns the card views taken in InitCard to UIController.
		SceneSingleton<UIController>.Instance.ReleaseCard(attCardBhv);
		SceneSingleton<UIController>.Instance.ReleaseCard(defCardBhv);
	}

	private void OnEnable()
	{
		// Speeds up every scaled timer while active, WaitForSeconds included. A 1s wait takes
		// about 0.69 real seconds. OnDisable sets the scale back to 1, and it also runs when
		// Complete destroys the object.
		Time.timeScale = 1.4444444f;
	}

	private void OnDisable()
	{
		Time.timeScale = 1f;
	}

	public override void OnActivation()
	{
		base.OnActivation();
	}

	private void InitCard()
	{
		attCardBhv = SceneSingleton<UIController>.Instance.AddCard(objAttCardDock);
		defCardBhv = SceneSingleton<UIController>.Instance.AddCard(objDefCardDock);
		// The socket mini card is built only when the defender's option fired and the defense card
		// has a socket.
		if (bDefOptActivated && defenseCard.EquipSocket != null)
		{
			GameObject gameObject = Util.AddChildLocal(objDefSocketDock2, Resources.Load("card/SocketMiniCard") as GameObject);
			defSocketCardBhv = gameObject.GetComponent<SocketMiniCardBhv>();
			defSocketCardBhv.SetCard(defenseCard.EquipSocket);
		}
		// Loads the win text effect into battleWin ahead of time. It becomes visible only if
		// battleWin is activated later. A null request adds nothing.
		StartCoroutine(LoadTextEff(battleWin, "eff_card_battle_win"));
	}

	private IEnumerator LoadTextEff(GameObject parent, string strEff)
	{
		GameObject textEff = null;
		AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync("texteff", strEff, typeof(GameObject));
		if (request == null)
		{
			yield break;
		}
		yield return StartCoroutine(request);
		textEff = request.GetAsset<GameObject>();
		Util.AddChildLocal(parent, textEff);
	}

	private IEnumerator CardBattleSequence()
	{
		if (null != SceneSingleton<AudioController>.Instance)
		{
			SceneSingleton<AudioController>.Instance.BattleCrowd(true);
		}
		attCardBhv.SetCard(attackCard);
		attCardBhv.SetResistance(GameContext.gameStage.GetZoneResistance(zoneInfo.Race, attackCard.Race));
		// The appear-effect arrays are indexed by the card grade value, so each array needs an
		// entry for every grade.
		objAttApearEff[(int)attackCard.Grade].SetActive(value: true);
		attName.text = attacker.Name;
		if (attackIsLocal)
		{
			localAttackSpr.enabled = true;
		}
		defCardBhv.SetCard(defenseCard);
		objDefApearEff[(int)defenseCard.Grade].SetActive(value: true);
		defName.text = defender.Name;
		if (defenseCard.HasHPBuff())
		{
			defBuffEff.SetActive(value: true);
		}
		if (defenseIsLocal)
		{
			localDefenseSpr.enabled = true;
		}
		lbAttDialog.text = atttalk;
		lbDefDialog.text = deftalk;
		GameUIContext.tipController.ShowGameTip("battle_att_captured_lose");
		yield return new WaitForSeconds(1f);
		if (null != SceneSingleton<AudioController>.Instance)
		{
			SceneSingleton<AudioController>.Instance.FirstTurnCardOpen();
		}
		attCardBhv.SetFocusType(CardFocusType.Attack);
		attCardBhv.SetStatVisible(CardFocusType.Attack, 0f);
		defCardBhv.SetFocusType(CardFocusType.Defense);
		defCardBhv.SetStatVisible(CardFocusType.Defense, 0f);
		yield return new WaitForSeconds(0.5f);
		// The attacker's stat counts down to 0 before the defender's turn.
		yield return StartCoroutine(attCardBhv.ChangeStat_Coroutine(0));
		if (bDefOptActivated)
		{
			if (null != SceneSingleton<AudioController>.Instance)
			{
				SceneSingleton<AudioController>.Instance.SocketActivated();
			}
			objDefSocketDock.SetActive(value: true);
			// HP animates only when the given defenseHP is more than the card's own HP. For
			// example, with card HP 300 and defenseHP 450, the buff effect shows and HP counts up
			// to 450 over 1s.
			if (defenseHP > defenseCard.GetHP())
			{
				if (!defBuffEff.activeInHierarchy)
				{
					defBuffEff.SetActive(value: true);
				}
				yield return StartCoroutine(defCardBhv.ChangeHPStat_Coroutine(defenseHP, 1f));
			}
			yield return new WaitForSeconds(1f);
		}
		// The waits add up to 7.2s of scaled time, or 9.2s when the socket path and HP boost both
		// run.
		yield return new WaitForSeconds(2.7f);
		if (null != SceneSingleton<AudioController>.Instance)
		{
			SceneSingleton<AudioController>.Instance.BattleAttack(false);
		}
		lbDefDialog.text = resultdef;
		objDefSocketDock.SetActive(value: false);
		yield return new WaitForSeconds(2.5f);
		if (null != SceneSingleton<AudioController>.Instance)
		{
			SceneSingleton<AudioController>.Instance.BattleResult();
		}
		// If neither side is local, no result banner or result sound plays.
		if (attackIsLocal)
		{
			battleLose.SetActive(value: true);
			if (null != SceneSingleton<AudioController>.Instance)
			{
				SceneSingleton<AudioController>.Instance.BattleLose();
			}
			if (null != SceneSingleton<VoiceAudioController>.Instance)
			{
				SceneSingleton<VoiceAudioController>.Instance.BattleLose();
			}
		}
		else if (defenseIsLocal)
		{
			battleWin.SetActive(value: true);
			if (null != SceneSingleton<AudioController>.Instance)
			{
				SceneSingleton<AudioController>.Instance.BattleWin();
			}
			if (null != SceneSingleton<VoiceAudioController>.Instance)
			{
				SceneSingleton<VoiceAudioController>.Instance.BattleWin();
			}
		}
		yield return new WaitForSeconds(0.5f);
		Complete();
	}

	public void Complete()
	{
		if (null != AppSingleton<BGMPlayer>.Instance)
		{
			// After the battle, music depends on the turn and the red-wall mode. For example, turn
			// 21 on a red wall plays "bgm_redwall_01", and turn 20 plays "bgm_redwall".
			if (GameContext.gameStage.GetCurrentTurn() > 20)
			{
				if (GameContext.gameStage.isRedWall)
				{
					AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_redwall_01");
				}
				else
				{
					AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_game_01");
				}
			}
			else if (GameContext.gameStage.isRedWall)
			{
				AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_redwall");
			}
			else
			{
				AppSingleton<BGMPlayer>.Instance.OpenMusic("bgm_game");
			}
		}
		if (null != SceneSingleton<AudioController>.Instance)
		{
			SceneSingleton<AudioController>.Instance.BattleCrowd(false);
		}
		GameUIContext.RemoveUISequence(mUISeq);
		GameUIContext.DoModal = false;
		// Clears the shared reference before destroying. The destroy then triggers OnDisable,
		// which resets the time scale, and OnDestroy, which releases the cards.
		GameUIContext.cardBattleFinal = null;
		if (null != GameContext.cameraController)
		{
			GameContext.cameraController.SetTarget(null, false);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
