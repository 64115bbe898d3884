/*
 * Shows one general's card: SetLordCard or SetLevelUp stores a LordCardInfo, and Reload redraws
 * the name, grade frame and background, race icon, option lines, level marker and SS effect from
 * it. The portrait is loaded asynchronously from an asset bundle by LoadPortrait. The race, atlas
 * and sprite fields keep the last requested portrait, so OnEnable can start a load that was put
 * off while the object was inactive. LoadPortrait also checks these fields to drop a result that a
 * newer request has replaced.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class LordCardBhv : MonoBehaviour {

	public static Color32 NAME_DARK = new Color32 (32, 24, 18, 255);
	public static Color32 NAME_LIGHT = new Color32 (230, 230, 230, 255);

	public int cardId = 20001;				//장군카드 ID

	public UILabel[] lbNames;				//장군이름
	public UISprite sprFrame;				//장군등급에 따라 바껴지는 틀
	public UISprite sprBack;				//장군등급에 따라 바껴지는 배경
	public UISprite sprCreature;			//장군초상
	public UISprite sprRace;				//장군x종족
	public GameObject objLevel;				//장군강화레벨
	public UILabel[] lbOptions;				//장군옵션
	public GameObject optEff;				//옵션강화효과
	public GameObject lvEff;				//등급강화효과
	public GameObject ssEff;				//SS급장군효과

	private LordCardInfo lordInfo = null;	//장군카드정보
	
	/// <summary>
	/// false means Reload asked for a portrait while the object was inactive, so OnEnable still has
	/// to start that load.
	/// </summary>
	private bool portraitLoad = false;		//장군초상화를 실제로 불러오기할때 사용
	private enRaceType portraitRace;		//장군종족
	private string portraitAtlas;			//장군초상아틀라스이름
	private string portraitSpr;				//장군초상이미지이름

	private void Start()
	{
		portraitLoad = true;
		portraitSpr = string.Empty;
	}

	public void OnEnable()
	{
		//장군초상화불러오기
		if( (portraitLoad == false) && (string.IsNullOrEmpty( portraitSpr ) == false) ){
			// The deferred load starts here because Unity cannot run a coroutine on an inactive
			// GameObject.
			StartCoroutine( LoadPortrait( portraitRace, portraitAtlas, portraitSpr, sprCreature ) );			
		}
	}

	//기존정보로 새갱신
	public void Reload()
	{
		//object활성화,비활성화제어 : 카드가없는 경우는 하지 않는다
		if (lordInfo != null) {
			gameObject.SetActive(true);
			//모든 UIWidget컴포넌트를 활성화한다
			ActivateWidget(true);

			//장군이름표시
			for (int i=0; i<lbNames.Length; i++) {
				lbNames[i].gameObject.SetActive(false);
			}
			// Grade is used as an index into lbNames; if it is past the end (e.g. 3 labels and
			// grade index 4), the name goes on label 0.
			if( lbNames.Length <= (int)lordInfo.Grade ){
				//SS나 S급 이외의 이름표시
				lbNames[0].gameObject.SetActive(true);
				lbNames[0].text = lordInfo.LordName;
			}else{
				lbNames[(int)lordInfo.Grade].gameObject.SetActive(true);
				lbNames[(int)lordInfo.Grade].text = lordInfo.LordName;
			}

			//틀 그리고 배경의 이미지 변경
			sprFrame.spriteName = string.Format("lv_{0}_frame02", GameDefine.GetNameByGrade( lordInfo.Grade, false ));
			sprBack.spriteName = string.Format("lv_{0}_bg02", GameDefine.GetNameByGrade( lordInfo.Grade, false ));

			//장군초상회불러오기
			portraitRace = lordInfo.Race;
			portraitAtlas = lordInfo.Atlas;
			portraitSpr = lordInfo.Spr;
			// Starting the coroutine while inactive would fail, so the request is only recorded
			// and OnEnable picks it up.
			if (gameObject.activeInHierarchy) {
				portraitLoad = true;
				StartCoroutine(LoadPortrait(portraitRace, portraitAtlas, portraitSpr, sprCreature));
			} else {
				portraitLoad = false;
			}

			//장군x종족
			sprRace.spriteName = string.Format("nation_{0}", (int)lordInfo.Race);
			
			//옵션표시
			for (int i=0; i<lbOptions.Length; i++) {
				lbOptions[i].gameObject.SetActive(false);
			}
			// Options beyond the number of labels are not shown.
			for (int i=0; i<lordInfo.OptionCount; ++i) {
				if (i < lbOptions.Length) {
					lbOptions[i].text = lordInfo.GetDesc(i);
					lbOptions[i].gameObject.SetActive(true);
				}
			}

			//장군강화레벨표시 : 비정상데이터는 표시하지 않는다
			if (lordInfo.Level > 0)
				objLevel.SetActive(true);
			else
				objLevel.SetActive(false);

			//ss급장군의 경우에는 효과를 표시한다
			if(lordInfo.Grade >= enCardGrade.SS )
				ssEff.SetActive(true);
			else
				ssEff.SetActive(false);
		}else {
			//모든 UIWidget컴포넌트를 비활성화시킨다
			ActivateWidget(false);
		}
	}

	//신규장군카드정보 적용
	public void SetLordCard(LordCardInfo info)
	{
		lordInfo = info;
		Reload();
	}

	//장군카드업그레이트
	public void SetLevelUp()
	{
		// lordInfo must be set before this call, since it is dereferenced here; a null result
		// means there is no next level, and the card is only redrawn.
		LordCardInfo nextInfo = LordCardTable.Get(lordInfo.LordCardId, lordInfo.Level+1);
		if (nextInfo != null && lordInfo.OptionCount != nextInfo.OptionCount) 
		{
			optEff.SetActive(true);
			// Puts the effect on the label of the new last option (OptionCount 3 uses label 2), so
			// lbOptions must hold that many labels.
			optEff.transform.localPosition = lbOptions[nextInfo.OptionCount-1].transform.localPosition;
		}

		for (int i=0; nextInfo != null && i<lordInfo.OptionCount; ++i) 
		{
			// Each changed description moves lvEff, so with several changes it ends up on the last
			// one.
			if (lordInfo.GetDesc(i) != nextInfo.GetDesc(i)) {
				lvEff.SetActive(true);
				lvEff.transform.localPosition = lbOptions[i].transform.localPosition;
			}
		}

		//업그레이드된장군
		if (nextInfo != null) {
			lordInfo = nextInfo;
		}

		//장군카드갱신
		Reload();
	}

	//장군카드정보얻기
	public LordCardInfo GetLordInfo()
	{
		return lordInfo;
	}

	//활성화시키기
	public void ActivateWidget( bool flag )
	{
		//UIWidget컴포넌트를 모두 얻는다
		UIWidget[] uiws = gameObject.GetComponentsInChildren<UIWidget>();
		//UIWidget컴포넌트들을 하나하나씩 활성화/비활성화시킨다
		foreach (UIWidget uiw in uiws) {
			uiw.enabled = flag;
		}
	}

	//회색상상
	public void SetGray(bool bGray)
	{
		UISprite[] sprs = gameObject.GetComponentsInChildren<UISprite>();
		foreach (UISprite spr in sprs) {
			spr.GrayScale(bGray);
		}
	}
	
	private IEnumerator LoadPortrait( enRaceType race, string atlasName, string sprName, UISprite spr )
	{
		UIAtlas portraitAtlas = null;

		// Tribe portraits come from the "general_ingame" bundle and all other races come from
		// "general".
		if( race == enRaceType.Tribe ){
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general_ingame", atlasName, typeof(GameObject));
			if (request == null)
				yield break;
			yield return StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}else{
			AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("general", atlasName, typeof(GameObject));
			if (request == null)
				yield break;
			yield return StartCoroutine(request);
			portraitAtlas = request.GetAsset<GameObject>().GetComponent<UIAtlas>();
		}
		// Skips the result if another portrait was requested during the load. For example, if
		// Reload sets a new sprite before this load finishes, this older sprite is discarded.
		if( !string.IsNullOrEmpty( this.portraitSpr ) && ( race != this.portraitRace || atlasName != this.portraitAtlas || sprName != this.portraitSpr ) )
			yield break;
		spr.atlas = portraitAtlas;
		spr.spriteName = sprName;
	}
}
