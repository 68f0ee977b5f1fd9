/*
 * Picks the map preview sprite once in Start from the stage and level stored on MasterController.
 */
using UnityEngine;

public class MapPreview : MonoBehaviour
{
	private UISprite sprite;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		switch(MonoSingleton<MasterController>.instance.stageId){
			case StageID.TutorilaStage:
				// Levels are zero-based, so stageLevel 2 selects "Map_Tutoriallv3".
				sprite.spriteName = "Map_Tutoriallv" + (MonoSingleton<MasterController>.instance.stageLevel + 1);
				break;
			case StageID.TrainingGym:
				sprite.spriteName = "Map_Traininglv" + (MonoSingleton<MasterController>.instance.stageLevel + 1);
				break;
			// These stages use their level-1 sprite for every level; a stage ID without a case
			// keeps the sprite's existing name.
			case StageID.Watchman:
				sprite.spriteName = "Map_Watchmanlv1";
				break;
			case StageID.WoodSplitting:
				sprite.spriteName = "Map_woodlv1";
				break;
			case StageID.Tower:
				sprite.spriteName = "Map_Towerlv1";
				break;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
