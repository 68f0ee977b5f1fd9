/*
 * A singleton that persists across scene loads and holds the player's option choices, with all
 * four toggles starting on.
 */
using UnityEngine;

public class OptionSetting : MonoSingleton<OptionSetting> {

	//設定内容

	//国
	public Country country;

	//言語
	public Language language;

	//モーションセンサー
	public bool gyroSencer;

	//カメラの操作
	public bool cameraDrag;

	//BGM
	public bool switchBgm;

	//SE
	public bool switchSE;


	public override void OnInitialize() {
		DontDestroyOnLoad (this);
			
		gyroSencer = true;
		cameraDrag = true;
		switchBgm = true;
		switchSE = true;
	}

    public override void OnFinalize()
    {
    }
}
