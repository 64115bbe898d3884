/*
 * Places a battle result panel above a character. Start passes the object to
 * Util.AddChildInstantiate under the object named Center, then calls Reload. Reload projects a
 * point two units above the character through the main camera's viewport into the GUI camera.
 */
using UnityEngine;

public class OtherBattleResult : MonoBehaviour {

	public Card attackCard;
	public Card defenseCard;

	public int charId;

	public float BattlePlayTime = 8.5f;
	public string attackPlayer = "Player1";
	public float totalAttackPoint = 100.0f;
	public string defensePlayer = "Player2";
	public float totalDefensePoint = 90.0f;
	public bool attackWin = true;

	void Start()
	{
		GameObject center = GameObject.Find ("Center");
		Util.AddChildInstantiate (center, gameObject);
		Reload();
	}

	public void Reload () {
		Character chr = GameContext.gameStage.GetCharacter(charId);

		GameObject charObj = chr.gameObject;
		Camera c1 = Camera.main;
		Camera c2 = NGUITools.FindCameraForLayer(gameObject.layer);
		
		if (charObj != null) {
			Vector3 tgPos = charObj.transform.position;
			tgPos += Vector3.up * 2.0f;
			Vector3 guiTgPos = c2.ViewportToWorldPoint(c1.WorldToViewportPoint(tgPos));
			// Zeroing z keeps the panel on the GUI plane.
			guiTgPos.z = 0.0f;
			transform.position = guiTgPos;
		}
	}
}
