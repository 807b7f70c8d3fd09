// Plays Unity's part for the start: hands the engine stand-in its input, runs frames, and presses UI buttons,
// one typed command at a time.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Computed once, when the class is first used, from the screen size at that moment; every tap
	/// lands on this point.
	/// </summary>
	static readonly Vector3 screenCentre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

	/// <summary>
	/// A count of zero or less runs no frames.
	/// </summary>
	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	// Runs one command; returns what it prints (show), or null.
	public static string Run(string line) {
		// Empty entries are dropped, so repeated spaces are harmless. A blank line would fail at
		// words[0], which is why Program skips blank lines before calling Run.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "wait":
			// Seconds become frames by dividing by the frame time and rounding. With a frame time
			// of 0.02, "wait 1.5" runs 75 frames. Math.Round rounds halves to even, so 2.5 frames
			// runs 2.
			Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameTime));
			return null;
		case "tap":
			// A press frame and then a release frame, so the game sees the button go down and then
			// come up.
			Input.SetMouse(true, screenCentre);
			Frames(1);
			Input.SetMouse(false, screenCentre);
			Frames(1);
			return null;
		case "key":
			// Key names match regardless of letter case.
			var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
			Input.SetKey(key, true);
			Frames(1);
			Input.SetKey(key, false);
			Frames(1);
			return null;
		case "swipe":
			// Expects x0 y0 x1 y1. Fewer than four numbers fail when p is indexed.
			float[] p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
			// Eleven held frames step from start to end in tenths. For "swipe 0 0 100 50" the
			// pointer passes (10,5), (20,10) and so on, reaching (100,50) while still pressed; the
			// release then happens at the end point.
			for (int i = 0; i <= 10; i++) {
				Input.SetMouse(true, new Vector3(p[0] + (p[2] - p[0]) * i / 10f, p[1] + (p[3] - p[1]) * i / 10f, 0));
				Frames(1);
			}
			Input.SetMouse(false, new Vector3(p[2], p[3], 0));
			Frames(1);
			return null;
		case "click":
			// Words after the target are rejoined with single spaces into one argument, so runs of
			// spaces inside it collapse.
			Click(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
			Frames(1);
			return null;
		case "back":
			UIContainer.ForceGoBack();
			Frames(1);
			return null;
		case "background":
			Engine.ApplicationPause(true);
			Frames(1);
			Engine.ApplicationPause(false);
			Frames(1);
			return null;
		case "show":
			// The only command that returns text; Program prints null as nothing.
			return Show();
		default:
			throw new ArgumentException("unknown command: " + words[0]);
		}
	}

	// TYPE.METHOD or TYPE#N.METHOD: the button that calls METHOD on the N-th live TYPE.
	static void Click(string target, string arg) {
		// While input is blocked the click does nothing at all, so a bad target is not reported
		// either.
		if (SprocketInputModule.inst != null && SprocketInputModule.inst.blockInput) {
			Console.WriteLine("(input blocked)");
			return;
		}
		// The last dot splits type from method, so a dotted type name works: "A.B.M" gives type
		// "A.B" and method "M". A target with no dot makes Substring fail.
		int dot = target.LastIndexOf('.');
		string[] typeAndIndex = target.Substring(0, dot).Split('#');
		Type type = typeof(GM).Assembly.GetType(typeAndIndex[0]) ?? throw new ArgumentException("no type " + typeAndIndex[0]);
		// N indexes into the array that FindObjectsOfType returns; with no #N the first entry is
		// used.
		var live = UnityEngine.Object.FindObjectsOfType(type);
		int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) : 0;
		if (index >= live.Length) throw new ArgumentException("no live " + target.Substring(0, dot));
		MethodInfo method = type.GetMethod(target.Substring(dot + 1)) ?? throw new ArgumentException("no method " + target);
		var parameters = method.GetParameters().Select(pi => pi.ParameterType).ToArray();
		// Only the first parameter receives a value, so only methods with no parameter or one
		// parameter can be clicked.
		object[] args = parameters.Length == 0 ? new object[0] : new[] { Convert(arg, parameters[0]) };
		try {
			method.Invoke(live[index], args);
		} catch (TargetInvocationException e) {
			// Rethrows the method's own exception with its stack trace, so Program prints that
			// message rather than the reflection wrapper's.
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	static object Convert(string arg, Type type) {
		if (arg == null) throw new ArgumentException("the button needs a " + type.Name);
		// Enums match regardless of case; other types are converted with the invariant culture, so
		// "1.5" reads the same in any locale.
		if (type.IsEnum) return Enum.Parse(type, arg, true);
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	// The focused container, then each canvas group [shown] and each text the screen shows (active, not under a hidden group).
	public static string Show() {
		var sb = new StringBuilder();
		sb.AppendLine("focused: " + (UIContainer.focused != null ? UIContainer.focused.name : "none"));
		// Visible checks the component's own transform first, so a CanvasGroup at alpha 0 hides
		// itself as well as its children.
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>()) {
			if (!Visible(c.transform)) continue;
			if (c is CanvasGroup) sb.AppendLine("  [" + c.name + "]");
			if (c is Text t && t.enabled && !string.IsNullOrEmpty(t.text)) sb.AppendLine("  " + t.name + ": " + t.text);
		}
		return sb.ToString();
	}

	static bool Visible(Transform t) {
		for (; t != null; t = t.parent) {
			var group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0f) return false;
		}
		return true;
	}
}
