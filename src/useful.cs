using UnityEngine;

/// <summary>
/// The four limbs are in the same order as the arrays in UiGripState, which index them from 0 to 3.
/// </summary>
public enum BodyParts
{
	Body,
	ArmLeft,
	ArmRight,
	LegLeft,
	LegRight,
	None,
};									//부위.

public enum ButtonType
{
	TopGameStart,
	TopShop,
	TopMoreGame,
	TopHelp,
	TopOption,
	BackToTop,
	MainPause,
	MainCamera,
	MainGiveup,
	MainShare,
	MainStageSelect,
	MainRetry,
	ItemMap,
	ItemBelaydevice,
	ItemWater,
	ItemChoco,
	TopStatus,									//스테이터스 보기.
	TopRanking,									//랭킹 보기.
	StoreRope,									//로프.
	StoreBelay,									//벨레어 디바이스.
	StoreChoco,									//초콜렛,
	StoreDrink,									//드링크.
	TopResister,								//회원 등록.
	OfficialWeb,								//공식 웹 사이트.
	AgreementCheck,						//약관 동의에 있는 체크 영역.
	TermsAgreement,						// - - 의 이용 약관.
	PrivacyPolicies,						// - - 의 프라이버시 정책.
	BackAgreement,						//약관 동의 되돌리기.
	Resistration,							//등록 하기.
	ResetAccount,						//계정 리셋.
	Information,							//안내 보기.
	InformationBack,					//안내 화면의 되돌리기 버튼.
	Login,										//로그인 버튼.
};

/// <summary>
/// cnt is the number of countries, so new members must go before it.
/// </summary>
public enum Country
{
	Japanese,										//일본.
	Spain,												//스페인.
	Italy,													//이탈리아.
	Germany,											//독일.
	France,												//프랑스.
	England,											//영국.
	Usa,													//몬국(미국).
	Rusia,											//러시아.
	China,										//중국.
	Korea,											//한국.
	/// <summary>
	/// Keep cnt last; it counts the members above it.
	/// </summary>
	cnt,										//카운트 수.
};

public enum Item //아이템.
{
	Belay,									//벨레이 기구.
	Rope,										//로프.
	Choco,									//초콜렛.
	Drink,									//드링크.
};
/// <summary>
/// UiGripState shows these names directly as label text.
/// </summary>
public enum PartsHoldState
{
	Hold,						           //지지중.
	Grip,						          //쥐고 있다.
	Release,			          //쥐지 않는다.
	Rest,					          //잠시 쉬는 중.
	Numbness,			          //손발의 감각이 없어 진것.
	Break,								//셋팅이 파괴된 상태.
};							      //파츠의 상태.

public enum MoveStyle
{
	FourPoint,						//4개의 위치에 있다.
	TwoHand,						    //양손이 매달림.
	TwoHand_LeftLeg,		//양손과 왼쪽 발.
	TwoHand_RightLeg,   //양손과 오예쪽 발.
	LeftHand,					    //왼쪽 손으로 매달림,
	LeftHand_TwoLeg,	  //왼쪽 손과 양발로 붙어있는.
	LeftHand_LeftLeg,	  //왼쪽 손과 왼쪽 발로 매달림.
	LeftHand_RightLeg,  //왼쪽 손과 오른쪽 발로 매달림.
	RightHand,					//오른쪽 손으로 매달림.
	RightHand_TwoLeg,   //오른쪽 손과 양발로 매달림.
	RightHand_LeftLeg,  //오른쪽 손과 왼쪽 발로 매달림.
	RightHand_RightLeg, //오른쪽 손과 오른쪽 발로 매달림.
	Fall,												//추락.
};														//이동 방식.

public enum SceneStatus
{
	SceneTitleTop,									//타이틀의 화면.
	SceneStageSelect,								//스테이지 선택 화면.
	SceneStore,											//스토어 화면.
	SceneHelp,												//도움말 화면.
	SceneMore,											//더보기 화면.
	MainLevel,									//메인 게임 화면.
	SceneRule,										//규칙 설명 화면.
	SceneOption,										//옵션 화면.
	SceneInformation,						//안내 화면.
};

public enum SeType
{
	SeGrip,								       //쥘때의 소리.
	SeGoal,								       //도착했을때의 소리.
	SeFaul,								       //실패했을때의 소리.
};

/// <summary>
/// The order sets the TextTable column for each language, so reordering or inserting members moves
/// every localized string.
/// </summary>
public enum Language
{
	Japanese,		                			//일본어.
	English,	                				//영어.
	France,				                		//프랑스.
	Germany,		                			//독일.
	Italy,				                        //이탈리아.
	Spain,				                		//스페인.
	Russia,					                	//러시아.
	China,				                		//중국.
	Korea,				                  		//한국.
	/// <summary>
	/// Keep cnt last; it counts the languages above it.
	/// </summary>
	cnt,							//개수.
};

/// <summary>
/// These members use the same names and order as the first six SceneStatus values.
/// </summary>
public enum Device
{
	SceneTitleTop,//타이틀의 화면.
	SceneStageSelect,//스테이지 선택 화면.
	SceneStore,//스토어 화면.
	SceneHelp,//도움말 화면.
	SceneMore,//더보기 화면.
	MainLevel,//메인 게임 화면.
};//표시종.

public enum DeviceInfo
{
	android,      //android
	iPhone,   //iPhoneGeneration
	iPhone4,  //iPhone4
	iPhone5,  //iPhone5
	iPhoneUnknown,//iPhoneUnknown
	iPad,     //iPad
	iPadRetina,//iPadRetina
	iPadUnknown,//iPadUnknown
	iPadMini, //iPadMini
	iPadMiniRetina,//iPadMiniRetina
	iPadMiniUnknown,//iPadMiniUnknown
};     //단말 종류.

/// <summary>
/// IDs start at 1, so tables indexed from 0 need an offset.
/// </summary>
public enum StageID
{
	TutorilaStage = 1,								//튜토리얼 스테이지.
	TrainingGym = 2,									//트레이닝 짐.
	Watchman = 3,										//파수꾼.
	WoodSplitting = 4,										//땔나무.
	Tower = 5,											//탑.

};

[System.Serializable]
public struct Hold					//홀드의 정보.
{
	public int id;								//홀드의 ID.
	public int stageId;										//스테이지의 ID.
	public int levelId;											//레벨의 ID.
	public int type;						  //홀드의 종류.
	public Vector3 position;		//위치.
	public Vector3 rotation;		//회전.
};

[System.Serializable]
public struct StageIndex
{
	/// <summary>
	/// A value of 0 or more means the stage has been obtained.
	/// </summary>
	public int flag;					            //스테이지 오픈 상태, 0 이상은 입수 완료. 
	public int stageId;						//각 스테이지 ID.
	/// <summary>
	/// stageName and discription hold one entry for each language.
	/// </summary>
	public string[] stageName; 	//각 스테이지 명.
	public string[] discription;			//각 스테이지 설명.
	public string iconTexturePath;	//아이콘의 텍스쳐 경로.
	public string iconSpriteName;	//아이콘의 스프라이트 명.
	public string bundleName;			//번들 명.
};

[System.Serializable]
public struct StageLevel
{
	/// <summary>
	/// Same open rule as StageIndex: a value of 0 or more means the level has been obtained.
	/// </summary>
	public int flag;										//스테이지 오픈 상태, 0 이상은 입수 완료. 
	public int stageId;									//스테이지의 ID.
	public int levelId;								//레벨의 ID.
	public string[] name;									//레벨의 명칭.
	public string[] discription;						//레벨의 설명.
	public string bundleName;							//번들 명.
	public int reward;								//직녀가 지불하는 초콜릿의 개수.
	public System.Collections.Generic.List<Hold> hold_list;//홀드의 리스트.
};
