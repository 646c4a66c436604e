// Small working replacement of iTween (the tweening library for Unity): MoveTo, ValueTo, FadeTo, ColorTo and Stop by type.
// Each tween is a component on its target, advanced every frame; onupdate and oncomplete go through SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeOutQuad,
		easeInSine
	}

	private Hashtable args;
	private string kind;
	private float time, delay, elapsed, fromValue;
	private Vector3 fromPosition;
	private List<Component> parts;
	private Color[] fromColors;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch (target, "move", args);
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		Launch (target, "value", args);
	}

	public static void FadeTo (GameObject target, Hashtable args) {
		Launch (target, "color", args);
	}

	public static void ColorTo (GameObject target, Hashtable args) {
		Launch (target, "color", args);
	}

	// Stops the target's tweens of one type: "move", "value" or "color" (a fade is a color tween).
	public static void Stop (GameObject target, string type) {
		foreach (iTween t in target.components.OfType<iTween> ().Where (t => t.kind == type).ToList ())
			Destroy (t);
	}

	private static void Launch (GameObject target, string kind, Hashtable args) {
		iTween t = target.AddComponent<iTween> ();
		t.kind = kind;
		t.args = args;
		t.time = Number ("time", 1f);
		t.delay = Number ("delay", 0f);
		t.fromValue = Number ("from", 0f);
		t.fromPosition = target.transform.position;
		t.parts = Colored (target).ToList ();
		t.fromColors = t.parts.Select (GetColor).ToArray ();
		if (t.time <= 0f && t.delay <= 0f)
			t.Advance (0f);

		float Number (string key, float otherwise) {
			return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;
		}
	}

	private static IEnumerable<Component> Colored (GameObject g) {
		return g.components.Where (c => c is SpriteRenderer || c is Image || c is Text)
			.Concat (g.transform.children.SelectMany (c => Colored (c.gameObject)));
	}

	private static Color GetColor (Component c) {
		return c is SpriteRenderer s ? s.color : c is Image i ? i.color : ((Text)c).color;
	}

	private static void SetColor (Component c, Color color) {
		if (c is SpriteRenderer s)
			s.color = color;
		else if (c is Image i)
			i.color = color;
		else
			((Text)c).color = color;
	}

	void Update () {
		Advance (Time.deltaTime);
	}

	private void Advance (float deltaTime) {
		elapsed += deltaTime;
		if (elapsed < delay || !this)
			return;
		float p = time <= 0f ? 1f : Mathf.Clamp ((elapsed - delay) / time, 0f, 1f);
		// Without an easetype, the tween here is linear, whereas iTween's default ease is
		// easeOutExpo. An easetype given as a name string is also treated as linear.
		float e = args ["easetype"] is EaseType.easeOutQuad ? 1f - (1f - p) * (1f - p)
			: args ["easetype"] is EaseType.easeInSine ? 1f - (float)Math.Cos (p * Math.PI / 2) : p;
		if (kind == "move") {
			// Only the x and y keys are read. A position or z argument is ignored, unlike iTween's
			// MoveTo.
			transform.position = new Vector3 (To ("x", fromPosition.x), To ("y", fromPosition.y), fromPosition.z);
		} else if (kind == "value") {
			gameObject.SendMessage ((string)args ["onupdate"], To ("to", fromValue));
		} else {
			for (int i = 0; i < parts.Count; i++) {
				Color from = fromColors [i];
				Color to = args.ContainsKey ("alpha") ? new Color (from.r, from.g, from.b, Convert.ToSingle (args ["alpha"])) : (Color)args ["color"];
				SetColor (parts [i], new Color (from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e, from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e));
			}
		}
		if (p >= 1f) {
			Destroy (this);
			if (args.ContainsKey ("oncomplete"))
				gameObject.SendMessage ((string)args ["oncomplete"], args ["oncompleteparams"]);
		}

		float To (string key, float from) {
			return args.ContainsKey (key) ? from + (Convert.ToSingle (args [key]) - from) * e : from;
		}
	}
}
