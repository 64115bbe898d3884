/*
 * Sets a dialog's title and description and replays its appear tween from the start every time
 * SetInfo is called.
 */
using UnityEngine;

public class SpellSelectDlgBhv : MonoBehaviour
{
    public UILabel descLabel;
    public UILabel titleLabel;
    public UITweener apearTween;

    // Use this for initialization
    void Start()
    {

    }

    public void SetInfo(string title, string desc)
    {
        titleLabel.text = title;
        descLabel.text = desc;

        this.apearTween.ResetToBeginning();
        this.apearTween.PlayForward();
    }
}
