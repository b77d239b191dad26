// Stands in for DOTween (DG.Tweening; Demigiant's tween engine, not served by NuGet): a small
// working replacement of the members the project calls. Tweens move their values over the
// loop's time (Time.deltaTime of each frame), with DOTween's default ease (OutQuad) for
// tweeners and Linear for sequences.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360,
		WorldAxisAdd,
		LocalAxisAdd
	}

	public interface IDOTweenInit
	{
	}

	public abstract class Tween
	{
		public object target;
		public object id;

		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool isRelative;
		internal TweenCallback onStart;
		internal TweenCallback onComplete;
		internal bool active = true;
		internal bool startupDone;
		internal bool isComplete;
		internal float elapsed;

		internal Tween()
		{
			TweenManager.Add(this);
		}

		internal virtual float Duration
		{
			get { return duration; }
		}

		// Captures the start values, as DOTween does when a tween first plays.
		internal abstract void Startup();

		// Sets the value for a position inside one loop.
		internal abstract void Apply(float position, bool backwards);

		internal virtual float Ease(float fraction)
		{
			return fraction * (2f - fraction);
		}

		// Puts the tween at the given time of all its loops (running OnStart the first time and
		// OnComplete when it reaches the end); answers true at the end.
		internal bool Goto(float time)
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
				if (onStart != null)
				{
					onStart();
				}
			}
			float loopDuration = Duration;
			float total = loops < 0 ? float.PositiveInfinity : loopDuration * loops;
			bool end = time >= total;
			elapsed = end ? total : time;
			int loop = end ? loops - 1 : loopDuration > 0f ? (int)(time / loopDuration) : 0;
			float position = end ? loopDuration : time - loop * loopDuration;
			bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
			Apply(backwards ? loopDuration - position : position, backwards);
			if (end && !isComplete)
			{
				isComplete = true;
				if (onComplete != null)
				{
					onComplete();
				}
			}
			return end;
		}

		// Jumps to the end of all loops and calls OnComplete.
		internal void Complete()
		{
			if (loops < 0)
			{
				loops = 1;
			}
			Goto(Duration * loops);
		}

		internal bool TargetDestroyed()
		{
			Object unityObject = target as Object;
			return !ReferenceEquals(unityObject, null) && unityObject == null;
		}
	}

	public abstract class Tweener : Tween
	{
	}

	internal sealed class ValueTweener<T> : Tweener
	{
		private readonly DOGetter<T> getter;
		private readonly DOSetter<T> setter;
		private readonly System.Func<T, T, float, T> lerp;
		private readonly System.Func<T, T, T> add;
		private readonly T endValue;
		private T startValue;
		private T changeValue;

		internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp, System.Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal System.Func<T, T, T> StartupEndValue;

		internal override void Startup()
		{
			startValue = getter();
			changeValue = isRelative ? add(startValue, endValue) : endValue;
			if (StartupEndValue != null)
			{
				changeValue = StartupEndValue(startValue, changeValue);
			}
		}

		internal override void Apply(float position, bool backwards)
		{
			float fraction = duration > 0f ? Mathf.Clamp(position / duration, 0f, 1f) : 1f;
			setter(lerp(startValue, changeValue, Ease(fraction)));
		}
	}

	public sealed class Sequence : Tween
	{
		private readonly List<Tween> tweens = new List<Tween>();
		private readonly List<float> startTimes = new List<float>();
		private float lastInsertTime;
		internal override float Duration
		{
			get
			{
				float end = 0f;
				for (int i = 0; i < tweens.Count; i++)
				{
					end = Mathf.Max(end, startTimes[i] + tweens[i].Duration * Mathf.Max(tweens[i].loops, 1));
				}
				return end;
			}
		}

		internal override float Ease(float fraction)
		{
			return fraction;
		}

		internal void Insert(float atPosition, Tween tween)
		{
			TweenManager.Remove(tween);
			tweens.Add(tween);
			startTimes.Add(atPosition);
			lastInsertTime = atPosition;
		}

		internal float LastInsertTime
		{
			get { return lastInsertTime; }
		}

		internal override void Startup()
		{
		}

		// Puts every nested tween that the sequence has reached at its place for the time given.
		internal override void Apply(float time, bool backwards)
		{
			for (int n = 0; n < tweens.Count; n++)
			{
				int i = backwards ? tweens.Count - 1 - n : n;
				Tween tween = tweens[i];
				if (time < startTimes[i] && !tween.startupDone)
				{
					continue;
				}
				tween.Goto(Mathf.Clamp(time - startTimes[i], 0f, tween.Duration * Mathf.Max(tween.loops, 1)));
			}
		}
	}

	// Keeps the playing tweens and moves them on once a frame, driven by the host's frame.
	internal static class TweenManager
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			UnityHost.FrameUpdate -= Update;
			UnityHost.FrameUpdate += Update;
			UnityHost.ResetHook -= Clear;
			UnityHost.ResetHook += Clear;
			tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		internal static List<Tween> Find(object targetOrId)
		{
			List<Tween> found = new List<Tween>();
			foreach (Tween tween in tweens)
			{
				if (tween.active && (Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId)))
				{
					found.Add(tween);
				}
			}
			return found;
		}

		internal static void Kill(Tween tween)
		{
			tween.active = false;
			tweens.Remove(tween);
		}

		private static void Clear()
		{
			tweens.Clear();
		}

		private static void Update()
		{
			float deltaTime = Time.deltaTime;
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.active)
				{
					continue;
				}
				if (tween.TargetDestroyed())
				{
					Kill(tween);
					continue;
				}
				if (tween.Goto(tween.elapsed + deltaTime))
				{
					Kill(tween);
				}
			}
		}
	}
}
