/*
 * Toggles a tooltip that shows the user's free cash and cash inserted into a localized format
 * string. It hides the tooltip after 1.5 seconds or on a second click.
 */
using UnityEngine;

public class TooltipGold : MonoBehaviour
{
    public string localizationKey;

    bool flag = false;

    float accumtime;

    void OnClick()
    {
        flag = !flag;

        if (flag)
        {
            // Resets the timer so the 1.5-second auto-hide counts from this click.
            accumtime = 0;
            UITooltip.ShowText(string.Format(Localization.Get(localizationKey, true), AccountSystem.User.CashFree, AccountSystem.User.Cash));
        }
        else
        {
            UITooltip.ShowText(null);
        }
    }

    void Update()
    {
        accumtime += Time.deltaTime;

        if (accumtime > 1.5f && flag)
        {
            UITooltip.ShowText(null);
            flag = false;
        }
    }
}
