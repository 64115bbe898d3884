/*
 * Enables or disables four buy buttons by the user's royal seal count each time the view is shown.
 * It forwards the pressed button's position to the RoyalSealController in its parents.
 */
using UnityEngine;

public class RoyalSealItemView : MonoBehaviour {

	public UIButton[] buyBtns;
	public GameObject[] impossibles;

	private RoyalSealController rsController;

	void Awake(){
		rsController = NGUITools.FindInParents<RoyalSealController> (gameObject);
	}

	void OnEnable(){
		SetPossible ();
	}

	public void SetPossible(){
		long amount = AccountSystem.User.RoyalSeal;
	
		for (int i=0; i<4; i++) {
            // Button i needs at least i+1 seals. With 2 seals, buttons 0 and 1 are enabled, and
            // buttons 2 and 3 show their impossible marker.
            if(i+1 > amount)
            {
				buyBtns [i].isEnabled = false;
				impossibles [i].SetActive (true);
			} else {
				buyBtns [i].isEnabled = true;
				impossibles [i].SetActive (false);
			}
		}
	}

	public void BuyBtnPressed(){
		int index = -1;

		if(UIButton.current == buyBtns[0]){
			index = 0;
		}else if(UIButton.current == buyBtns[1]){
			index = 1;
		}else if(UIButton.current == buyBtns[2]){
			index = 2;
		}else if(UIButton.current == buyBtns[3]){
			index = 3;
		}

		rsController.SetCurrentBox (index);
	}
}
