/*
 * Counts down a timer in milliseconds. It shows a fill gauge and one or two digit sprites, and
 * hides itself when time runs out. OpenTimer must run first, because Reload finds the sprites and
 * Update does nothing until then.
 */
using UnityEngine;

public class TimerBhv : MonoBehaviour
{
    public UISprite sprTime;
    public UISprite sprTimeTen;
    public UISprite sprTimerGauge;

	public int remain;
	public int duration = 1000;

	bool mInitialized = false;

    // Use this for initialization
    void Start()
    {
        // Starts hidden at the default position until OpenTimer is called.
        this.gameObject.SetActive(false);
        this.SetPosition(TimerPosition.Default);
    }

	public void OpenTimer(int nTime)
	{
        this.duration = nTime;
		this.remain = nTime;
		Reload();
        this.gameObject.SetActive(true);
	}

    public void CloseTimer()
    {
        this.gameObject.SetActive(false);
    }

    public void SetPosition(TimerPosition type)
    {
        Vector3 vec = Vector3.zero;

        switch (type)
        {
            case TimerPosition.Default:
                // The positions are offsets from the shared UI anchors. Any other position value
                // places the timer at the origin.
                vec = GameUIContext.rightbottom.transform.localPosition + new Vector3(-194f, 77f, 0f);
                break;
            case TimerPosition.CardDeck:
                vec = GameUIContext.bottom.transform.localPosition + new Vector3(330f, 508f, 0f);
                break;
        }

        this.transform.localPosition = vec;
    }

	void Reload()
	{
		if (mInitialized == false)
		{
			this.sprTime = this.transform.Find("time").GetComponent<UISprite>();
			this.sprTimeTen = this.transform.Find("time10").GetComponent<UISprite>();
			this.sprTimerGauge = this.transform.Find("timer_gauge").GetComponent<UISprite>();
			mInitialized = true;
		}

		this.sprTimerGauge.fillAmount = 1f;
	}

	// Update is called once per frame
	void Update ()
	{
		if (mInitialized == false)
		{
			return;
		}

		if (this.remain > 0)
		{
			// Each frame subtracts the elapsed time, truncated to whole milliseconds. Once remain
			// drops below zero, the timer hides itself.
			this.remain -= (int)(Time.deltaTime * 1000f);

			if (this.remain >= 0)
			{
				// Example: 4500 remaining of 10000 gives a fill of 0.45.
				this.sprTimerGauge.fillAmount = (float)remain / (float)duration;
				UpdateTime();
			}
            else
            {
                this.gameObject.SetActive(false);
            }
		}
	}

	void UpdateTime()
	{
		// Seconds are truncated. 4500 ms shows "no_time_4" alone, and 23000 ms shows a tens sprite
		// of 2 and a ones sprite of 3.
		int remainSec = this.remain / 1000;
		if (remainSec < 10)
		{
			sprTime.enabled = true;
			sprTimeTen.enabled = false;

			sprTime.spriteName = string.Format("no_time_{0}", remainSec);
		}
		else
		{
			sprTime.enabled = true;
			sprTimeTen.enabled = true;

			sprTime.spriteName = string.Format("no_time_{0}", remainSec % 10);
			sprTimeTen.spriteName = string.Format("no_time_{0}", remainSec / 10);
		}
	}
}
