// Stand-in for the Lobi SDK (sign-in and ranking service): LobiRankingBridge, the ranking view (printed to the log).
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public class LobiRankingBridge
	{
		// Prints every ranking, best (lowest) score first.
		public static void PresentRanking()
		{
			if (LobiService.rankings.Count == 0) {
				Debug.Log("Ranking: no scores yet");
				return;
			}
			List<string> ids = new List<string>(LobiService.rankings.Keys);
			ids.Sort(string.CompareOrdinal);
			foreach (string id in ids) {
				Debug.Log("Ranking " + id + ":");
				List<KeyValuePair<string, long>> entries = new List<KeyValuePair<string, long>>(LobiService.rankings[id]);
				entries.Sort((a, b) => a.Value.CompareTo(b.Value));
				int rank = 1;
				foreach (KeyValuePair<string, long> entry in entries) {
					string name;
					if (!LobiService.users.TryGetValue(entry.Key, out name)) {
						name = entry.Key;
					}
					Debug.Log("  " + rank + ". " + name + " " + entry.Value);
					rank++;
				}
			}
		}
	}
}
