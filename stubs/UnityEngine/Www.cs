// Stand-in for UnityEngine (Unity's engine API): WWW (real HTTP), WWWForm, Caching, AssetBundle (blank placeholder assets).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// The request runs in the background; it is seen as done at the start of the next frame.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient (new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds (15) };

		sealed class Result
		{
			public byte[] bytes = new byte[0];
			public string error;
		}

		readonly Task<Result> task;
		Result result;
		AssetBundle bundle;

		public string url { get; private set; }

		public WWW (string url) : this (url, (byte[])null) { }
		public WWW (string url, WWWForm form) : this (url, form == null ? null : form.data) { }

		public WWW (string url, byte[] postData)
		{
			this.url = url;
			string target = EngineHost.Rewrite (url);
			task = Task.Run (() => Fetch (target, postData));
			EngineHost.requests.Add (this);
		}

		static async Task<Result> Fetch (string url, byte[] post)
		{
			Result r = new Result ();
			try {
				HttpResponseMessage resp;
				if (post == null)
					resp = await client.GetAsync (url);
				else {
					ByteArrayContent content = new ByteArrayContent (post);
					content.Headers.ContentType = new MediaTypeHeaderValue ("application/x-www-form-urlencoded");
					resp = await client.PostAsync (url, content);
				}
				using (resp) {
					r.bytes = await resp.Content.ReadAsByteArrayAsync ();
					if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			} catch (Exception e) {
				r.error = e.Message;
			}
			return r;
		}

		internal bool Poll (TimeSpan wait)
		{
			if (result == null && task.Wait (wait)) result = task.Result;
			return result != null;
		}

		public bool isDone { get { return result != null; } }
		public string error { get { return result == null ? null : result.error; } }
		public byte[] bytes { get { return result == null ? new byte[0] : result.bytes; } }

		public string text {
			get {
				if (result == null) return "";
				string s = Encoding.UTF8.GetString (result.bytes);
				return s.Length > 0 && s [0] == '\uFEFF' ? s.Substring (1) : s;
			}
		}

		public AssetBundle assetBundle {
			get {
				if (result == null || result.error != null) return null;
				return bundle ?? (bundle = new AssetBundle { name = url });
			}
		}

		public Texture2D textureNonReadable { get { return new Texture2D (bytes); } }

		/// <summary>
		/// Does nothing, so the background request runs on, unlike Unity, whose Dispose aborts the
		/// download.
		/// </summary>
		public void Dispose () { }

		/// <summary>
		/// The version is ignored and nothing is cached, so each call downloads again, unlike
		/// Unity, which serves a cached copy of the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload (string url, int version) { return new WWW (url); }
		public static string EscapeURL (string s) { return Uri.EscapeDataString (s ?? ""); }
	}

	// Fields sent as an urlencoded POST body.
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();

		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value ?? "")); }
		public void AddField (string fieldName, int i) { AddField (fieldName, i.ToString ()); }

		public byte[] data {
			get {
				StringBuilder sb = new StringBuilder ();
				foreach (KeyValuePair<string, string> f in fields) {
					if (sb.Length > 0) sb.Append ('&');
					sb.Append (WWW.EscapeURL (f.Key)).Append ('=').Append (WWW.EscapeURL (f.Value));
				}
				return Encoding.UTF8.GetBytes (sb.ToString ());
			}
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		/// <summary>
		/// Deletes nothing and always reports success, unlike Unity, which clears the cached
		/// bundles.
		/// </summary>
		public static bool CleanCache () { return true; }
	}

	// A blank placeholder bundle: every asset in it is an empty GameObject named as asked.
	public class AssetBundle : Object
	{
		readonly List<GameObject> loaded = new List<GameObject> ();

		internal AssetBundle () { }

		public Object Load (string name) { return Load (name, typeof(Object)); }

		public Object Load (string name, Type type)
		{
			if (!type.IsAssignableFrom (typeof(GameObject))) return null;
			EngineHost.assetDepth++;
			try {
				GameObject g = new GameObject (name);
				loaded.Add (g);
				return g;
			} finally {
				EngineHost.assetDepth--;
			}
		}

		public void Unload (bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (GameObject g in loaded) EngineHost.MarkDestroyed (g);
			loaded.Clear ();
		}
	}
}
