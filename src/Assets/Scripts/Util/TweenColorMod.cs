/*
 * Tweens a color on the Light and on the Renderer's material of the same object, whichever of them
 * exist. Awake caches both, and each tween step writes the interpolated color to them.
 */
using UnityEngine;

/// <summary>
/// Tween the object's color.
/// </summary>

[AddComponentMenu("NGUI/Tween/Color")]
public class TweenColorMod : UITweener
{
	Transform mTrans;
	Material mMat;
    Light mLight;

	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Color color
	{
		get
		{
            // Reads from the light first, then the material. Returns black if neither exists, so
            // Begin would start from black.
            if (mLight != null)
            {
                return mLight.color;
            }

			if (mMat != null) 
			{
				return mMat.color;
			}
			return Color.black;
		}
		set
		{
			if (mMat != null)
			{
				mMat.color = value;
			}
            if (mLight != null)
            {
                mLight.color = value;
                // The light is switched off when the colour is nearly black, when r + g + b is
                // 0.01 or less.
                mLight.enabled = value.r + value.g + value.b > 0.01f;
            }
		}
	}

	void Awake () 
	{
		Renderer ren = GetComponent<Renderer>();
		if (ren != null) mMat = ren.material;
        mLight = GetComponent<Light>();
	}

	/// <summary>
	/// Interpolate the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenColorMod Begin (GameObject go, float duration, Color color)
	{
        TweenColorMod comp = Begin<TweenColorMod>(go, duration, 0f);
		// The tween starts from the object's current colour.
		comp.from = comp.color;
		comp.to = color;

		// A duration of zero or less applies the target colour at once and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
