// Stand-in for Unity's Social API, a leaderboard service: it keeps the last score reported to each
// board and prints them all when the leaderboard is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Social {
		static readonly SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			boards[board] = score;
			if (callback != null) callback(true);
		}

		public static void ShowLeaderboardUI() {
			Console.WriteLine("Leaderboard:");
			foreach (KeyValuePair<string, long> board in boards) {
				Console.WriteLine("  " + board.Key + ": " + board.Value);
			}
		}
	}
}
