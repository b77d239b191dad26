// Stands in for DOTween's DG.Tweening.ShortcutExtensions and DOTweenModuleUI (Demigiant's tween
// engine, not served by NuGet): the shortcuts that the project calls, the tween's target being
// the component they are called on.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		internal static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			ValueTweener<float> tween = new ValueTweener<float>(getter, setter, endValue, duration,
				(from, to, fraction) => from + (to - from) * fraction, (a, b) => a + b);
			tween.target = target;
			return tween;
		}

		internal static Tweener Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			ValueTweener<Vector3> tween = new ValueTweener<Vector3>(getter, setter, endValue, duration,
				(from, to, fraction) => from + (to - from) * fraction, (a, b) => a + b);
			tween.target = target;
			return tween;
		}

		/// <summary>
		/// snapping is ignored here and in the axis moves below; in DOTween, true rounds the
		/// tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector3Tween(target, () => target.position, x => target.position = x, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return FloatTween(target, () => target.position.x, x =>
			{
				Vector3 position = target.position;
				position.x = x;
				target.position = position;
			}, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return FloatTween(target, () => target.position.y, y =>
			{
				Vector3 position = target.position;
				position.y = y;
				target.position = position;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return FloatTween(target, () => target.localPosition.x, x =>
			{
				Vector3 position = target.localPosition;
				position.x = x;
				target.localPosition = position;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return FloatTween(target, () => target.localPosition.y, y =>
			{
				Vector3 position = target.localPosition;
				position.y = y;
				target.localPosition = position;
			}, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return FloatTween(target, () => target.localScale.y, y =>
			{
				Vector3 scale = target.localScale;
				scale.y = y;
				target.localScale = scale;
			}, endValue, duration);
		}

		// Fast: each angle turns the short way round to its end value.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			ValueTweener<Vector3> tween = (ValueTweener<Vector3>)Vector3Tween(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration);
			// Other modes tween eulerAngles straight to endValue here, whereas DOTween turns past
			// 360 for FastBeyond360 and adds endValue as a rotation for WorldAxisAdd and
			// LocalAxisAdd.
			if (mode == RotateMode.Fast)
			{
				tween.StartupEndValue = (from, to) => from + new Vector3(ShortWay(from.x, to.x), ShortWay(from.y, to.y), ShortWay(from.z, to.z));
			}
			return tween;
		}

		private static float ShortWay(float from, float to)
		{
			float angle = (to - from) % 360f;
			return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
		}
	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return ShortcutExtensions.FloatTween(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp(endValue, 0f, 1f), duration);
		}
	}
}
