/*
 * Records this scene's status on the MasterController, or loads scene 0 when that controller does
 * not exist.
 */
using UnityEngine;

public class RolebookController : MonoBehaviour
{
	public SceneStatus sceneStatus;

	void Awake()
	{
		if( MonoSingleton<MasterController>.instance == null ){        
			Application.LoadLevel( 0 );
			return;
		}

		MonoSingleton<MasterController>.instance.sceneStatus = sceneStatus;
	}
}
