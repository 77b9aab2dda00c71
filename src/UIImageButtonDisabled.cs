using UnityEngine;

/// <summary>
/// An image button that shows its disabled sprite while the component is disabled.
/// </summary>
public class UIImageButtonDisabled : UIImageButton
{
	public string disabledSprite;

	void OnEnable()
	{
		if (target != null)
		{
			target.spriteName = normalSprite;
		}
	}

	void OnDisable()
	{
		if (target != null)
		{
			target.spriteName = disabledSprite;
		}
	}
}
