/// <summary>
/// A floor's challenge: reach its score there in one game; Unlocked once done.
/// </summary>
public class Challenge
{
	public int floor;
	public long goalScore;
	public PlayerParameters.EStatusLocked statusLocked;
}
