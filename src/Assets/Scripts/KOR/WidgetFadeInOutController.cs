/*
 * Fades the UIWidget's alpha: FadeIn and FadeOut set start, end and duration and reset the clock,
 * and Update lerps alpha by elapsed fraction each frame.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class WidgetFadeInOutController : MonoBehaviour
{
    private UIWidget widget;
    private float initialAlpha;
    private float finalAlpha;
    private float elapsedTime;
    private float duration;


    public void FadeIn(float duration)
    {
        if (duration > 0f)
        {
            this.initialAlpha = 0f;
            this.finalAlpha = 1f;
            this.elapsedTime = 0f;
            this.duration = duration;
        }
        else
        {
            // With zero or negative duration alpha jumps straight to 1. Start and end are both 1,
            // so Update keeps writing 1 whatever duration is left over from an earlier fade.
            this.initialAlpha = 1f;
            this.finalAlpha = 1f;
            widget.alpha = 1f;
        }
    }

    public void FadeOut(float duration)
    {
        if (duration > 0f)
        {
            this.initialAlpha = 1f;
            this.finalAlpha = 0f;
            this.elapsedTime = 0f;
            this.duration = duration;
        }
        else
        {
            this.initialAlpha = 0f;
            this.finalAlpha = 0f;
            widget.alpha = 0f;
        }
    }

    #region MonoBehave

    void Awake()
    {
        this.widget = GetComponent<UIWidget>();
        // Start and end both equal the current alpha and duration is still zero, so Update writes
        // back the same value until a fade is requested.
        this.initialAlpha = this.widget.alpha;
        this.finalAlpha =  this.widget.alpha;
    }

    // Update is called once per frame
    void Update()
    {
        // The clock keeps running after a fade ends, so alpha is rewritten to finalAlpha every
        // frame.
        this.elapsedTime += Time.deltaTime;

        if (this.elapsedTime < 0f)
        {
            this.widget.alpha = this.initialAlpha;
        }
        else if (this.elapsedTime < this.duration)
        {
            // For a 2-second fade-out at 0.5 seconds, Lerp(1, 0, 0.25) gives 0.75.
            this.widget.alpha = Mathf.Lerp(this.initialAlpha, this.finalAlpha, this.elapsedTime / this.duration);
        }
        else
        {
            this.widget.alpha = this.finalAlpha;
        }
    }

    #endregion
}
