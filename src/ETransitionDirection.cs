/// <summary>
/// The way a menu screen slides out when another one is shown.
/// </summary>
public enum ETransitionDirection
{
	Up,
	Left
}
