/*
 * Fills the invasion popup once at start from ids that must already be set: the zone name, the
 * attacker's name in their player color, and flags for the defender (from) and the attacker (to).
 */
using UnityEngine;

public class InvasionPopup : MonoBehaviour {
	public UILabel lbCityName;
	public UILabel lbUserName;
	public UISprite sprFrom;
	public UISprite sprTo;
	
	public int attChrId;
	public int defChrId;
	public int zoneId;
	
	void Start () {
		Character attChr = GameContext.gameStage.GetCharacter(attChrId);
		Character defChr = GameContext.gameStage.GetCharacter(defChrId);
		ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);
		
		lbCityName.text = zoneInfo.Name; 
		lbUserName.text = attChr.Name;
		lbUserName.color = attChr.PlayerColor;
		sprFrom.spriteName = GetSpriteName(defChr);
		sprTo.spriteName = GetSpriteName(attChr);
	}
	
	void Update () {

		
	}
	
	
	/// <summary>
	/// ColorSeq 1, 2 and 3 select the r, b and y flags, and any other value gives the g flag.
	/// </summary>
	private string GetSpriteName(Character chr) {
		if ( chr.ColorSeq == 1)
			return "flag_r";
		else if ( chr.ColorSeq == 2)
			return "flag_b";
		else if ( chr.ColorSeq == 3)
			return "flag_y";
		
		return "flag_g";
	}
	

}
