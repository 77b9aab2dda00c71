// Stand-in for the 2D sprite kit's sprite (tk2dSprite): a component with a colour.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}
