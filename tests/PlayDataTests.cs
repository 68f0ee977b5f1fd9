/*
 * Checks that SavePlaydata writes the inventory counts to prefs and that running LoadPlayData's
 * coroutine to its end by hand restores each count to its slot.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayDataTests : Harness
	{
		[Fact]
		public void SavedItemCountsComeBackInTheirSlots ()
		{
			Start ();
			PlayData.instance.inventory = new[] { 1, 2, 3, 4 };
			PlayData.instance.SavePlaydata ();
			PlayData.instance.inventory = new int[4];
			IEnumerator load = MasterController.instance.LoadPlayData ();
			while (load.MoveNext ()) {
			}
			Assert.Equal (new[] { 1, 2, 3, 4 }, PlayData.instance.inventory);
			Assert.Equal (2, PlayerPrefs.GetInt ("inventoryItem1"));
		}
	}
}
