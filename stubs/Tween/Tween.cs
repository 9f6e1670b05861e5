// Stand-in for DOTween's core (DG.Tweening: Tween, Tweener, settings, the per-frame runner):
// value tweens stepped once a frame by the engine stand-in, on scaled time unless SetUpdate(true).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		// Target: the tween ends silently once it is destroyed. Owner: the DOTweenAnimation that made it.
		internal UnityEngine.Object target;
		internal bool hasTarget;
		internal UnityEngine.Object owner;
		internal bool hasOwner;

		internal float duration;
		internal float delayLeft;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool independentUpdate;
		internal TweenCallback onUpdate, onComplete;

		internal bool active = true, playing = true, started, complete;
		internal float position;
		internal int completedLoops;

		public bool IsActive() { return active; }
		public bool IsPlaying() { return active && playing; }

		/// <summary>Stops the tween. complete=true first jumps to the end value and fires OnComplete.</summary>
		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete && Alive)
			{
				if (!started) { started = true; Begin(); }
				ApplyFinal();
				Finish();
			}
			else
			{
				active = false;
				playing = false;
			}
		}

		internal bool Alive
		{
			get { return (!hasTarget || target != null) && (!hasOwner || owner != null); }
		}

		/// <summary>Reads the start value (called when the tween starts, after its delay).</summary>
		internal abstract void Begin();
		/// <summary>Sets the value at eased fraction f of the current loop's span.</summary>
		internal abstract void Apply(float f);

		internal void Advance(float dt)
		{
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f) return;
				dt = -delayLeft;
				delayLeft = 0f;
			}
			if (!started) { started = true; Begin(); }
			if (duration <= 0f)
			{
				ApplyFinal();
				Safe(onUpdate);
				if (active) Finish();
				return;
			}
			position += dt;
			int lastLoop = loops < 0 ? int.MaxValue : Math.Max(loops, 1) - 1;
			while (position >= duration)
			{
				if (completedLoops >= lastLoop)
				{
					ApplyFinal();
					Safe(onUpdate);
					if (active) Finish();
					return;
				}
				position -= duration;
				completedLoops++;
			}
			ApplyLoop(completedLoops, position / duration);
			Safe(onUpdate);
		}

		/// <summary>Runs a callback; an exception is logged as an error, as the engine does for messages.</summary>
		internal static void Safe(TweenCallback cb)
		{
			if (cb == null) return;
			try { cb(); }
			catch (Exception e) { TweenRunner.LogError(e); }
		}

		private void ApplyLoop(int loopIndex, float frac)
		{
			bool back = loopType == LoopType.Yoyo && (loopIndex & 1) == 1;
			Apply(Eases.Evaluate(ease, back ? 1f - frac : frac));
		}

		private void ApplyFinal()
		{
			int last = loops < 0 ? completedLoops : Math.Max(loops, 1) - 1;
			ApplyLoop(last, 1f);
		}

		private void Finish()
		{
			active = false;
			playing = false;
			complete = true;
			Safe(onComplete);
		}
	}

	public class Tweener : Tween
	{
		internal override void Begin() { }
		internal override void Apply(float f) { }
	}

	/// <summary>Tweens a T through a getter/setter; lerp must extrapolate (OutBack goes past 1).</summary>
	internal sealed class ValueTweener<T> : Tweener
	{
		private readonly DOGetter<T> getter;
		private readonly DOSetter<T> setter;
		private readonly Func<T, T, float, T> lerp;
		private readonly Func<T, T, T> fixEnd; // e.g. shortest rotation: (start, end) -> end
		private readonly T endValue;
		private T start, end;

		internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> fixEnd = null)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.fixEnd = fixEnd;
		}

		internal override void Begin()
		{
			start = getter != null ? getter() : default(T);
			end = fixEnd != null ? fixEnd(start, endValue) : endValue;
		}

		internal override void Apply(float f) { setter?.Invoke(lerp(start, end, f)); }
	}

	/// <summary>Chaining settings; each returns the tween it was called on.</summary>
	public static class TweenSettingsExtensions
	{
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (!t.started) t.delayLeft = delay;
			return t;
		}
	}

	/// <summary>Runs every live tween; the engine stand-in calls Step once a frame (after Update,
	/// before LateUpdate) and Clear when the host resets the world.</summary>
	public static class TweenRunner
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		internal static T Add<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		/// <summary>Tweens started during a step (by callbacks) run from the next step.</summary>
		public static void Step(float deltaTime, float unscaledDeltaTime)
		{
			if (tweens.Count == 0) return;
			Tween[] snapshot = tweens.ToArray();
			try
			{
				foreach (Tween t in snapshot)
				{
					if (!t.active) continue;
					if (!t.Alive) { t.active = false; t.playing = false; continue; }
					if (!t.playing) continue;
					try { t.Advance(t.independentUpdate ? unscaledDeltaTime : deltaTime); }
					catch (Exception e) { t.active = false; t.playing = false; LogError(e); }
				}
			}
			finally
			{
				tweens.RemoveAll(t => !t.active);
			}
		}

		internal static void LogError(Exception e)
		{
			UnityEngine.Debug.LogError(e.GetType().Name + ": " + e.Message + " (tween)\n" + e.StackTrace);
		}

		public static void Clear()
		{
			foreach (Tween t in tweens) { t.active = false; t.playing = false; }
			tweens.Clear();
		}

		/// <summary>Kills the live tweens whose target or owner is obj; returns how many.</summary>
		internal static int Kill(UnityEngine.Object obj, bool complete)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active) continue;
				if ((t.hasTarget && ReferenceEquals(t.target, obj)) || (t.hasOwner && ReferenceEquals(t.owner, obj)))
				{
					t.Kill(complete);
					n++;
				}
			}
			return n;
		}
	}
}
