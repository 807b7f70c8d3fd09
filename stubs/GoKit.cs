// Stand-in for the GoKit tween library (Go, GoTweenConfig, GoEaseType, AbstractGoTween and its extension tweens):
// a tween moves its target frame by frame over its duration, eased, ends on the exact value, then calls onComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// There are only four ease types here; GoKit's own GoEaseType offers many more, such as sine,
/// cubic and elastic curves.
/// </summary>
public enum GoEaseType { Linear, QuadOut, BackOut, BounceOut }

public class AbstractGoTween {
	public object target;
}

public class GoTween : AbstractGoTween {
	internal float duration, elapsed;
	internal GoTweenConfig config;
	internal List<(Func<Vector3> get, Action<Vector3> set, Vector3 from, Vector3 to)> props = new List<(Func<Vector3>, Action<Vector3>, Vector3, Vector3)>();

	// Returns true when done.
	internal bool Advance(float dt) {
		elapsed += dt;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		float e = Ease(config.ease, t);
		foreach (var p in props) p.set(t >= 1f ? p.to : Vector3.LerpUnclamped(p.from, p.to, e));
		return t >= 1f;
	}

	static float Ease(GoEaseType type, float t) {
		switch (type) {
		case GoEaseType.QuadOut: return 1f - (1f - t) * (1f - t);
		case GoEaseType.BackOut: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
		case GoEaseType.BounceOut:
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		default: return t;
		}
	}
}

public class GoTweenConfig {
	internal List<(string prop, Vector3 value, bool relative)> props = new List<(string, Vector3, bool)>();
	internal GoEaseType ease = GoEaseType.Linear;
	internal Action<AbstractGoTween> complete;

	internal GoTweenConfig Add(string prop, Vector3 value, bool relative) {
		props.Add((prop, value, relative));
		return this;
	}
	public GoTweenConfig position(Vector3 end, bool isRelative = false) { return Add("position", end, isRelative); }
	public GoTweenConfig localPosition(Vector3 end, bool isRelative = false) { return Add("localPosition", end, isRelative); }
	public GoTweenConfig scale(Vector3 end, bool isRelative = false) { return Add("scale", end, isRelative); }
	public GoTweenConfig anchoredPosition(Vector2 end, bool isRelative = false) { return Add("anchoredPosition", end, isRelative); }
	public GoTweenConfig setEaseType(GoEaseType type) { ease = type; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> action) { complete = action; return this; }
}

public static class Go {
	static List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config) {
		var tween = new GoTween { target = target, duration = duration, config = config };
		foreach (var p in config.props) {
			Func<Vector3> get;
			Action<Vector3> set;
			var t = target as Transform;
			switch (p.prop) {
			case "position": get = () => t.position; set = v => t.position = v; break;
			case "localPosition": get = () => t.localPosition; set = v => t.localPosition = v; break;
			case "scale": get = () => t.localScale; set = v => t.localScale = v; break;
			case "anchoredPosition": var r = (RectTransform)t; get = () => r.anchoredPosition; set = v => r.anchoredPosition = v; break;
			default: var g = (CanvasGroup)target; get = () => new Vector3(g.alpha, 0, 0); set = v => g.alpha = v.x; break;
			}
			Vector3 from = get();
			tween.props.Add((get, set, from, p.relative ? from + p.value : p.value));
		}
		tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target) {
		tweens.RemoveAll(t => ReferenceEquals(t.target, target));
	}

	/// <summary>
	/// Tweens advance only when something calls this each frame; in GoKit, the Go component runs
	/// its tweens itself.
	/// </summary>
	internal static void Update() {
		foreach (var t in tweens.ToList()) {
			if (!tweens.Contains(t)) continue;
			if (t.target is UnityEngine.Object o && o == null) {
				tweens.Remove(t);
			} else if (t.Advance(Time.deltaTime)) {
				tweens.Remove(t);
				t.config.complete?.Invoke(t);
			}
		}
	}

	internal static void Clear() { tweens.Clear(); }
}

public static class GoKitTweenExtensions {
	public static GoTween alphaTo(this CanvasGroup self, float duration, float endValue) {
		return Go.to(self, duration, new GoTweenConfig().Add("alpha", new Vector3(endValue, 0, 0), false));
	}
	public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new GoTweenConfig().scale(endValue, isRelative));
	}
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new GoTweenConfig().localPosition(endValue, isRelative));
	}
}
