// Stand-in for the online leaderboard server: boards kept in memory, one best entry per player, read
// back sorted from the highest score. Other players' scores come only from what is posted to it.
using System.Collections.Generic;
using System.Linq;

public static class LeaderboardServer
{
	class Entry
	{
		public string player, displayName, character;
		public long score;
	}

	static readonly Dictionary<string, List<Entry>> boards = new Dictionary<string, List<Entry>>();

	/// <summary>Keeps the player's best score on the board.</summary>
	public static void Post(string board, string player, string displayName, long score, string character)
	{
		if (!boards.TryGetValue(board, out List<Entry> entries)) boards[board] = entries = new List<Entry>();
		Entry entry = entries.FirstOrDefault(e => e.player == player);
		if (entry == null) entries.Add(entry = new Entry { player = player, score = long.MinValue });
		if (score <= entry.score) return;
		entry.score = score;
		entry.displayName = displayName;
		entry.character = character;
	}

	/// <summary>The board's entries from the highest score, as the server sends them: scores as text.</summary>
	public static List<Dictionary<string, object>> GetSorted(string board)
	{
		if (!boards.TryGetValue(board, out List<Entry> entries)) return new List<Dictionary<string, object>>();
		return entries.OrderByDescending(e => e.score).Select(e => new Dictionary<string, object>
		{
			{ "player", e.player }, { "displayname", e.displayName }, { "score", e.score.ToString() }, { "character", e.character }
		}).ToList();
	}

	public static void Clear() { boards.Clear(); }
}
