// Stand-in for DOTween (Demigiant, DG.Tweening): the shortcut tweens the game calls, run in game time by a hidden runner, then OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal TweenCallback onComplete;

		internal abstract bool Step(float deltaTime);
	}

	public class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly Func<float> getter;
		readonly Action<float> setter;
		readonly float endValue;
		readonly float duration;
		float startValue;
		float elapsed;
		bool started;

		internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			DOTweenRunner.Add(this);
		}

		// One frame of the tween (default ease OutQuad); false once it has completed or its target is gone.
		internal override bool Step(float deltaTime)
		{
			if (target == null)
				return false;
			if (!started)
			{
				startValue = getter();
				started = true;
			}
			elapsed += deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			// In DOTween, SetEase can change the curve, but this stub has no other ease, so every
			// tween follows t*(2-t); for example, at t = 0.5 the value is three quarters of the
			// way from start to end.
			setter(startValue + (endValue - startValue) * t * (2f - t));
			if (t < 1f)
				return true;
			if (onComplete != null)
				onComplete();
			return false;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return new Tweener(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this RawImage target, float endValue, float duration)
		{
			return new Tweener(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return new Tweener(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping)
		{
			return new Tweener(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = snapping ? Mathf.Round(y) : y; target.localPosition = p; }, endValue, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	// The hidden object whose Update plays every running tween.
	class DOTweenRunner : MonoBehaviour
	{
		static DOTweenRunner instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenRunner>();
			}
			instance.tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.Step(Time.deltaTime))
					tweens.Remove(tween);
			}
		}
	}
}
