// Stand-in for the Unity engine's WWW download: http/https through HttpClient in the background, file:// URLs and plain paths read from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// http and https URLs are fetched on a background task that sets m_Done when it finishes; any
	/// other url is read from disk inside the constructor, so such a WWW is already done when it is
	/// returned.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(() => Fetch(url));
				return;
			}

			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
			if (File.Exists(path))
				m_Bytes = File.ReadAllBytes(path);
			else
				m_Error = "Couldn't open file " + path;
			m_Done = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		public string text
		{
			get
			{
				string value = Encoding.UTF8.GetString(bytes);
				return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
			}
		}

		public override bool keepWaiting { get { return !m_Done; } }

		public void Dispose()
		{
			m_Cancel.Cancel();
		}

		async Task Fetch(string address)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(address, m_Cancel.Token).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
				}
			}
			catch (Exception exception)
			{
				m_Error = exception.Message;
			}
			m_Done = true;
		}
	}
}
