/*
 * Sets up one result-screen rank entry when it starts: the rank sprite comes from rankno (rankno 3
 * gives result_no3), only first place switches the effect object on, and colorseq picks the
 * background colour sprite.
 */
using UnityEngine;

public class ResultRankBhv : MonoBehaviour {
	public UISprite sprBgColor;
	public UISprite sprRank;
	public GameObject objRankEff;

	public int colorseq = 1;	// 1:red, 2:blue, 3:green, 4:yellow, 5:purple, 6:SBlue
	public int rankno = 1;

	
	void Start () {
		sprRank.spriteName = string.Format("result_no{0}", rankno);
		if (rankno == 1) {
			objRankEff.SetActive(true);
		}

		// A colorseq outside 1 to 6 matches no case and leaves the background sprite as it was set
		// before Start.
		switch (colorseq) {
		case 1:
			sprBgColor.spriteName = "result_color_r";
			break;
		case 2:
			sprBgColor.spriteName = "result_color_b";
			break;
		case 3:
			sprBgColor.spriteName = "result_color_g";
			break;
		case 4:
			sprBgColor.spriteName = "result_color_y";
			break;
		case 5:
			sprBgColor.spriteName = "result_color_p";
			break;
		case 6:
			sprBgColor.spriteName = "result_color_sb";
			break;
		}

	}
	

}
