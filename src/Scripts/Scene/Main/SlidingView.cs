/*
 * Slides a panel open or closed with a position tween, started by the button handlers or by a
 * horizontal drag. OnSlidingEnd must run when the tween finishes, to clear the busy flag,
 * re-enable the button and swap which of the open and close objects is shown.
 */
using UnityEngine;
using DG.Tweening;

public class SlidingView : MonoBehaviour
{
    public GameObject objOpen;
    public GameObject objClose;

    public UIButton btnOpen;
    public UIButton btnClose;

    public TweenPosition twSliding;

    bool bOpend;
    /// <summary>
    /// Stays true from the start of a slide until OnSlidingEnd, and blocks drags meanwhile.
    /// </summary>
    bool _tweening;

    void Start()
    {
        bOpend = false;
        objOpen.SetActive(true);
        objClose.SetActive(false);
    }

    public void OpenSliding()
    {
        twSliding.enabled = true;
        twSliding.PlayForward();
        btnOpen.isEnabled = false;
        bOpend = true;
        _tweening = true;
        
        // Only opening notifies the controller; closing sends no notice.
        SceneSingleton<MainController>.Instance.OnSlideOpened();
    }

    public void CloseSliding()
    {
        twSliding.enabled = true;
        twSliding.PlayReverse();
        btnClose.isEnabled = false;
        bOpend = false;
        _tweening = true;
    }

    public void OnSlidingEnd()
    {
		_tweening = false;
        if (bOpend)
        {
            btnOpen.isEnabled = true;

            objOpen.SetActive(false);
            objClose.SetActive(true);
        }
        else
        {
            btnClose.isEnabled = true;
            objOpen.SetActive(true);
            objClose.SetActive(false);
        }
    }

	public void OnDrag( Vector2 delta )
	{
		if ( _tweening )
		{
			return;
		}
		
		// Tiny drags are ignored: (0.3, 0.1) has squared length 0.1 and does nothing. A drag with
		// positive x opens; any other drag closes.
		if ( delta.sqrMagnitude > 0.1f )
		{
			if ( delta.x > 0 )
			{
				OpenSliding();
			}
			else
			{
				CloseSliding();
			}
		}
	}
}
