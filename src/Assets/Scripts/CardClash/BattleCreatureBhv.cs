/*
 * Shows a small creature card with its frame, background, portrait, name, a single attack or HP
 * stat and an optional equip socket. Coroutines cannot start on an inactive GameObject. So when
 * SetCard runs on an active object it starts the asset-bundle sprite loads at once. Otherwise it
 * stores the sprite names and leaves the load flags false, and OnEnable starts the pending loads
 * later. ChangeStat animates the shown number, starting from the stat value SetCard stored.
 */
using AssetBundles;
using System.Collections;
using UnityEngine;

public class BattleCreatureBhv : MonoBehaviour
{
	public UISprite sprFrame;

	public UISprite portrait;

	public UILabel[] creatureName;

	public UILabel stat;

	public UISprite attSpr;

	public UISprite defSpr;

	public UISprite sprBack;

	public GameObject objSocket;

	public UISprite sprSocketFrame;

	public UISprite sprSocketImg;

	private bool portraitLoad;

	private enRaceType portraitRace;

	private string portraitAtlas;

	private string portraitSpr;

	private bool equipLoad;

	private string equipSpr;

	private int mStat;

	private void OnEnable()
	{
		// Starts only the loads that SetCard had to put off because the object was inactive.
		if (!portraitLoad && !string.IsNullOrEmpty(portraitSpr))
		{
			StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, portrait));
		}
		if (!equipLoad && !string.IsNullOrEmpty(equipSpr))
		{
			StartCoroutine(LoadEquip(equipSpr, sprSocketImg, makePixelPerfect: true));
		}
	}

	public void SetCard(int nCharColorSeq, Card card, bool bAttack = false)
	{
		sprFrame.spriteName = $"dic_{GameDefine.GetCreatureColorPostfix(nCharColorSeq)}";
		sprBack.spriteName = $"gen_mini_bg_{GameDefine.GetNameByGrade(card.Grade, card.SystemCard)}";
		portraitRace = card.Race;
		portraitAtlas = card.Atlas;
		portraitSpr = card.Spr;
		// Unity cannot run a coroutine on an inactive object. A false flag tells OnEnable to load
		// the portrait later.
		if (base.gameObject.activeInHierarchy)
		{
			portraitLoad = true;
			StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, portrait));
		}
		else
		{
			portraitLoad = false;
		}
		// SSS cards use the second name label and hide the first. All other grades do the reverse.
		if (card.Grade == enCardGrade.SSS)
		{
			creatureName[1].text = card.Name;
			creatureName[0].enabled = false;
			creatureName[1].enabled = true;
		}
		else
		{
			creatureName[0].text = card.Name;
			creatureName[0].enabled = true;
			creatureName[1].enabled = false;
		}
		// bAttack decides whether attack or HP is shown. mStat keeps that value as the start point
		// for ChangeStat.
		if (bAttack)
		{
			mStat = (int)card.GetST();
			attSpr.enabled = true;
			defSpr.enabled = false;
			stat.text = card.GetST().ToString();
		}
		else
		{
			mStat = (int)card.GetHP();
			attSpr.enabled = false;
			defSpr.enabled = true;
			stat.text = card.GetHP().ToString();
		}
		// The socket is shown only when the card has an equip socket. Its sprite name gets the
		// "_ss" suffix, so Spr "axe" becomes "axe_ss".
		if (card != null && card.EquipSocket != null)
		{
			sprSocketFrame.spriteName = $"equip_mini_socket_{GameDefine.GetNameByGrade(card.EquipSocket.Grade)}";
			equipSpr = $"{card.EquipSocket.Spr}_ss";
			if (base.gameObject.activeInHierarchy)
			{
				equipLoad = true;
				StartCoroutine(LoadEquip(equipSpr, sprSocketImg, makePixelPerfect: true));
			}
			else
			{
				equipLoad = false;
			}
			objSocket.SetActive(value: true);
		}
		else
		{
			objSocket.SetActive(value: false);
		}
	}

	public void ActivateSocket()
	{
		// The socket effect plays only while the socket is visible.
		if (objSocket.activeInHierarchy)
		{
			objSocket.GetComponent<Animation>().Play("socket_equip_effect2");
		}
	}

	public void ChangeStat(int to, float duration = 0.2f)
	{
		StartCoroutine(ChangeStat_Coroutine(to, duration));
	}

	/// <summary>
	/// Counts the shown number linearly from mStat to the target. For example, going from 100 to 40
	/// over 0.2s shows 70 at 0.1s. Mathf.Lerp clamps t, so the last frame shows exactly the target.
	/// With a duration of 0 the loop never runs and the text stays the same.
	/// </summary>
	private IEnumerator ChangeStat_Coroutine(int to, float duration = 0.2f)
	{
		int startStat = mStat;
		int endStat = to;
		float accumTime = 0f;
		while (accumTime < duration)
		{
			accumTime += Time.deltaTime;
			float t = accumTime / duration;
			int currentStat = Mathf.RoundToInt(Mathf.Lerp(startStat, endStat, t));
			stat.text = currentStat.ToString();
			yield return 0;
		}
	}

	private IEnumerator LoadPortrait(enRaceType race, string atlasName, string sprName, UISprite spr)
	{
		UIAtlas portraitAtlas = null;
		// Tribe portraits load from the "general_ingame" bundle and other races from "general". A
		// null request ends the load and leaves the sprite unchanged.
		if (race != enRaceType.Tribe)
		{
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));
			if (request == null)
			{
				yield break;
			}
			yield return StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		else
		{
			AssetBundleLoadAssetOperation request2 = AssetBundleManager.LoadAssetAsync("general_ingame", atlasName, typeof(GameObject));
			if (request2 == null)
			{
				yield break;
			}
			yield return StartCoroutine(request2);
			portraitAtlas = request2.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		spr.atlas = portraitAtlas;
		spr.spriteName = sprName;
	}

	private IEnumerator LoadEquip(string sprName, UISprite spr, bool makePixelPerfect)
	{
		UIAtlas equipAtlas = null;
		// Equip sprites always come from the "equip" atlas in the "general" bundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", "equip", typeof(GameObject));
		if (request == null)
		{
			yield break;
		}
		yield return StartCoroutine(request);
		equipAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		spr.atlas = equipAtlas;
		spr.spriteName = sprName;
		if (makePixelPerfect)
		{
			spr.MakePixelPerfect();
		}
	}
}
