/*
 * Only holds labels for a city name and win and lose money.
 */
using UnityEngine;

public class CardDeckAttack : MonoBehaviour {

	public UILabel lbCityName;
	public UILabel lbWinMoney;
	public UILabel lbLoseMoney;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
