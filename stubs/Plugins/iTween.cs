// Stand-in for the iTween animation plug-in: MoveTo, RotateTo, ScaleTo, ValueTo (colour, sent to the
// "onupdate" method each frame), ShakePosition and Stop, as real tweens run over frames.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds its own iTween component, which eases toward the target every Update and removes
/// itself at the end.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	string type;
	Vector3 from, to;
	Color fromColor, toColor;
	float time, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	string onupdate;
	static readonly System.Random random = new System.Random();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	static iTween Launch(GameObject target, string type, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		// Only time and easetype are read here; keys iTween honours, such as delay or oncomplete,
		// are ignored, so each tween starts at once and calls nothing when done.
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		if (args.ContainsKey("easetype")) tween.ease = (EaseType)args["easetype"];
		return tween;
	}

	static void TweenVector(GameObject target, string type, Hashtable args, Vector3 from, string key)
	{
		iTween t = Launch(target, type, args);
		t.from = from;
		t.to = (Vector3)args[key];
	}

	public static void MoveTo(GameObject target, Hashtable args) { TweenVector(target, "move", args, target.transform.position, "position"); }
	public static void RotateTo(GameObject target, Hashtable args) { TweenVector(target, "rotate", args, target.transform.localEulerAngles, "rotation"); }
	public static void ScaleTo(GameObject target, Hashtable args) { TweenVector(target, "scale", args, target.transform.localScale, "scale"); }

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, "value", args);
		t.fromColor = (Color)args["from"];
		t.toColor = (Color)args["to"];
		t.onupdate = (string)args["onupdate"];
	}

	/// <summary>Shakes by up to amount on each axis, less and less, then puts the object back.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween t = Launch(target, "shake", Hash("time", time, "easetype", EaseType.linear));
		t.from = target.transform.localPosition;
		t.to = amount;
	}

	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			if (t.type == type) Destroy(t);
		}
	}

	float Ease(float p)
	{
		return ease == EaseType.linear || p >= 1f ? p : 1f - (float)Math.Pow(2, -10 * p);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
		float e = Ease(p);
		switch (type)
		{
			case "move": transform.position = Vector3.Lerp(from, to, e); break;
			case "rotate": transform.localEulerAngles = Vector3.Lerp(from, to, e); break;
			case "scale": transform.localScale = Vector3.Lerp(from, to, e); break;
			case "value": gameObject.SendMessage(onupdate, Color.Lerp(fromColor, toColor, e)); break;
			case "shake":
				float left = 1f - p;
				transform.localPosition = from + new Vector3(Jitter(to.x), Jitter(to.y), Jitter(to.z)) * left;
				break;
		}
		if (p >= 1f) Destroy(this);
	}

	static float Jitter(float amount) { return (float)(random.NextDouble() * 2 - 1) * amount; }
}
