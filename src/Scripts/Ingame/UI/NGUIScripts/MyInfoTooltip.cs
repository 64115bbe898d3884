/*
 * Each click toggles a tooltip that shows the user's wins and win rate. Update hides the tooltip
 * 1.5 seconds after it was shown.
 */
using UnityEngine;

public class MyInfoTooltip : MonoBehaviour {

	bool flag = false;

	float accumtime = 0.0f;

	void OnClick()
	{
		flag = !flag;

		if( flag == true )
		{
			accumtime = 0.0f;

			if (AppSingleton<AccountSystem>.Instance != null) 
			{
				int win = AccountSystem.User.Win;
				int lose = AccountSystem.User.Lose;
				float winrate = 0.0f;
				if( win + lose > 0 ){
					// Integer division truncates before the value is stored: 2 wins and 1 loss
					// give 200 / 3 = 66.
					winrate = win * 100 / ( win + lose);
				}
				UITooltip.ShowText( string.Format(Localization.Get("oui_tooltip_winrate", true), win, (int)winrate));
			} else {
				UITooltip.ShowText(null);
			}
		}else{
			UITooltip.ShowText( null );
		}
	}

	void Update()
	{
		accumtime += Time.deltaTime;
		
		if( accumtime > 1.5f && flag == true )
		{
			UITooltip.ShowText( null );
			flag = false;
		}
	}
}
