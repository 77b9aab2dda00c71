// Stand-in for NGUI's tweens: UITweener animates over frames from its start to its end value, then
// disables itself and calls onFinished; TweenPosition, TweenScale and TweenColor as the scripts use them.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);
	public OnFinished onFinished;
	public float duration = 1f;
	float factor;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0f;
		tween.enabled = true;
		return tween;
	}

	protected abstract void Sample(float factor);

	void Update()
	{
		// The factor always moves linearly, with no delay, easing or repeat; NGUI's tweener also
		// offers easing methods and loop or ping-pong styles.
		factor = duration > 0f ? System.Math.Min(1f, factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor >= 1f)
		{
			enabled = false;
			if (onFinished != null) onFinished(this);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Tweens the colour of the first widget in its object's hierarchy.</summary>
public class TweenColor : UITweener
{
	public Color from, to;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponentInChildren<UIWidget>();
		tween.from = widget != null ? widget.color : Color.white;
		tween.to = color;
		return tween;
	}

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}
