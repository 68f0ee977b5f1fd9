/*
 * Makes the Localizer singleton survive scene loads; finalizing does nothing.
 */
using UnityEngine;

public class Localizer : MonoSingleton<Localizer>
{
		public override void OnInitialize ()
		{
				DontDestroyOnLoad (this);
		}

		public override void OnFinalize ()
		{	
		}
}
