using UnityEngine;

/// <summary>
/// A fighter in the arena: what the camera and the arena borders know of it.
/// </summary>
public class Pawn : MonoBehaviour
{
	public int hp = 100;
	public float radiusSensor = 0.5f;
	public bool isOutsideCamera;
	public bool outRightSide;
	public float arenaBorderMultiplier;
}
