/*
 * Shows the hours and minutes left until 24 hours after account registration, for example "01:23".
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
	public UILabel time;

	private TimeSpan	remain;
	private float		accumtime;

	private void OnEnable()
	{
		// Computed once per enable. After that, Update subtracts accumulated frame time instead of
		// reading the clock again.
		DateTime regtime = AccountSystem.User.AccountRegTime.AddHours(24);
		remain = regtime - DateTime.UtcNow;
	}

	
	private void UpdateRemainTime()
	{
		accumtime += Time.deltaTime;

		float time2 = (float)remain.TotalSeconds - accumtime;
		// For example, 5000 seconds left gives hour 1, and 1400 % 3600 / 60 gives min 23, shown as
		// "01:23". Once the time is past, the clamps show "00:00".
		int hour	= Mathf.FloorToInt(time2 / 3600f);
		int min		= Mathf.FloorToInt((time2 % 3600) / 60f);
		int sec		= Mathf.RoundToInt(time2 % 60);

		if (hour < 0) hour = 0;
		if (min < 0) min = 0;
		if (sec < 0) sec = 0;

		time.text = string.Format("{0:D2}:{1:D2}",
						hour,
						min);
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateRemainTime();
	}

    
}
