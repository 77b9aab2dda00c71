/*
 * Tweens the colour of a tk2dSprite on this object from colorFrom to colorTo over duration with
 * iTween, and applies each step in ColorUpdate.
 */
using UnityEngine;

public class CinematicActionColor : CinematicAction
{
	public tk2dSprite sprite { get; set; }
	public Color colorFrom = Color.white;
	public Color colorTo = Color.white;
	public iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
	
	protected override void Start()
	{
		base.Start();
		sprite = GetComponent< tk2dSprite >();
	}
		
	protected override void ExecuteAction()
	{
		if(sprite)
		{
			// Skipped when Start found no sprite; iTween calls ColorUpdate by name with each
			// interpolated colour.
			iTween.ValueTo(	gameObject, iTween.Hash(
			  "from",     colorFrom,
				"to",       colorTo,
				"time",     duration,
			  "easetype", easeType,
			 	"onupdate", "ColorUpdate"));
		}
	}
	
	private void ColorUpdate(Color newColor)
	{
		sprite.color = newColor;
	}
}
