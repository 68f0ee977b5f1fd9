// Stand-in for the Lobi SDK (sign-in and ranking service): the service's state for this run and its reply queue.
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace Kayac.Lobi.SDK
{
	// What the service would keep on its side, held in memory; replies wait here for the next frame.
	internal static class LobiService
	{
		class Reply
		{
			public string objectName;
			public string callback;
			public string json;
			public int frame;	// Time.frameCount when queued
		}

		public static bool ready;
		public static string currentExid;
		// Registered users: ex_id -> name.
		public static Dictionary<string, string> users = new Dictionary<string, string>();
		// Rankings: ranking id -> (ex_id -> best score, lower is better).
		public static Dictionary<string, Dictionary<string, long>> rankings = new Dictionary<string, Dictionary<string, long>>();

		static List<Reply> queue = new List<Reply>();
		static LobiReplyDispatcher dispatcher;
		static bool dispatcherMade;

		public static void Reset()
		{
			ready = false;
			currentExid = null;
			users.Clear();
			rankings.Clear();
			queue.Clear();
		}

		public static Dictionary<string, object> Status(APIStatusCode code)
		{
			Dictionary<string, object> reply = new Dictionary<string, object>();
			reply["status_code"] = (long)code;
			return reply;
		}

		public static Dictionary<string, object> User(string name, string exid)
		{
			Dictionary<string, object> user = new Dictionary<string, object>();
			user["name"] = name;
			user["ex_id"] = exid;
			return user;
		}

		// Queues a reply for gameObjectName.callbackMethodName, delivered on the next frame.
		public static void Send(string gameObjectName, string callbackMethodName, Dictionary<string, object> reply)
		{
			EnsureDispatcher();
			Reply r = new Reply();
			r.objectName = gameObjectName;
			r.callback = callbackMethodName;
			r.json = Json.Serialize(reply);
			r.frame = Time.frameCount;
			queue.Add(r);
		}

		static void EnsureDispatcher()
		{
			if (dispatcher != null) {
				return;
			}
			// A dispatcher that is gone means the world was torn down: its pending replies go with it.
			if (dispatcherMade) {
				queue.Clear();
			}
			GameObject go = new GameObject("LobiReplyDispatcher");
			Object.DontDestroyOnLoad(go);
			dispatcher = go.AddComponent<LobiReplyDispatcher>();
			dispatcherMade = true;
		}

		// Hands out the replies queued on an earlier frame.
		public static void Deliver()
		{
			int now = Time.frameCount;
			List<Reply> sending = queue.FindAll(r => r.frame < now);
			queue.RemoveAll(r => r.frame < now);
			foreach (Reply r in sending) {
				GameObject target = GameObject.Find(r.objectName);
				if (target != null) {
					target.SendMessage(r.callback, r.json, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
