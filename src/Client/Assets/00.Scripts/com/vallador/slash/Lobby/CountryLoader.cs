/*
 * Shows a flag by using the country string as the sprite name.
 */
using UnityEngine;

public class CountryLoader : MonoBehaviour {
	public UISprite sprFlag;

	public void SetCountry(string country)
	{
		sprFlag.spriteName = country;
	}
}
