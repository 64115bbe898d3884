/*
 * Fills a sudden-attack panel for a zone level and race: Start sets the localized level title,
 * then LoadImg adds the matching illustration under objLevelDock. Both use level as set before
 * Start.
 */
using UnityEngine;

public class CardDeckSuddenAttack : MonoBehaviour {

    public int level;
    public enRaceType race;

    /// <summary>
    /// Each table has four entries indexed by level, so level must be 0 to 3.
    /// </summary>
    public static string[] chocNames = { "ui_upgradezone_lv_title_choc1", "ui_upgradezone_lv_title_choc2", "ui_upgradezone_lv_title_choc3", "ui_upgradezone_lv_title_choc4" };
	public static	string[] ohNames = { "ui_upgradezone_lv_title_oh1", "ui_upgradezone_lv_title_oh2", "ui_upgradezone_lv_title_oh3", "ui_upgradezone_lv_title_oh4" };
	public static	string[] weiNames = { "ui_upgradezone_lv_title1", "ui_upgradezone_lv_title2", "ui_upgradezone_lv_title3","ui_upgradezone_lv_title4" }; 


	public UILabel lbZoneName;
	public UILabel lbLevel;
  
	public GameObject objLevelDock; 	
	
	void Start () {

		// Only Choc and Oh have their own titles; every other race uses the wei titles.
		if (race == enRaceType.Choc)
			lbLevel.text = Localization.Get(chocNames[level], true);
		else if (race == enRaceType.Oh)
			lbLevel.text = Localization.Get(ohNames[level], true);
		else
			lbLevel.text = Localization.Get(weiNames[level], true);

        LoadImg();
	}

    /// <summary>
    /// Paths use level + 1, so Choc at level 2 with the SD bundle loads
    /// "illust/sd/sudden_choc_lv3". Races other than Choc and Wei load the oh images.
    /// </summary>
    void LoadImg()
    {
		if (race == enRaceType.Choc)
		{
			if(MainConfig.BUNDLE_TYPE == RollBundle.SD)
			{
				Util.AddChildLocal(objLevelDock, Resources.Load<GameObject>(string.Format("illust/sd/sudden_choc_lv{0}", level + 1)));
			}
			else
			{
				Util.AddChildLocal(objLevelDock, Resources.Load<GameObject>(string.Format("illust/sudden_choc_lv{0}", level + 1)));
			}
		}
		else if (race == enRaceType.Wei)
		{
			if(MainConfig.BUNDLE_TYPE == RollBundle.SD)
			{
				Util.AddChildLocal(objLevelDock, Resources.Load<GameObject>(string.Format("illust/sd/sudden_wei_lv{0}", level + 1)));
			}
			else
			{
				Util.AddChildLocal(objLevelDock, Resources.Load<GameObject>(string.Format("illust/sudden_wei_lv{0}", level + 1)));
			}
		}
		else
		{
			if(MainConfig.BUNDLE_TYPE == RollBundle.SD)
			{
				Util.AddChildLocal(objLevelDock, Resources.Load<GameObject>(string.Format("illust/sd/sudden_oh_lv{0}", level + 1)));
			}
			else
			{
				Util.AddChildLocal(objLevelDock, Resources.Load<GameObject>(string.Format("illust/sudden_oh_lv{0}", level + 1)));
			}
		}
    }
}
