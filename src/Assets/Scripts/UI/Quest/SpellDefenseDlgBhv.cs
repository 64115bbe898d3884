/*
 * Shows a city name and a spell name in two labels.
 */
using UnityEngine;

public class SpellDefenseDlgBhv : MonoBehaviour
{
    public UILabel cityName;
    public UILabel spellName;

    public void SetInfo(string city, string spell)
    {
        cityName.text = city;
        spellName.text = spell;
    }
}
