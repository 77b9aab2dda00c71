/*
 * Holds the target vector and easing curve used by the move, rotate and scale actions.
 */
using UnityEngine;

public class CinematicActionDynamic : CinematicAction
{
	public Vector3 vectorParam = Vector3.zero;
	public iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
}
