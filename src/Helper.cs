/// <summary>
/// Text helpers shared by the menus.
/// </summary>
public static class Helper
{
	/// <summary>
	/// Digits in groups of three split by spaces: 1234567 gives "1 234 567".
	/// </summary>
	public static string GetSpacedScore(long score)
	{
		string digits = System.Math.Abs(score).ToString();
		System.Text.StringBuilder spaced = new System.Text.StringBuilder();
		for (int i = 0; i < digits.Length; i++)
		{
			if (i > 0 && (digits.Length - i) % 3 == 0)
			{
				spaced.Append(' ');
			}
			spaced.Append(digits[i]);
		}
		return (score < 0 ? "-" : string.Empty) + spaced.ToString();
	}
}
