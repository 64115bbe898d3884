/*
 * Toggles a tooltip with localized text on click and hides it after 1.5 seconds or on a second
 * click.
 */
using UnityEngine;

public class TooltipTest : MonoBehaviour
{
	public string localizationKey;

	bool flag = false;

	float accumtime;

	void OnClick ()
	{
		flag = !flag;

		if (flag)
		{
			accumtime = 0;
			UITooltip.ShowText(Localization.Get(localizationKey, true));
		}
		else
		{
			UITooltip.ShowText(null);
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        accumtime += Time.deltaTime;

        if (accumtime > 1.5f && flag)
        {
            UITooltip.ShowText(null);
            flag = false;
        }
	}
}
