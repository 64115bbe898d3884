/*
 * Shows the result of a promotion action in a notice window. SetNotiType sets a title and one of
 * two body layouts from localization keys: a single desc3 line, or a desc1 and desc2 pair.
 * OnEnable turns all three labels back on. So if SetNotiType runs while the object is inactive,
 * enabling it afterwards undoes the hiding; call SetNotiType after the window is active. The two
 * completion types also clear the account's IsShowPromo flag.
 */
using UnityEngine;

public class CompleteNotiBhv : MonoBehaviour
{
    public enum NotiType
    {
        Begin, CompleteOne, CompleteAll, Already, Incorrect, NoChar, FinishedChar, OutOfDate
    }

    public UILabel title;
    public UILabel desc1;
    public UILabel desc2;
    public UILabel desc3;

    /// <summary>
    /// Holds the last type passed to SetNotiType; nothing else in this class reads it.
    /// </summary>
    public NotiType notiType;

	void OnEnable()
    {
        desc1.enabled = true;
        desc2.enabled = true;
        desc3.enabled = true;
    }

    public void SetNotiType(NotiType type)
    {
        notiType = type;

        // Begin, Already and Incorrect set a title and use the single desc3 layout. The completion
        // types use the desc1 and desc2 pair instead.
        switch (notiType)
        {
            case NotiType.Begin:
                title.text = Localization.Get("oui_promo_title_begin");
                desc1.enabled = false;
                desc2.enabled = false;
                desc3.enabled = true;
                desc3.text = Localization.Get("oui_promo_begin");
                break;

            case NotiType.Already:
                title.text = Localization.Get("oui_promo_title_already");
                desc1.enabled = false;
                desc2.enabled = false;
                desc3.enabled = true;
                desc3.text = Localization.Get("oui_promo_already");
		        break;

            // CompleteOne and CompleteAll differ only in the desc1 key. Both stop the promo from
            // being shown again by clearing IsShowPromo.
            case NotiType.CompleteOne:
                title.text = Localization.Get("oui_promo_title_complete");
                desc1.enabled = true;
                desc2.enabled = true;
                desc3.enabled = false;
                desc1.text = Localization.Get("oui_promo_first");
                desc2.text = Localization.Get("oui_promo_desc");
                AppSingleton<AccountSystem>.Instance.IsShowPromo = false;
                break;

            case NotiType.CompleteAll:
                title.text = Localization.Get("oui_promo_title_complete");
                desc1.enabled = true;
                desc2.enabled = true;
                desc3.enabled = false;
                desc1.text = Localization.Get("oui_promo_final");
		        desc2.text = Localization.Get("oui_promo_desc");
                AppSingleton<AccountSystem>.Instance.IsShowPromo = false;
                break;

            case NotiType.Incorrect:
                title.text = Localization.Get("oui_promo_title_incorrect");
                desc1.enabled = false;
                desc2.enabled = false;
                desc3.enabled = true;
                desc3.text = Localization.Get("oui_promo_incorrect");
                break;

            // NoChar, FinishedChar and OutOfDate leave title untouched, so it keeps the text from
            // the previous call or from the prefab.
            case NotiType.NoChar:
                desc1.enabled = false;
                desc2.enabled = false;
                desc3.enabled = true;
                desc3.text = Localization.Get("oui_promo_nochar");
                break;

            case NotiType.FinishedChar:
                desc1.enabled = false;
                desc2.enabled = false;
                desc3.enabled = true;
                desc3.text = Localization.Get("oui_promo_finishedchar");
                break;

            case NotiType.OutOfDate:
                desc1.enabled = false;
                desc2.enabled = false;
                desc3.enabled = true;
                desc3.text = Localization.Get("oui_promo_outofdate");
                break;
        }
    }
}
