/*
 * Ties the sprite's visibility to whether this component is enabled.
 */
using UnityEngine;

public class CardDdabong : MonoBehaviour {

	public UISprite sprDdabong;

	void OnEnable() {
		sprDdabong.enabled = true;
	}

	void OnDisable() {
		sprDdabong.enabled = false;
	}

}
