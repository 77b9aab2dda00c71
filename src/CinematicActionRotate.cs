/*
 * Tweens this object's rotation to the Euler angles in vectorParam over duration with the
 * configured easing.
 */
using UnityEngine;

public class CinematicActionRotate : CinematicActionDynamic
{
	protected override void ExecuteAction()
	{
		iTween.RotateTo(gameObject, iTween.Hash(
		             "rotation", vectorParam,
		             "easetype", easeType,
		             "time", duration));
	}
}
