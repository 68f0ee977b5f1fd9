/*
 * Lets one button per country set both the country and its display language on the shared
 * OptionSetting singleton, then reports the choice to the scene's OptionController.
 */
using UnityEngine;

public class ButtonLanguageSelect : MonoBehaviour {

	/// <summary>
	/// Looked up once in Start, so a click before Start has run would hit a null reference.
	/// </summary>
	private OptionController optionController;
	public Country country;
	
	// Use this for initialization
	void Start () {
		optionController = GameObject.Find ("OptionController").GetComponent<OptionController>();
	}
	
	/// <summary>
	/// Private, yet still reached because the UI sends the OnClick message by name.
	/// </summary>
	private void OnClick(){
		switch(country){
			case Country.Japanese:
				MonoSingleton<OptionSetting>.instance.country = Country.Japanese;
				MonoSingleton<OptionSetting>.instance.language = Language.Japanese;
				break;
			case Country.Spain:
				MonoSingleton<OptionSetting>.instance.country = Country.Spain;
				MonoSingleton<OptionSetting>.instance.language = Language.Spain;
				break;
			case Country.Italy:
				MonoSingleton<OptionSetting>.instance.country = Country.Italy;
				MonoSingleton<OptionSetting>.instance.language = Language.Italy;
				break;
			case Country.Germany:
				MonoSingleton<OptionSetting>.instance.country = Country.Germany;
				MonoSingleton<OptionSetting>.instance.language = Language.Germany;
				break;
			case Country.France:
				MonoSingleton<OptionSetting>.instance.country = Country.France;
				MonoSingleton<OptionSetting>.instance.language = Language.France;
				break;
			// England and Usa both map to Language.English, so language alone cannot tell them
			// apart; only country keeps the difference.
			case Country.England:
				MonoSingleton<OptionSetting>.instance.country = Country.England;
				MonoSingleton<OptionSetting>.instance.language = Language.English;
				break;
			case Country.Usa:
				MonoSingleton<OptionSetting>.instance.country = Country.Usa;
				MonoSingleton<OptionSetting>.instance.language = Language.English;
				break;
			case Country.Rusia:
				MonoSingleton<OptionSetting>.instance.country = Country.Rusia;
				MonoSingleton<OptionSetting>.instance.language = Language.Russia;
				break;
			case Country.China:
				MonoSingleton<OptionSetting>.instance.country = Country.China;
				MonoSingleton<OptionSetting>.instance.language = Language.China;
				break;
			case Country.Korea:
				MonoSingleton<OptionSetting>.instance.country = Country.Korea;
				MonoSingleton<OptionSetting>.instance.language = Language.Korea;
				break;
		}
		
		// The controller is notified only after the singleton already holds the new values; a
		// country with no case still reaches this call with the settings unchanged.
		optionController.LanguageSelected (country);
	}
}
