/*
 * A scroll list row for one country code. SetInfo stores the controller and code and displays the
 * code. A click copies the code into the controller's confirm view and activates that view.
 * SetInfo must run before any click.
 */
using UnityEngine;

public class CountryListItem : cUIScrollListBase
{
    public UILabel lbCountry;
    public CountryLoader countryLoader;

    private OptionController optionController;
    private string country;

    public void SetInfo(OptionController controller, string code)
    {
        optionController = controller;
        country = code;

        lbCountry.text = country;
        countryLoader.SetCountry(country);
    }

    void OnClick()
    {
        CountrySelectBhv confirm = optionController.countrySelectConfirm;
        confirm.country = country;
        confirm.lbCountry.text = country;
        confirm.countryLoader.SetCountry(country);
        confirm.gameObject.SetActive(true);
    }
}
