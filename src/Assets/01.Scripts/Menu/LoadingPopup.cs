/*
 * A busy indicator cycles dice sprites and refreshes a loading tip on fixed timers in Update. It
 * can also fade its background in on open and fade it down before closing. The base open and close
 * behaviour runs only when hideCam is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingPopup : BasePopup<LoadingPopup>
{
	public Image		background;

    [Header("[ Msg ]")]
    public Text			msg;

    [Header("[ Dices ]")]
    public Image		icon;
    public Sprite[]		sprDices;

    private bool		hideCam     = false;
    private float		fAccumulate = 0f;
    private int			_index      = 0;
	private float		fTipAccumulate = 0f;

	public float		interval = 0.1f;
	/// <summary>
	/// A tip is first shown after this many seconds, since ShowTip is called only from Update.
	/// </summary>
	private float		fTipInterval = 5f;

    public static void Open(string strMsg, bool hideUicam = false)
    {
        _popup.hideCam       = hideUicam;
		
		_popup.OpenPopup();
    }
	public static  void OpenFade(float duration, bool hideUicam = false)
	{
		_popup.hideCam = hideUicam;
		
		_popup.OpenPopup();
		// OpenPopup runs first, then the background fades up to full alpha over duration.
		_popup.DoFadeOpen(duration);
	}
	public static void CloseFade(float duration)
	{
		_popup.DoFadeClose(duration);
	}

    protected override void OnOpen()
    {
        if (hideCam)
        {
            base.OnOpen();
        }
    }

    protected override void OnClose()
    {
        if (hideCam)
        {
            base.OnClose();
        }
    }

	void DoFadeOpen(float duration)
	{
		background.DOFade(1f, duration);
	}
	void DoFadeClose(float duration)
	{
		// The background fades only to 0.5, not to 0, before ClosePopup runs.
		background.DOFade(0.5f, duration)
			.OnComplete(delegate ()
			{
				ClosePopup();
			});
	}

	void ShowTip()
	{
		msg.text = Localization.GetLoadingTip();
	}

    void Update()
    {
        // On the frame the threshold is reached, the timer resets without adding that frame's
        // time, so each sprite lasts slightly longer than interval. _index wraps to 0 after the
        // last sprite.
        if (fAccumulate >= interval)
        {
            icon.sprite = sprDices[_index];
            _index++;
            if (_index >= sprDices.Length)
            {
                _index = 0;
            }
            fAccumulate = 0f;
        }
        else
            fAccumulate += Time.deltaTime;

		if (fTipAccumulate >= fTipInterval)
		{
			ShowTip();
			fTipAccumulate = 0f;
		}
		else
			fTipAccumulate += Time.deltaTime;

	}
}
