using UnityEngine;

/// <summary>
/// Marks one border of the arena; its BoxCollider's width pushes the limit inward.
/// </summary>
public class ArenaBorderSensor : MonoBehaviour
{
	public bool isRightSide;
}
