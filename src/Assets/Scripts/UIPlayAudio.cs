/*
 * Plays audioClip through AudioPlayer.Instance when a UI event message matching the selected
 * trigger arrives, and skips silently while no AudioPlayer exists.
 */
using UnityEngine;


/// <summary>
/// Play the specified audio clip.
/// </summary>
public class UIPlayAudio : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
	}

	/// <summary>
	/// Audio clip to play on click.
	/// </summary>

	public AudioClip audioClip;
	/// <summary>
	/// When the audio should be triggered.
	/// </summary>

	public Trigger trigger = Trigger.OnClick;

	/// <summary>
	/// Holds the last hover or press state seen and is shared by both handlers to drop repeated
	/// events with the same state.
	/// </summary>
	bool mIsOver = false;

	void OnHover (bool isOver)
	{
		if (this.trigger == Trigger.OnMouseOver)
		{
			// This deduplication applies only to OnMouseOver; with OnMouseOut, every hover-exit
			// event plays.
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (enabled)
		{
            if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
            {
                if (AudioPlayer.Instance != null)
                {
                    AudioPlayer.Instance.Play(audioClip);
                }
            }
        }
    }

	void OnPress (bool isPressed)
	{
		if (this.trigger == Trigger.OnPress)
		{
			// This applies only to OnPress; with OnRelease, every release plays.
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (enabled)
		{
            if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
            {
                if(AudioPlayer.Instance != null)
                {
                    AudioPlayer.Instance.Play(audioClip);
                }
            }
        }
    }

	void OnClick () 
	{
        if (enabled && trigger == Trigger.OnClick)
        {
            if (AudioPlayer.Instance != null)
            {
                AudioPlayer.Instance.Play(audioClip);
            }
        }
    }

	void OnSelect (bool isSelected)
	{
		if (enabled)
		{
			// Deselection always forwards as a hover exit, but selection forwards only under the
			// controller scheme, so controller focus can play an OnMouseOver clip.
			if (!isSelected || (UICamera.currentScheme == UICamera.ControlScheme.Controller))
				OnHover(isSelected);
		}
	}

	/// <summary>
	/// Play the clip.
	/// </summary>

	public void Play ()
	{
        // This ignores enabled and trigger, so it plays under any setting, including Custom.
        if (AudioPlayer.Instance != null)
        {
            AudioPlayer.Instance.Play(audioClip);
        }
    }
}
