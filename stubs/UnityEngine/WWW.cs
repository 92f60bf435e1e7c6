// Stand-in for the Unity engine's WWW: reads files at once and fetches http from this machine in the background; other hosts are refused.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : YieldInstruction
	{
		internal const string Refused = "the stand-in reaches only files and this machine";
		static readonly HttpClient client = new HttpClient();

		byte[] data;
		string errorValue;
		bool done;
		Task<Tuple<byte[], string>> request;

		public WWW(string url) : this(url, (byte[])null) { }

		public WWW(string url, byte[] postData)
		{
			if (string.IsNullOrEmpty(url)) { Finish(null, "empty URL"); return; }
			Match scheme = Regex.Match(url, @"^([a-zA-Z][a-zA-Z0-9+.\-]*):");
			string kind = scheme.Success && scheme.Groups[1].Value.Length > 1 ? scheme.Groups[1].Value.ToLowerInvariant() : "";
			if (kind == "") ReadFile(url);
			else if (kind == "file") ReadFile(new Uri(url).LocalPath);
			else if ((kind == "http" || kind == "https") && IsThisMachine(url)) request = Fetch(url, postData);
			else Finish(null, Refused);
		}

		static bool IsThisMachine(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return false;
			string host = uri.Host.Trim('[', ']').ToLowerInvariant();
			return host == "127.0.0.1" || host == "localhost" || host == "::1";
		}

		void ReadFile(string path)
		{
			if (File.Exists(path)) Finish(File.ReadAllBytes(path), null);
			else Finish(null, "Couldn't open file " + path);
		}

		static async Task<Tuple<byte[], string>> Fetch(string url, byte[] postData)
		{
			try
			{
				HttpResponseMessage reply;
				if (postData == null) reply = await client.GetAsync(url).ConfigureAwait(false);
				else
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					reply = await client.PostAsync(url, content).ConfigureAwait(false);
				}
				byte[] body = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				string error = reply.IsSuccessStatusCode ? null : (int)reply.StatusCode + " " + reply.ReasonPhrase;
				return Tuple.Create(body, error);
			}
			catch (Exception e) { return Tuple.Create((byte[])null, e.InnerException != null ? e.InnerException.Message : e.Message); }
		}

		void Finish(byte[] bytes, string error)
		{
			data = bytes ?? new byte[0];
			errorValue = error;
			done = true;
		}

		void Poll()
		{
			if (done || request == null || !request.IsCompleted) return;
			Finish(request.Result.Item1, request.Result.Item2);
		}

		public bool isDone { get { Poll(); return done; } }
		public string error { get { Poll(); return errorValue; } }
		public byte[] bytes { get { Poll(); return data ?? new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		// a fresh texture decoded from the bytes each time it is read, as Unity's is
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		internal override bool keepWaiting { get { return !isDone; } }
	}
}
