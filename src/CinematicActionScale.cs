/*
 * Tweens this object's scale to vectorParam over duration with the configured easing.
 */
using UnityEngine;

public class CinematicActionScale : CinematicActionDynamic
{	
	protected override void ExecuteAction()
	{
		iTween.ScaleTo(gameObject, iTween.Hash(
		             "scale", vectorParam,
		             "easetype", easeType,
		             "time", duration));
	}
}
