// Stand-in for the Lobi SDK (sign-in and ranking service): LobiRankingAPIBridge, score sending.
using System.Collections.Generic;

namespace Kayac.Lobi.SDK
{
	public class LobiRankingAPIBridge
	{
		// Keeps the signed-in user's best score for rankingId (times: lower is better).
		// Reply: {"status_code":0}, or 100 when not signed up.
		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			if (!LobiService.ready) {
				LobiService.Send(gameObjectName, callbackMethodName, LobiService.Status(APIStatusCode.NetworkError));
				return;
			}
			Dictionary<string, long> ranking;
			if (!LobiService.rankings.TryGetValue(rankingId, out ranking)) {
				ranking = new Dictionary<string, long>();
				LobiService.rankings[rankingId] = ranking;
			}
			long best;
			if (!ranking.TryGetValue(LobiService.currentExid, out best) || score < best) {
				ranking[LobiService.currentExid] = score;
			}
			LobiService.Send(gameObjectName, callbackMethodName, LobiService.Status(APIStatusCode.Success));
		}
	}
}
