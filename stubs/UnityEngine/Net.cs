// Stands in for Unity's WWWForm and UnityWebRequest: requests go over one HttpClient and complete on the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	static class Net
	{
		internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };
		internal sealed class Result { public long Code; public byte[] Data = new byte[0]; public string Error; }
		static readonly List<(Task<Result> task, Action<Result> done)> _pending = new List<(Task<Result>, Action<Result>)>();

		internal static void Start(string method, string url, byte[] body, string contentType, Action<Result> done) => _pending.Add((Send(method, url, body, contentType), done));

		static async Task<Result> Send(string method, string url, byte[] body, string contentType)
		{
			var r = new Result();
			try
			{
				if (!url.Contains("://") || url.StartsWith("file://")) { r.Data = await File.ReadAllBytesAsync(url.Contains("://") ? new Uri(url).LocalPath : url).ConfigureAwait(false); return r; }
				using var req = new HttpRequestMessage(new HttpMethod(method), url);
				if (body != null) { req.Content = new ByteArrayContent(body); req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType); }
				using var resp = await Client.SendAsync(req).ConfigureAwait(false);
				r.Code = (long)resp.StatusCode;
				r.Data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (r.Code >= 400) r.Error = $"HTTP/1.1 {r.Code} {resp.ReasonPhrase}";
			}
			catch (TaskCanceledException) { r.Error = "Request timeout"; }
			catch (Exception e) { r.Error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message; }
			return r;
		}

		// Called at the start of Host.Step: every request sent before this frame is finished here, on the frame loop,
		// so a request always completes in the frame after it was sent and runs repeat.
		internal static void Pump()
		{
			if (_pending.Count == 0) return;
			var now = _pending.ToArray(); _pending.Clear();
			foreach (var (task, done) in now)
			{
				Result r;
				try { r = task.GetAwaiter().GetResult(); } catch (Exception e) { r = new Result { Error = e.Message }; }
				done(r);
			}
		}
		internal static void ResetState() => _pending.Clear();
	}

	public class WWWForm
	{
		readonly List<(string name, byte[] data, string file, string mime)> _fields = new List<(string, byte[], string, string)>();
		readonly string _boundary = "----FormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
		public void AddField(string name, string value) => _fields.Add((name, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		public void AddBinaryData(string name, byte[] data, string fileName, string mimeType) => _fields.Add((name, data, fileName ?? name + ".dat", mimeType ?? "application/octet-stream"));
		bool Multipart => _fields.Any(f => f.file != null);
		internal string ContentType => Multipart ? "multipart/form-data; boundary=" + _boundary : "application/x-www-form-urlencoded";
		internal byte[] Data()
		{
			if (!Multipart) return Encoding.UTF8.GetBytes(string.Join("&", _fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)))));
			var ms = new MemoryStream();
			void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
			foreach (var f in _fields)
			{
				W("--" + _boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n");
				ms.Write(f.data, 0, f.data.Length); W("\r\n");
			}
			W("--" + _boundary + "--\r\n");
			return ms.ToArray();
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class UnityWebRequest : IDisposable
	{
		byte[] _body; string _contentType;
		UnityWebRequestAsyncOperation _op;
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; downloadHandler = new DownloadHandlerBuffer(); }
		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		/// <summary>
		/// In this stub the progress is only -1 before sending, 0 while pending and 1 when done.
		/// Unity reports fractions in between as data arrives.
		/// </summary>
		public float downloadProgress => isDone ? 1f : _op == null ? -1f : 0f;

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second call returns the first operation in this stub, unlike Unity, which throws
			// an InvalidOperationException when a request is sent again.
			if (_op != null) return _op;
			_op = new UnityWebRequestAsyncOperation();
			Net.Start(method, url, _body, _contentType, r =>
			{
				error = r.Error;
				if (downloadHandler != null) downloadHandler.data = r.Data;
				isDone = true; _op.Complete();
			});
			return _op;
		}
		/// <summary>
		/// Does nothing in this stub. Unity's Dispose releases the request's native resources.
		/// </summary>
		public void Dispose() { }

		public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET");
		public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(url, "POST") { _body = form.Data(), _contentType = form.ContentType };
	}
}
