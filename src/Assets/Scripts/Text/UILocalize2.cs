/*
 * Sets the attached Text to the localized string for key on Start and on every later enable; an
 * empty key falls back to the label's current text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize the widget on enable, or when the language changes.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Localize2")]
public class UILocalize2 : MonoBehaviour {
    public string key;
    bool mStarted = false;

    /// <summary>
    /// Null or empty values are ignored, leaving the label's existing text.
    /// </summary>
    public string value { set { if (!string.IsNullOrEmpty(value)) { Text label = GetComponent<Text>(); if (label != null) { label.text = value; } } } }

    void OnEnable() {
        // The flag set in Start keeps OnEnable from localizing before Start has run.
        if (mStarted) OnLocalize();
    }

    void Start() {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize() {
        if (string.IsNullOrEmpty(key)) {
            Text label = GetComponent<Text>();
            // Once filled from the label, key keeps that text, so later calls reuse it even after
            // the label is localized.
            if (label != null) key = label.text;
        }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key, true);
    }
}
