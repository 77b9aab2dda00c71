/*
 * Tweens this object's position to vectorParam over duration with the configured easing.
 */
using UnityEngine;

public class CinematicActionMove : CinematicActionDynamic
{
	protected override void ExecuteAction()
	{
		iTween.MoveTo(gameObject, iTween.Hash(
		             "position", vectorParam,
		             "easetype", easeType,
		             "time", duration));
	}
}
