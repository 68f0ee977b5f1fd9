/*
 * Classifies the player from the stored "version" preference: no key gives INSTALL, up to 2.21
 * gives UPDATE, and above gives V_225, caching it in userType.
 */
using UnityEngine;

[System.Serializable]
public struct UserInfo{
	public enum USER_TYPE{
		INSTALL,
		UPDATE,
		V_225,
		USERINFO_ERROR
	};
	public USER_TYPE userType;
	public float version;
	public string guid;
	public string userPass;
	public DeviceInfo device;
	public string userName;

	public USER_TYPE GetUserType(){
		if(!PlayerPrefs.HasKey("version")){
			userType = USER_TYPE.INSTALL;
			return userType;
		}
		version = PlayerPrefs.GetFloat("version");
		if(version<=2.21f)userType = USER_TYPE.UPDATE;
		if(version>2.21f)userType=USER_TYPE.V_225;
		return userType;
	}
	
	 
}
