// Stands in for the game engine (UnityEngine): WWW and WWWForm, done with real HTTP (System.Net.Http) and file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// The request runs in the background; isDone turns true when it has finished (coroutines check it each frame).
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		internal static readonly HashSet<WWW> s_pending = new HashSet<WWW>();

		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			lock (s_pending) s_pending.Add(this);
			Task.Run(() => Fetch(url, form));
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
				{
					using (HttpResponseMessage response = form == null
						? await s_client.GetAsync(url)
						: await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields)))
					{
						m_bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception ex)
			{
				m_error = ex.Message;
			}
			finally
			{
				m_done = true;
				lock (s_pending) s_pending.Remove(this);
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		/// <summary>
		/// Gives a fresh 8x8 texture and ignores the downloaded bytes, unlike Unity, which decodes
		/// the downloaded image into the texture.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		/// <summary>
		/// Does nothing here, unlike Unity, where disposing a WWW aborts a download still in
		/// progress.
		/// </summary>
		public void Dispose() { }
	}
}
