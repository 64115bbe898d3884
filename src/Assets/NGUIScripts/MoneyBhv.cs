/*
 * Shows a reward amount and a multiplier label. An nGostop of 1, 2 or 3 gives x2, x4 or x8, and
 * any other value hides the label.
 */
using UnityEngine;

public class MoneyBhv : MonoBehaviour {

	public UILabel valueLabel;
	public UILabel extraLabel;
	public int money;

	public void SetReward(int nMoney, int nGostop)
	{
		valueLabel.text = string.Format("{0}", nMoney);
		
		if( nGostop == 1 ){
			extraLabel.text = "x2";
		}else if( nGostop == 2 ){
			extraLabel.text = "x4";
		}else if( nGostop == 3 ){
			extraLabel.text = "x8";
		}else{
			extraLabel.gameObject.SetActive(false);
		}
	}
}
