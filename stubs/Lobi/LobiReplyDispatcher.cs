// Stand-in for the Lobi SDK (sign-in and ranking service): the hidden object that hands its replies to the game.
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	// Made on first use (DontDestroyOnLoad); the native SDK answers the same way, by a message on a later frame.
	public class LobiReplyDispatcher : MonoBehaviour
	{
		void Update()
		{
			LobiService.Deliver();
		}
	}
}
