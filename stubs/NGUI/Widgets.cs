// Stand-in for the NGUI interface kit: widgets, buttons, panels, tweens, NGUITools and NGUIMath as the
// game's scripts call them. A widget's size is its local scale; a label's width grows with its text.
using System.Linq;
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>The widget's extent in its own local units.</summary>
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public UIFont font;

	public override Vector2 relativeSize { get { return new Vector2(0.6f * (text ?? string.Empty).Length, string.IsNullOrEmpty(text) ? 0f : 1f); } }
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;

	/// <summary>Sizes the sprite to its art; the placeholder art is a square of 32.</summary>
	public void MakePixelPerfect() { transform.localScale = new Vector3(32f, 32f, 1f); }
}

public class UISlicedSprite : UISprite
{
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
}

/// <summary>Sends functionName to target (or to its own object) when clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled) (target != null ? target : gameObject).SendMessage(functionName, gameObject);
	}
}

public class UIPanel : MonoBehaviour
{
	/// <summary>x, y: centre; z, w: width and height of the clipped area.</summary>
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;

	/// <summary>
	/// Springs the content back within the clipped area on both edges: content taller than the area
	/// covers it, shorter content lies inside it.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		UIPanel panel = GetComponent<UIPanel>();
		float height = panel != null ? panel.clipRange.w : 0f;
		float top = (panel != null ? panel.clipRange.y + height / 2f : 0f) - transform.localPosition.y;
		float spare = System.Math.Max(0f, b.size.y - height);
		float offset = b.max.y > top + spare ? top + spare - b.max.y : System.Math.Max(0f, top - height - spare - b.min.y);
		if (b.size.y <= 0f || offset == 0f) return false;
		Vector3 target = transform.localPosition + new Vector3(0f, offset, 0f);
		if (instant) transform.localPosition = target; else SpringPanel.Begin(gameObject, target, 13f);
		return true;
	}
}

/// <summary>Moves its object towards target, faster with a higher strength.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float f = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, f);
		if ((transform.localPosition - target).magnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Parent(go, parent);
		return go;
	}

	static void Parent(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}

	public static void Destroy(Object obj)
	{
		if (obj) Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActive(state);
	}
}

public static class NGUIMath
{
	/// <summary>The box of every active widget under t, in t's local space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 scale = t.lossyScale;
		Bounds? all = null;
		foreach (UIWidget w in widgets)
		{
			Vector3 offset = w.transform.position - t.position;
			Vector3 s = w.transform.lossyScale;
			Vector2 rel = w.relativeSize;
			Bounds b = new Bounds(new Vector3(offset.x / scale.x, offset.y / scale.y, 0f),
				new Vector3(rel.x * s.x / scale.x, rel.y * s.y / scale.y, 0f));
			if (all == null) all = b; else { Bounds a = all.Value; a.Encapsulate(b); all = a; }
		}
		return all.Value;
	}
}
