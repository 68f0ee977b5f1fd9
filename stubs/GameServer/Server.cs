// Stand-in for the game's data server: initial data, accounts, id encoding, images and asset bundles, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	// Routes by the last path segment only; the hosts and folders the game names don't matter.
	// Accounts and encoding keys live in memory for the life of the server.
	public class Server
	{
		class Account
		{
			public string guid;
			public string name;
			public string pass;
			public string agreement;
			public string userid;	// set for accounts moved over by reset_password
		}

		// A blank (white) 1x1 PNG.
		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");
		static readonly byte[] PlaceholderBundle = Encoding.ASCII.GetBytes("placeholder asset bundle");
		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		HttpListener listener;
		readonly object gate = new object();
		string initialData;
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly byte[] aesKey;

		public string Url { get; private set; }
		// Where request lines go (the console program prints them); null: quiet.
		public Action<string> Log;

		Server(string dataFile)
		{
			if (dataFile == null) {
				string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
				if (string.IsNullOrEmpty(dir)) {
					dir = AppContext.BaseDirectory;
				}
				dataFile = Path.Combine(dir, "data.json");
			}
			initialData = File.ReadAllText(dataFile, Encoding.UTF8);
			// Fails here, not at the first request, when the file is not JSON.
			JsonObject root = JsonNode.Parse(initialData).AsObject();
			// Optional accounts made before this server started ({guid, name, pass, agreement}); not sent as initial data.
			JsonNode list;
			if (root.TryGetPropertyValue("accounts", out list)) {
				foreach (Account a in list.Deserialize<List<Account>>(new JsonSerializerOptions { IncludeFields = true })) {
					accounts[a.guid] = a;
				}
				root.Remove("accounts");
				initialData = root.ToJsonString(JsonOptions);
			}
			aesKey = RandomNumberGenerator.GetBytes(32);
		}

		// Starts on 127.0.0.1:port (0 picks a free port), with data.json beside this assembly unless dataFile names one.
		public static Server Start(int port = 0, string dataFile = null)
		{
			Server server = new Server(dataFile);
			for (int attempt = 0; ; attempt++) {
				int p = (port != 0) ? port : FreePort();
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try {
					l.Start();
				} catch (HttpListenerException) {
					l.Close();
					// A picked port can be taken between the probe and the bind: try another.
					if (port != 0 || attempt >= 10) {
						throw;
					}
					continue;
				}
				server.listener = l;
				server.Url = "http://127.0.0.1:" + p;
				break;
			}
			Task.Run(server.Serve);
			return server;
		}

		public void Stop()
		{
			HttpListener l = listener;
			listener = null;
			if (l != null) {
				try {
					l.Stop();
					l.Close();
				} catch (ObjectDisposedException) {
				}
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int p = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return p;
		}

		async Task Serve()
		{
			while (true) {
				HttpListener l = listener;
				if (l == null || !l.IsListening) {
					return;
				}
				HttpListenerContext context;
				try {
					context = await l.GetContextAsync();
				} catch (Exception) {
					return;	// stopped
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		void Handle(HttpListenerContext context)
		{
			try {
				HttpListenerRequest request = context.Request;
				string path = request.Url.AbsolutePath;
				string last = WebUtility.UrlDecode(path.Substring(path.LastIndexOf('/') + 1));
				Dictionary<string, string> fields = ReadFields(request);

				int status = 200;
				byte[] body;
				string type = "application/json; charset=utf-8";
				object reply = Route(last, fields);
				if (reply is byte[]) {
					body = (byte[])reply;
					type = last.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "application/octet-stream";
				} else if (reply is string) {
					body = Encoding.UTF8.GetBytes((string)reply);
				} else if (reply != null) {
					body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, JsonOptions));
				} else {
					status = 404;
					type = "text/plain; charset=utf-8";
					body = Encoding.UTF8.GetBytes("not found");
				}

				if (Log != null) {
					Log(request.HttpMethod + " " + path + " -> " + status);
				}
				context.Response.StatusCode = status;
				context.Response.ContentType = type;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.OutputStream.Close();
			} catch (Exception e) {
				if (Log != null) {
					Log("error: " + e.Message);
				}
				try {
					context.Response.StatusCode = 500;
					context.Response.Close();
				} catch (Exception) {
				}
			}
		}

		// JSON text (string), a JSON-serialisable reply, bytes, or null for 404.
		object Route(string name, Dictionary<string, string> f)
		{
			switch (name) {
			case "initial_data.php":
				return initialData;
			case "signup.php":
				return Signup(Field(f, "name"), Field(f, "pass"));
			case "get_user_info.php":
				return GetUserInfo(Field(f, "guid"), Field(f, "userPass"));
			case "update_user_info.php":
				return UpdateUserInfo(Field(f, "guid"));
			case "reset_password.php":
				return ResetPassword(Field(f, "pass"), Field(f, "playerName"), Field(f, "userid"));
			case "encode.php":
				return Encode(Field(f, "userid"));
			case "confirm.php":
				return Result(Field(f, "userName") != "" && Field(f, "userid") != "" ? "0000" : "0001");
			}
			if (name.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) {
				return BlankPng;
			}
			if (name.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase)) {
				return PlaceholderBundle;
			}
			return null;
		}

		//---------------------------------------------------------------
		// Accounts

		object Signup(string name, string pass)
		{
			Dictionary<string, string> reply = new Dictionary<string, string>();
			if (name.Trim() == "" || pass.Trim() == "") {
				reply["signup"] = "0";
				reply["nameError"] = (name.Trim() == "") ? "名前を入力してください" : "";
				reply["passError"] = (pass.Trim() == "") ? "パスワードを入力してください" : "";
				return reply;
			}
			Account account = new Account();
			account.guid = Guid.NewGuid().ToString();
			account.name = name;
			account.pass = pass;
			// Sign-up comes after the agreement screen.
			account.agreement = "1";
			lock (gate) {
				accounts[account.guid] = account;
			}
			reply["signup"] = "1";
			reply["guid"] = account.guid;
			return reply;
		}

		object GetUserInfo(string guid, string pass)
		{
			Dictionary<string, object> reply = new Dictionary<string, object>();
			Account account;
			lock (gate) {
				if (!accounts.TryGetValue(guid, out account) || account.pass != pass) {
					reply["user_check"] = "0";
					return reply;
				}
				Dictionary<string, string> info = new Dictionary<string, string>();
				info["agreement"] = account.agreement;
				info["name"] = account.name;
				reply["user_check"] = "1";
				reply["user_info"] = new List<object> { info };
			}
			return reply;
		}

		// The game calls this once the terms are agreed to: the account is marked as agreeing.
		object UpdateUserInfo(string guid)
		{
			Dictionary<string, string> reply = new Dictionary<string, string>();
			lock (gate) {
				Account account;
				if (accounts.TryGetValue(guid, out account)) {
					account.agreement = "1";
					reply["update"] = "1";
				} else {
					reply["update"] = "0";
				}
			}
			return reply;
		}

		// Moves an older player (known by userid) to a password account.
		object ResetPassword(string pass, string playerName, string userid)
		{
			Dictionary<string, string> reply = new Dictionary<string, string>();
			if (pass.Trim() == "" || userid == "") {
				reply["signup"] = "0";
				reply["resetError"] = (pass.Trim() == "") ? "パスワードを入力してください" : "引き継ぐプレイヤー情報がありません";
				return reply;
			}
			lock (gate) {
				Account account = null;
				foreach (Account a in accounts.Values) {
					if (a.userid == userid) {
						account = a;
					}
				}
				if (account == null) {
					account = new Account();
					account.guid = Guid.NewGuid().ToString();
					account.userid = userid;
					account.name = playerName;
					account.agreement = "1";
					accounts[account.guid] = account;
				}
				account.pass = pass;
				reply["signup"] = "1";
				reply["guid"] = account.guid;
			}
			return reply;
		}

		//---------------------------------------------------------------
		// Id encoding: the userid encrypted with AES-CBC under this server's key and a fresh iv (both base64).

		object Encode(string userid)
		{
			if (userid == "") {
				return Result("0001");
			}
			using (Aes aes = Aes.Create()) {
				aes.Key = aesKey;
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(userid), aes.IV, PaddingMode.PKCS7);
				Dictionary<string, string> item = new Dictionary<string, string>();
				item["result"] = "0000";
				item["iv"] = Convert.ToBase64String(aes.IV);
				item["exid"] = Convert.ToBase64String(cipher);
				return new List<object> { item };
			}
		}

		static object Result(string code)
		{
			Dictionary<string, string> item = new Dictionary<string, string>();
			item["result"] = code;
			return new List<object> { item };
		}

		//---------------------------------------------------------------
		// Form fields: the query string, then an urlencoded body.

		static string Field(Dictionary<string, string> f, string key)
		{
			string value;
			return f.TryGetValue(key, out value) && value != null ? value : "";
		}

		static Dictionary<string, string> ReadFields(HttpListenerRequest request)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			string query = request.Url.Query;
			if (query.StartsWith("?")) {
				ParseUrlEncoded(query.Substring(1), fields);
			}
			if (!request.HasEntityBody) {
				return fields;
			}
			byte[] body;
			using (MemoryStream ms = new MemoryStream()) {
				request.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}
			ParseUrlEncoded(Encoding.UTF8.GetString(body), fields);
			return fields;
		}

		static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
		{
			foreach (string pair in text.Split('&')) {
				if (pair == "") {
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				fields[key] = value;
			}
		}
	}
}
