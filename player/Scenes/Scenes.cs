// The scene table, as Unity's build settings list it.
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public static void RegisterAll ()
		{
			// Each call pairs a scene index and name with the method that builds that scene;
			// TitleScene.Build at index 0 also creates the singletons, such as MasterController
			// and PlayData, that MonoSingleton.instance finds once later scenes load.
			EngineHost.RegisterScene (0, "TitleTop", TitleScene.Build);
			EngineHost.RegisterScene (1, "StageSelect", MenuScenes.StageSelect);
			EngineHost.RegisterScene (2, "MainLevel", LevelScenes.Level);
			EngineHost.RegisterScene (3, "LevelGui", LevelScenes.Gui);
			EngineHost.RegisterScene (4, "Status", MenuScenes.Status);
			EngineHost.RegisterScene (5, "Store", MenuScenes.Store);
			EngineHost.RegisterScene (6, "AccountSetting", MenuScenes.Account);
			EngineHost.RegisterScene (7, "Rulebook", MenuScenes.Rulebook);
			EngineHost.RegisterScene (8, "Option", MenuScenes.Option);
			EngineHost.RegisterScene (9, "Information", MenuScenes.Information);
			// Besides their scene builders, MenuScenes and LevelScenes register prefabs here,
			// after all ten scenes.
			MenuScenes.RegisterPrefabs ();
			LevelScenes.RegisterPrefabs ();
		}
	}
}
