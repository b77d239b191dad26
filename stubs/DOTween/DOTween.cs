// Stands in for DOTween's DG.Tweening.DOTween (Demigiant's tween engine, not served by NuGet):
// the static members that the project calls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		private sealed class Settings : IDOTweenInit
		{
		}

		/// <summary>
		/// This stub ignores all three settings and returns an empty init object, whereas DOTween
		/// applies them.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			return new Settings();
		}

		/// <summary>
		/// alsoCheckIfIsPlaying is ignored here; in DOTween, true counts only tweens that are
		/// playing.
		/// </summary>
		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			return TweenManager.Find(targetOrId).Count > 0;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			List<Tween> found = TweenManager.Find(targetOrId);
			foreach (Tween tween in found)
			{
				if (complete)
				{
					tween.Complete();
				}
				TweenManager.Kill(tween);
			}
			return found.Count;
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return ShortcutExtensions.Vector3Tween(null, getter, setter, endValue, duration);
		}
	}

	public static class TweenExtensions
	{
		public static float Duration(this Tween t, bool includeLoops = true)
		{
			if (!includeLoops)
			{
				return t.Duration;
			}
			return t.loops < 0 ? Mathf.Infinity : t.Duration * t.loops;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Insert(s.Duration, t);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Insert(s.LastInsertTime, t);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Insert(atPosition, t);
			return s;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.isRelative = true;
			return t;
		}
	}
}
