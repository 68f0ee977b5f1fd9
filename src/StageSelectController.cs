/*
 * Builds the stage-select list from the MasterController's stage_list and level_list. For each
 * stage it instantiates a map cell with a title prefab, loads the stage icon from a URL and fills
 * the localized name and description labels. It then adds one child button for each level of that
 * stage under the cell's Tween object. Start is a coroutine that waits for each icon download
 * before filling that stage's labels and moving on, so the stages fill in one after another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageSelectController : MonoBehaviour
{
	Transform scrollview;


	public Shader shader;

	IEnumerator Start()
	{
		print("Start");
		Transform scrollTable = GameObject.Find("Table").transform;

		for(int map = 0; map < MonoSingleton<MasterController>.instance.stage_list.Count; map++)
		{
			print("Map");
			GameObject mapCell = Instantiate(Resources.Load("StageSelect/MapCell", typeof(GameObject))) as GameObject;
			mapCell.transform.SetParent(scrollTable);
			// Cells are stacked 160 units apart, starting 8 units below the table's origin, so the
			// third stage (map 2) sits at y = -328.
			mapCell.transform.localPosition = new Vector3(0, -(map*160+8), 0);
			mapCell.transform.localScale = Vector3.one;

			GameObject prefab = Instantiate(Resources.Load("StageSelect/MapTitle", typeof(GameObject))) as GameObject;
			prefab.transform.SetParent(mapCell.transform);
			prefab.transform.localPosition = Vector3.zero;
			prefab.transform.localScale = Vector3.one;

			yield return StartCoroutine(GetGuiTexture(prefab.transform.FindChild("Image(Icon)").gameObject, MonoSingleton<MasterController>.instance.stage_list[map].iconSpriteName));
			yield return null;

			// The OptionSetting language enum value is the index into each localized string array.
			prefab.transform.FindChild("Label(Name)").GetComponent<UILabel>().text = MonoSingleton<MasterController>.instance.stage_list[map].stageName[(int)MonoSingleton<OptionSetting>.instance.language];
			prefab.transform.FindChild("Label(Discription)").GetComponent<UILabel>().text = MonoSingleton<MasterController>.instance.stage_list[map].discription[(int)MonoSingleton<OptionSetting>.instance.language];

			Transform tweenBox = mapCell.transform.FindChild("Tween").transform;
			UIPlayTween playtween = prefab.GetComponent<UIPlayTween>();
			playtween.tweenTarget = tweenBox.gameObject;

			// A level belongs to a stage when their stageId values match. A stage with no levels
			// gets a cell with no child buttons.
			List<StageLevel> res = MonoSingleton<MasterController>.instance.level_list.FindAll(obj => obj.stageId == MonoSingleton<MasterController>.instance.stage_list[map].stageId);
			for(int i = 0; i < res.Count; i++)
			{
				prefab = Instantiate(Resources.Load("StageSelect/ChildItem", typeof(GameObject))) as GameObject;
				prefab.transform.SetParent(tweenBox);
				// Child rows are 88 units apart, starting at -20, so the second level (i = 1) sits
				// at y = -108.
				prefab.transform.localPosition = new Vector3(0, -(i*88+20), 0);
				prefab.transform.localScale = Vector3.one;
				ButtonStageSelect bs = prefab.GetComponent<ButtonStageSelect>();
				bs.stage = (StageID)MonoSingleton<MasterController>.instance.stage_list[map].stageId;
				bs.stageLevel = res[i].levelId;
				prefab.transform.FindChild("Label(Name)").GetComponent<UILabel>().text = res[i].name[(int)MonoSingleton<OptionSetting>.instance.language];
				prefab.transform.FindChild("Label(Discription)").GetComponent<UILabel>().text = res[i].discription[(int)MonoSingleton<OptionSetting>.instance.language];
			}
		}
	}

	private IEnumerator GetGuiTexture(GameObject targetPlane, string imageName)
	{
		print("GetGuiTexture");

		// Waits until the cache system is ready, then fetches url_images + imageName + ".png" and
		// puts the downloaded texture on the plane's material.
		while (!Caching.ready)
		{
			yield return null;
		}

		WWW www = new WWW(MonoSingleton<MasterController>.instance.url_images+imageName+".png");
		yield return www;

		MeshRenderer render = targetPlane.GetComponent<MeshRenderer>();
		Texture2D texture = www.textureNonReadable;
		render.material.mainTexture = texture;
	}
}
