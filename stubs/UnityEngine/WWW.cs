// Stand-in for UnityEngine.WWW and WWWForm (Unity engine, not available here): real HTTP requests, made at once so that runs repeat; the form is url-encoded as a browser's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		byte[] data = new byte[0];
		string errorText;

		public WWW(string url)
		{
			Send(HttpMethod.Get, url, null);
		}

		// POST of the raw body, as a url-encoded form.
		public WWW(string url, byte[] postData)
		{
			Send(HttpMethod.Post, url, postData ?? new byte[0]);
		}

		void Send(HttpMethod method, string url, byte[] body)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(method, url))
				{
					if (body != null)
					{
						request.Content = new ByteArrayContent(body);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage response = client.Send(request))
					using (MemoryStream received = new MemoryStream())
					{
						response.Content.ReadAsStream().CopyTo(received);
						data = received.ToArray();
						if (!response.IsSuccessStatusCode)
							errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				errorText = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		// Made at once: done when the constructor returns.
		internal bool isDone
		{
			get { return true; }
		}

		public string error
		{
			get { return errorText; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(data); }
		}

		public void Dispose()
		{
			data = new byte[0];
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		// name=value&… with names and values escaped, in UTF-8.
		public byte[] data
		{
			get
			{
				StringBuilder body = new StringBuilder();
				foreach (KeyValuePair<string, string> entry in fields)
				{
					if (body.Length > 0)
						body.Append('&');
					body.Append(WebUtility.UrlEncode(entry.Key)).Append("=").Append(WebUtility.UrlEncode(entry.Value));
				}
				return Encoding.UTF8.GetBytes(body.ToString());
			}
		}
	}
}
