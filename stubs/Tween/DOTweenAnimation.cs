// Stand-in for DOTween's DOTweenAnimation component: an inspector-set tween (id, type, end value,
// duration, delay, loops, ease, time-scale independence, onComplete) played by id from code.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum DOTweenAnimationType { None, Move, LocalMove, Scale, Rotate, Fade, Color }

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public DOTweenAnimationType animationType;
		public Vector3 endValueV3;
		public float endValueFloat;
		public Color endValueColor = Color.white;
		public float duration = 1f;
		public float delay;
		public int loops = 1;
		public LoopType loopType;
		public Ease easeType = Ease.OutQuad;
		public bool isIndependentUpdate;
		public bool autoPlay;
		public UnityEvent onComplete = new UnityEvent();
		/// <summary>What is animated; null means a Graphic here (Fade/Color) or this transform.</summary>
		public Component target;

		[NonSerialized] private Tweener tween;
		[NonSerialized] private bool backwards;
		[NonSerialized] private bool captured;
		[NonSerialized] private Vector3 startV3;
		[NonSerialized] private float startFloat;
		[NonSerialized] private Color startColor;

		private void Start()
		{
			if (autoPlay) Play();
		}

		/// <summary>Plays every DOTweenAnimation on this GameObject whose id matches.</summary>
		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
				if (a.id == id) a.Play();
		}

		/// <summary>Restarts every DOTweenAnimation on this GameObject whose id matches.</summary>
		public void DORestartById(string id)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
				if (a.id == id) a.DORestart(false);
		}

		/// <summary>Starts again from the captured start value (fromHere: from the current value).</summary>
		public void DORestart(bool fromHere = false)
		{
			if (Running) tween.Kill(false);
			if (fromHere) captured = false;
			Capture();
			if (!fromHere) SetToStart();
			StartForward();
		}

		/// <summary>Plays from the current value back to the captured start value.</summary>
		public void DOPlayBackwards()
		{
			float dur = duration;
			if (Running)
			{
				if (backwards) { tween.playing = true; return; }
				if (tween.started && loops == 1) dur = Math.Min(tween.position, duration);
				tween.Kill(false);
			}
			Capture();
			tween = Build(true, dur);
			backwards = true;
		}

		public void DOTogglePause()
		{
			if (Running) tween.playing = !tween.playing;
		}

		private bool Running { get { return tween != null && tween.active; } }

		/// <summary>Resumes if paused; if never played, finished or killed, starts anew from the current value.</summary>
		private void Play()
		{
			if (Running)
			{
				if (!backwards) { tween.playing = true; return; }
				tween.Kill(false);
			}
			Capture();
			StartForward();
		}

		private void StartForward()
		{
			tween = Build(false, duration).SetDelay(delay).SetLoops(loops, loopType).OnComplete(() => onComplete?.Invoke());
			backwards = false;
		}

		private Transform TargetTransform() { return target != null ? target.transform : transform; }

		private Graphic TargetGraphic()
		{
			if (target is Graphic g0 && g0 != null) return g0;
			GameObject go = target != null ? target.gameObject : gameObject;
			Graphic g = go.GetComponent<Graphic>();
			if (g == null && animationType == DOTweenAnimationType.Fade) g = go.GetComponentInChildren<Graphic>();
			return g != null ? g : null;
		}

		/// <summary>Reads the start value once: when this component first makes its tween.</summary>
		private void Capture()
		{
			if (captured) return;
			captured = true;
			Transform t = TargetTransform();
			Graphic g = TargetGraphic();
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
				case DOTweenAnimationType.LocalMove: startV3 = t.localPosition; break;
				case DOTweenAnimationType.Scale: startV3 = t.localScale; break;
				case DOTweenAnimationType.Rotate: startV3 = t.localEulerAngles; break;
				case DOTweenAnimationType.Fade: startFloat = g != null ? g.color.a : 0f; break;
				case DOTweenAnimationType.Color: startColor = g != null ? g.color : Color.white; break;
			}
		}

		private void SetToStart()
		{
			Transform t = TargetTransform();
			Graphic g = TargetGraphic();
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
				case DOTweenAnimationType.LocalMove: t.localPosition = startV3; break;
				case DOTweenAnimationType.Scale: t.localScale = startV3; break;
				case DOTweenAnimationType.Rotate: t.localEulerAngles = startV3; break;
				case DOTweenAnimationType.Fade:
					if (g != null) { Color c = g.color; c.a = startFloat; g.color = c; }
					break;
				case DOTweenAnimationType.Color: if (g != null) g.color = startColor; break;
			}
		}

		/// <summary>A tween from the value current when it starts to the end value (or back to the start).</summary>
		private Tweener Build(bool toStart, float dur)
		{
			Tweener tw;
			Transform t = TargetTransform();
			Graphic g = TargetGraphic();
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
				case DOTweenAnimationType.LocalMove:
					tw = ShortcutExtensions.Make(t, () => t.localPosition, v => t.localPosition = v,
						toStart ? startV3 : endValueV3, dur, Lerps.V3);
					break;
				case DOTweenAnimationType.Scale:
					tw = ShortcutExtensions.Make(t, () => t.localScale, v => t.localScale = v,
						toStart ? startV3 : endValueV3, dur, Lerps.V3);
					break;
				case DOTweenAnimationType.Rotate:
					tw = ShortcutExtensions.Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v,
						toStart ? startV3 : endValueV3, dur, Lerps.V3, Lerps.ShortestEuler);
					break;
				case DOTweenAnimationType.Fade when g != null:
					tw = ShortcutExtensions.Make(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; },
						toStart ? startFloat : endValueFloat, dur, Lerps.Float);
					break;
				case DOTweenAnimationType.Color when g != null:
					tw = ShortcutExtensions.Make(g, () => g.color, c => g.color = c,
						toStart ? startColor : endValueColor, dur, Lerps.Col);
					break;
				default: // None, or nothing to fade: just time it
					tw = ShortcutExtensions.Make<float>(null, null, null, 0f, dur, Lerps.Float);
					break;
			}
			tw.owner = this;
			tw.hasOwner = true;
			return tw.SetEase(easeType).SetUpdate(isIndependentUpdate);
		}
	}
}
