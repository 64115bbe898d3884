/*
 * Ends editing of the assigned InputField as soon as its text reaches exactly four characters.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class UIInputSelect : MonoBehaviour {

    public InputField current;

    public void OnValueChanged(string value) {
        if (value.Length == 4) {
            current.DeactivateInputField();
        }
    }

    public void OnEditEnded(string value)
    {

    }
}
