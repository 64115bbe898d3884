/*
 * Shows the end-of-game bonus reward window. Load adds the prefab and calls SetResult. A single
 * reward is displayed directly. Otherwise three shuffled rewards go on the boxes, the start and
 * shuffle animations play, and the boxes become clickable. Clicking a box reaches OpenReward1, 2
 * or 3 through the static _instance, which reveals the rewards and plays the open animation and
 * sounds. Destroying the window clears _instance and calls ResultController.ShowPlayEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultBonusController : MonoBehaviour
{
    /// <summary>
    /// Sprite names returned by GetSprReward; one of the three coin sprites is chosen by amount.
    /// </summary>
    public const string rewardCoin1 = "gold_1";
    public const string rewardCoin2 = "gold_2";
    public const string rewardCoin3 = "gold_3";
    public const string rewardRoyalSeal = "btn_royalseal_l";
    public const string rewardGradeUp = "icon_gradeup";
    public const string rewardComposite = "icon_composite";
    public const string rewardCardPack = "icon_cardpack";

    /// <summary>
    /// Number of boxes; sprRewards, lbRewardCounts, effRewards and bonusBoxes are indexed 0 to 2.
    /// </summary>
    public const int REWARD_COUNT = 3;

    public UISprite[] sprRewards;
    public UILabel[] lbRewardCounts;
    public GameObject[] effRewards;
    public UISprite sprSelectReward;
    public ResultBonusBoxBhv[] bonusBoxes;

	public UILabel lbTitle;
	public UILabel lbGetReward;

	public TweenPosition tpMainBg;

	public GameObject[]	objResults;
	public GameObject[] objReadys;

    /// <summary>
    /// Rewards in the order given to SetResult; item 0 is the one each OpenReward method shows as
    /// obtained.
    /// </summary>
    List<GameRewardItem> mRewardItems;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; ResultBonusBoxBhv reaches this window through it.
    /// </summary>
    public static ResultBonusController _instance = null;

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start()
	{
        // Gives each child particle renderer's material the render queue
        // GameDefine.CREATURE_ABOVE_RENDERQUEUE.
        ParticleSystem[] childParticles = gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem childParticle in childParticles)
        {
            childParticle.GetComponent<Renderer>().material.renderQueue = GameDefine.CREATURE_ABOVE_RENDERQUEUE;
        }
	}

    /// <summary>
    /// Whatever destroys the window, whether OnClose or the Android back key, hands on to
    /// ResultController.ShowPlayEnd.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
        ResultController.ShowPlayEnd();
    }

    /// <summary>
    /// Royal seal, rank-up, composite and card pack have their own sprites. Any other type is
    /// treated as coins by nValue: under 400 gives gold_1, 400 to 799 gives gold_2, and 800 or more
    /// gives gold_3, so 500 gives gold_2.
    /// </summary>
    string GetSprReward(GameRewardItem item)
    {
        if (item.nType == (int)enGameRewardType.RoyalSeal)
        {
            return rewardRoyalSeal;
        }
        else if (item.nType == (int)enGameRewardType.CourtMembershipRankUp)
        {
            return rewardGradeUp;
        }
        else if (item.nType == (int)enGameRewardType.Composite)
        {
            return rewardComposite;
        }
        else if (item.nType == (int)enGameRewardType.CardPack)
        {
            return rewardCardPack;
        }
        else if (item.nValue < 400)
        {
            return rewardCoin1;
        }
        else if (item.nValue < 800)
        {
            return rewardCoin2;
        }
        else
        {
            return rewardCoin3;
        }
    }

    /// <summary>
    /// Exactly one reward takes the direct path. Any other count needs at least REWARD_COUNT items,
    /// because the first three entries of the shuffled copy are read.
    /// </summary>
    public void SetResult(List<GameRewardItem> rewards)
    {
        mRewardItems = rewards;

        // Switches from the ready layout to the result layout, with no animation and no box
        // choice.
        if (mRewardItems.Count == 1)
        {
            foreach (GameObject gameobj in objReadys)
			{
				gameobj.SetActive(false);
			}

			foreach (GameObject gameobj in objResults)
			{
				gameobj.SetActive(true);
			}

			sprSelectReward.spriteName = GetSprReward(mRewardItems[0]);
            sprSelectReward.MakePixelPerfect();
			
			lbTitle.enabled = false;

			// DrawCoin, royal seal, rank-up and composite put nValue into the localized text. Card
			// pack uses fixed text, and any other type leaves lbGetReward unchanged.
			if( mRewardItems[0].nType == (int)enGameRewardType.DrawCoin)
			{
				lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_coin"), mRewardItems[0].nValue);
			}
			else if( mRewardItems[0].nType == (int)enGameRewardType.RoyalSeal)
			{
				lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_royalseal"), mRewardItems[0].nValue);
			}
            else if (mRewardItems[0].nType == (int)enGameRewardType.CourtMembershipRankUp)
            {
                lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_gradeup"), mRewardItems[0].nValue);
            }
            else if (mRewardItems[0].nType == (int)enGameRewardType.Composite)
            {
                lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_composite"), mRewardItems[0].nValue);
            }
            else if (mRewardItems[0].nType == (int)enGameRewardType.CardPack)
            {
                lbGetReward.text = Localization.Get("ui_result_bonus_get_cardpack");
            }

            StartCoroutine(Open_Coroutine());
            return;
        }

		// The background tween starts only on the three-box path.
		tpMainBg.enabled = true;

        // Shuffles a copy, so mRewardItems keeps its order for the OpenReward methods.
        List<GameRewardItem> list = new List<GameRewardItem>(mRewardItems);
        Util.Shuffle(list);

        for (int i = 0; i < REWARD_COUNT; ++i)
        {
            sprRewards[i].spriteName = GetSprReward(list[i]);
            sprRewards[i].MakePixelPerfect();
			
			// Boxes stay unclickable until PlayReward finishes.
			bonusBoxes[i].bEnabled = false;

            // Only rank-up and composite rewards get a count label during the shuffle.
            if (list[i].nType == (int)enGameRewardType.CourtMembershipRankUp)
            {
                lbRewardCounts[i].gameObject.SetActive(true);
                lbRewardCounts[i].text = string.Format(Localization.Get("ui_result_bonus_get_gradeup"), list[i].nValue);
            }
            else if (list[i].nType == (int)enGameRewardType.Composite)
            {
                lbRewardCounts[i].gameObject.SetActive(true);
                lbRewardCounts[i].text = string.Format(Localization.Get("ui_result_bonus_get_composite"), list[i].nValue);
            }
        }

        StartCoroutine(PlayReward());
    }
    
    /// <summary>
    /// Plays the start animation and waits for its length, then plays the shuffle sound and
    /// animation and waits again, and only then enables all three boxes.
    /// </summary>
    IEnumerator PlayReward()
    {
        GetComponent<Animation>().Play("result_bonus_start");
        yield return new WaitForSeconds(GetComponent<Animation>()["result_bonus_start"].length);

        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.RewardBonusShuffle();
        }

        GetComponent<Animation>().Play("result_bonus_shuffle");
        yield return new WaitForSeconds(GetComponent<Animation>()["result_bonus_shuffle"].length);

        for (int i = 0; i < REWARD_COUNT; ++i)
        {
            bonusBoxes[i].bEnabled = true;
        }
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }

	/// <summary>
	/// On Android the back key closes the window at any time, even mid-animation.
	/// </summary>
	void Update()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyDown(KeyCode.Escape) )
			{
				OnClose();
			}
		}
	}

    /// <summary>
    /// Box 1 was clicked: it shows mRewardItems[0], and boxes 2 and 3 show items 1 and 2 in the
    /// unshuffled order.
    /// </summary>
    public void OpenReward1()
    {
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.RewardBonusClick();
        }

        effRewards[0].SetActive(true);

        sprRewards[0].spriteName = GetSprReward(mRewardItems[0]);
        sprRewards[1].spriteName = GetSprReward(mRewardItems[1]);
        sprRewards[2].spriteName = GetSprReward(mRewardItems[2]);

        // Disabling every box makes the choice a one-time pick; the count labels are hidden too.
        for (int i = 0; i < REWARD_COUNT; ++i)
        {
            sprRewards[i].MakePixelPerfect();

            bonusBoxes[i].bEnabled = false;

            lbRewardCounts[i].gameObject.SetActive(false);
        }

        sprSelectReward.spriteName = GetSprReward(mRewardItems[0]);
        sprSelectReward.MakePixelPerfect();
		
		lbTitle.enabled = false;

		// Uses the same text rules as the single-reward path, except that card pack sets no text
		// here.
		if( mRewardItems[0].nType == (int)enGameRewardType.DrawCoin)
		{
			lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_coin"), mRewardItems[0].nValue);
		}
		else if( mRewardItems[0].nType == (int)enGameRewardType.RoyalSeal)
		{
			lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_royalseal"), mRewardItems[0].nValue);
		}
        else if (mRewardItems[0].nType == (int)enGameRewardType.CourtMembershipRankUp)
        {
            lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_gradeup"), mRewardItems[0].nValue);
        }
        else if (mRewardItems[0].nType == (int)enGameRewardType.Composite)
        {
            lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_composite"), mRewardItems[0].nValue);
        }

        GetComponent<Animation>().Play("result_bonus_boxOpen_01");

        StartCoroutine(Open_Coroutine());
    }

    /// <summary>
    /// Box 2 was clicked: it shows item 0, box 1 shows item 1 and box 3 shows item 2. Everything
    /// else matches OpenReward1, with the box-2 effect and animation.
    /// </summary>
    public void OpenReward2()
    {
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.RewardBonusClick();
        }

        effRewards[1].SetActive(true);

        sprRewards[1].spriteName = GetSprReward(mRewardItems[0]);
        sprRewards[0].spriteName = GetSprReward(mRewardItems[1]);
        sprRewards[2].spriteName = GetSprReward(mRewardItems[2]);

        for (int i = 0; i < REWARD_COUNT; ++i)
        {
            sprRewards[i].MakePixelPerfect();

            bonusBoxes[i].bEnabled = false;

            lbRewardCounts[i].gameObject.SetActive(false);
        }

        sprSelectReward.spriteName = GetSprReward(mRewardItems[0]);
        sprSelectReward.MakePixelPerfect();
		
		lbTitle.enabled = false;

		if( mRewardItems[0].nType == (int)enGameRewardType.DrawCoin)
		{
			lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_coin"), mRewardItems[0].nValue);
		}
		else if( mRewardItems[0].nType == (int)enGameRewardType.RoyalSeal)
		{
			lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_royalseal"), mRewardItems[0].nValue);
		}
        else if (mRewardItems[0].nType == (int)enGameRewardType.CourtMembershipRankUp)
        {
            lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_gradeup"), mRewardItems[0].nValue);
        }
        else if (mRewardItems[0].nType == (int)enGameRewardType.Composite)
        {
            lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_composite"), mRewardItems[0].nValue);
        }

        GetComponent<Animation>().Play("result_bonus_boxOpen_02");

        StartCoroutine(Open_Coroutine());
    }

    /// <summary>
    /// Box 3 was clicked: it shows item 0, box 1 shows item 1 and box 2 shows item 2. Everything
    /// else matches OpenReward1, with the box-3 effect and animation.
    /// </summary>
    public void OpenReward3()
    {
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.RewardBonusClick();
        }

        effRewards[2].SetActive(true);

        sprRewards[2].spriteName = GetSprReward(mRewardItems[0]);
        sprRewards[0].spriteName = GetSprReward(mRewardItems[1]);
        sprRewards[1].spriteName = GetSprReward(mRewardItems[2]);

        for (int i = 0; i < REWARD_COUNT; ++i)
        {
            sprRewards[i].MakePixelPerfect();

            bonusBoxes[i].bEnabled = false;

            lbRewardCounts[i].gameObject.SetActive(false);
        }

        sprSelectReward.spriteName = GetSprReward(mRewardItems[0]);
        sprSelectReward.MakePixelPerfect();
		
		lbTitle.enabled = false;

		if( mRewardItems[0].nType == (int)enGameRewardType.DrawCoin)
		{
			lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_coin"), mRewardItems[0].nValue);
		}
		else if( mRewardItems[0].nType == (int)enGameRewardType.RoyalSeal)
		{
			lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_royalseal"), mRewardItems[0].nValue);
		}
        else if (mRewardItems[0].nType == (int)enGameRewardType.CourtMembershipRankUp)
        {
            lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_gradeup"), mRewardItems[0].nValue);
        }
        else if (mRewardItems[0].nType == (int)enGameRewardType.Composite)
        {
            lbGetReward.text = string.Format(Localization.Get("ui_result_bonus_get_composite"), mRewardItems[0].nValue);
        }

        GetComponent<Animation>().Play("result_bonus_boxOpen_03");

        StartCoroutine(Open_Coroutine());
    }

    /// <summary>
    /// Plays the get sound, waits 1.2 s, then plays the finish sound; the window stays open
    /// afterward.
    /// </summary>
    IEnumerator Open_Coroutine()
    {
        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.RewardBonusGet();
        }

        yield return new WaitForSeconds(1.2f);

        if (SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.RewardBonusFinish();
        }
    }
    
    /// <summary>
    /// Looks up "Center" first, then GameUIContext.center, and fills the window only when the
    /// prefab was added.
    /// </summary>
    static public void Load(List<GameRewardItem> rewards)
    {
        GameObject center = GameObject.Find("Center");
        if (center == null)
            center = GameUIContext.center;

        GameObject obj = Util.AddChildLocal(center, Resources.Load("IngameUI/result/result_bonus_window") as GameObject);
        if (obj != null)
        {
            ResultBonusController controller = obj.GetComponent<ResultBonusController>();
            controller.SetResult(rewards);
        }
    }
}
