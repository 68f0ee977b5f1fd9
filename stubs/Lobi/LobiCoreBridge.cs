// Stand-in for the Lobi SDK (sign-in and ranking service): LobiCoreBridge, the SDK's state.
namespace Kayac.Lobi.SDK
{
	public class LobiCoreBridge
	{
		// True once a sign-up has succeeded in this run.
		public static bool IsReady()
		{
			return LobiService.ready;
		}

		// For tests: forget users, rankings, the signed-in user and pending replies.
		public static void Reset()
		{
			LobiService.Reset();
		}
	}
}
