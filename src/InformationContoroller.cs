/*
 * Drives an information screen with a top menu and a scroll view that shows either the player's
 * account fields or a long text (terms or privacy) taken from the MasterController singleton.
 * Start resolves the UI objects by path under "UI Root" and shows the menu. CallToScrollView,
 * called with a button object whose name is a number, switches to the scroll view and records the
 * open page in info_scene. InformationBack reads info_scene to return to the menu, or to load
 * scene 0 when the menu is already showing. ResizeHeight sizes the text label and its collider to
 * fit the text.
 */
using UnityEngine;

public class InformationContoroller : MonoBehaviour
{
	public enum InfoSecen
	{
		Top,
		PlayerInformation,
		TermsAgreement,
		Privacy,
	}

	public SceneStatus sceneStatus;
	public InfoSecen info_scene;
	private Transform root;
	private GameObject menu;
	private GameObject scrollView;
	private GameObject playerInformation;
	private UILabel labelTitle;
	private UILabel labelDetail;

	void Awake()
	{
		// Without the MasterController singleton, the game loads scene 0 instead of recording
		// sceneStatus.
		if( MonoSingleton<MasterController>.instance == null ){        
			Application.LoadLevel( 0 );
			return;
		}

		MonoSingleton<MasterController>.instance.sceneStatus = sceneStatus;
	}

	void Start()
	{ 
		info_scene = InfoSecen.Top;

		root = GameObject.Find("UI Root").transform;
		menu = root.FindChild("Anchor(Top)").gameObject;
		scrollView = root.FindChild("Anchor(ScrollView)").gameObject;
		labelTitle = root.FindChild("Anchor(ScrollView)/Label(Title)").GetComponent<UILabel>();
		playerInformation = root.FindChild("Anchor(ScrollView)/Scroll View/PlayerInformation").gameObject;
		labelDetail = root.FindChild("Anchor(ScrollView)/Scroll View/Label(Detail)").GetComponent<UILabel>();

		menu.SetActive(true);
		scrollView.SetActive(false);
	}

	public void InformationBack()
	{
		switch(info_scene)
		{
		case InfoSecen.Top:
			Application.LoadLevel( 0 );
			break;
		case InfoSecen.PlayerInformation:
			info_scene = InfoSecen.Top;
			menu.SetActive(true);
			scrollView.SetActive(false);
			break;
		case InfoSecen.TermsAgreement:
			info_scene = InfoSecen.Top;
			menu.SetActive(true);
			scrollView.SetActive(false);
			break;
		case InfoSecen.Privacy:
			info_scene = InfoSecen.Top;
			menu.SetActive(true);
			scrollView.SetActive(false);
			break;
		}
	}

	public void CallToScrollView(GameObject type)
	{
		// The button object's name picks the page: "0", "1" or "2". Any other number changes
		// nothing, and a name that is not an integer makes int.Parse throw a FormatException.
		int state = int.Parse(type.name);

		switch(state)
		{
		case 0:  //プレイヤー情報
			Debug.Log("PlayerInformation");
			labelTitle.text = "Player Information";
			info_scene = InfoSecen.PlayerInformation;
			menu.SetActive(false);
			scrollView.SetActive(true);
			playerInformation.SetActive(true);
			labelDetail.transform.gameObject.SetActive(false);

			UILabel[] label = new UILabel[3];
			label[0] = playerInformation.transform.FindChild("Label(Guid)").GetComponent<UILabel>();
			label[1] = playerInformation.transform.FindChild("Label(Name)").GetComponent<UILabel>();
			label[2] = playerInformation.transform.FindChild("Label(Password)").GetComponent<UILabel>();
			label[0].text = MonoSingleton<MasterController>.instance.userInfo.guid;
			label[1].text = MonoSingleton<MasterController>.instance.userInfo.userName;
			label[2].text = MonoSingleton<MasterController>.instance.userInfo.userPass;
			break;

		case 1:  //規約
			Debug.Log("Terms Agreement");
			labelTitle.text = "利用規約";
			info_scene = InfoSecen.TermsAgreement;
			menu.SetActive(false);
			scrollView.SetActive(true);
			playerInformation.SetActive(false);
			labelDetail.transform.gameObject.SetActive(true);
			labelDetail.text = MonoSingleton<MasterController>.instance.termsAgreement;
			ResizeHeight(labelDetail, MonoSingleton<MasterController>.instance.termsAgreement);
			break;

		case 2:  //プライバシー
			Debug.Log("Privacy Policy");
			labelTitle.text = "プライバシーポリシー";
			info_scene = InfoSecen.Privacy;
			menu.SetActive(false);
			scrollView.SetActive(true);
			playerInformation.SetActive(false);
			labelDetail.transform.gameObject.SetActive(true);
			labelDetail.text = MonoSingleton<MasterController>.instance.privacyPolicy;
			ResizeHeight(labelDetail, MonoSingleton<MasterController>.instance.privacyPolicy);
			break;
		}
	}

	private void ResizeHeight(UILabel label, string _text)
	{
		BoxCollider boxCollider = label.gameObject.GetComponent<BoxCollider>();

		int n = 1;
		int width = 0;
		// Characters per line, by integer division: a label 300 wide with fontSize 20 and spacingX
		// 0 gives 15.
		int displayNum = label.width / (label.fontSize + label.spacingX);

		foreach (char c in _text)
		{
			// A newline or a full line starts a new line. With displayNum 15, a 20-character text
			// without newlines wraps once, at the 15th character, so n ends at 2.
			if(c == '\n') { width = 0; n++;	}
			else
			{
				width++;
				if(width >= displayNum)	{width = 0; n++;}
			}
		}

		// With fontSize 20 and spacingY 4 this gives 24 * 2 = 48.
		label.height = (label.fontSize + label.spacingY) * n;
		boxCollider.size = new Vector3(label.width, label.height, 1f);
		// The halved sizes, by integer division, place the box so it extends right and down from
		// the label's origin and covers the new height.
		boxCollider.center = new Vector3(label.width/2, -label.height/2, 1f);
	}
}
