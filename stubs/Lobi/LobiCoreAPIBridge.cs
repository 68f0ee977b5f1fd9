// Stand-in for the Lobi SDK (sign-in and ranking service): LobiCoreAPIBridge, sign-up and user name.
using System.Collections.Generic;

namespace Kayac.Lobi.SDK
{
	public class LobiCoreAPIBridge
	{
		// Registers (or signs in) the user ex_id under baseName.
		// Reply: {"status_code":0,"user":{"name":..,"ex_id":..}}, or 101 with "error".
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName, string exid, string iv)
		{
			Dictionary<string, object> reply;
			if (string.IsNullOrEmpty(baseName) || string.IsNullOrEmpty(exid) || string.IsNullOrEmpty(iv)) {
				reply = LobiService.Status(APIStatusCode.ResponseError);
				reply["error"] = "A base name, ex_id and iv are needed to sign up.";
			} else {
				LobiService.users[exid] = baseName;
				LobiService.currentExid = exid;
				LobiService.ready = true;
				reply = LobiService.Status(APIStatusCode.Success);
				reply["user"] = LobiService.User(baseName, exid);
			}
			LobiService.Send(gameObjectName, callbackMethodName, reply);
		}

		// Renames the signed-in user.
		// Reply: 0 with "user" {"name","ex_id"}; 100 not signed up; 101 with "error" for an empty name; 102 name taken.
		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string name)
		{
			Dictionary<string, object> reply;
			if (!LobiService.ready) {
				reply = LobiService.Status(APIStatusCode.NetworkError);
			} else if (string.IsNullOrEmpty(name)) {
				reply = LobiService.Status(APIStatusCode.ResponseError);
				reply["error"] = "The name is empty.";
			} else if (NameTaken(name, LobiService.currentExid)) {
				reply = LobiService.Status(APIStatusCode.FatalError);
			} else {
				LobiService.users[LobiService.currentExid] = name;
				reply = LobiService.Status(APIStatusCode.Success);
				reply["user"] = LobiService.User(name, LobiService.currentExid);
			}
			LobiService.Send(gameObjectName, callbackMethodName, reply);
		}

		static bool NameTaken(string name, string exid)
		{
			foreach (KeyValuePair<string, string> user in LobiService.users) {
				if (user.Value == name && user.Key != exid) {
					return true;
				}
			}
			return false;
		}
	}
}
