using UnityEngine;

/// <summary>
/// Reads the label's text from TextTable using textId and the chosen language.
/// </summary>
public class UiLocalize : MonoBehaviour {
		

	UILabel localizeLabel;
	public Language language;
	public int textId;

	/// <summary>
	/// Needs a UILabel on the same object.
	/// </summary>
	void Start ()
	{
		//화면 표시 언어 설정 에서 값을 가져 온다.
		language = MonoSingleton<OptionSetting>.instance.language;	  

		//표시하는 text 가 된다.
		localizeLabel = GetComponent<UILabel>();

		//초기 값 적용.
		localizeLabel.text = TextTable.text[textId, (int)language].ToString();
	}

	//언어 텍스트 갱신.
	public void UpdateLanguage()
	{
		//화면 표시 언어 설정 에서 값을 가져 온다.
		language = MonoSingleton<OptionSetting>.instance.language;	  

		//표시하는 text 가 된다.
		localizeLabel = GetComponent<UILabel>();

		//초기 값 적용.
		localizeLabel.text = TextTable.text[textId, (int)language].ToString();		
	}
}
