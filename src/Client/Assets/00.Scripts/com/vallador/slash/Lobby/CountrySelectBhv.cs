/*
 * Sends a country change request for the preset country string on confirm, and hides itself on
 * either confirm or cancel.
 */
using UnityEngine;

public class CountrySelectBhv : MonoBehaviour {
	public UILabel lbCountry;
	public CountryLoader countryLoader;

	public string country;

	public void OnCountrySelectPressed()
	{
		CG_ChangeCountryReq req = new CG_ChangeCountryReq();
		req.country = country;
		req.SendPacket();
		
		gameObject.SetActive(false);
	}
	public void OnCountryCancelPressed()
	{
		gameObject.SetActive(false);
	}
}
