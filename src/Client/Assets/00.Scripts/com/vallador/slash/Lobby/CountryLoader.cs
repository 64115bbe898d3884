// Shows the flag of a country code (the sprite of the flag atlas named after the code).
using UnityEngine;

public class CountryLoader : MonoBehaviour {
	public UISprite sprFlag;

	public void SetCountry(string country)
	{
		sprFlag.spriteName = country;
	}
}
