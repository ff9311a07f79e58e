// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>An HTTP request run on the thread pool: GET for a URL, POST of the form when one is given.</summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient();

		private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		private volatile bool m_isDone;
		private byte[] m_bytes = new byte[0];
		private string m_error;

		public WWW(string url) : this(url, (WWWForm)null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			Task.Run(() => Send(url, form));
		}

		private async Task Send(string url, WWWForm form)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (form != null)
					{
						request.Content = new FormUrlEncodedContent(form.m_fields);
					}
					using (HttpResponseMessage response = await s_client.SendAsync(request, m_cancel.Token))
					{
						m_bytes = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
						if (!response.IsSuccessStatusCode)
						{
							m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			finally
			{
				m_isDone = true;
			}
		}

		public bool isDone { get { return m_isDone; } }

		/// <summary>Null on success (and while running); the status line or the failure's message otherwise.</summary>
		public string error { get { return m_isDone ? m_error : null; } }

		public byte[] bytes { get { return m_isDone ? m_bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>Cancels the request if it is still running.</summary>
		public void Dispose()
		{
			if (!m_isDone)
			{
				m_cancel.Cancel();
			}
		}
	}

	/// <summary>Form fields sent URL-encoded by a POST.</summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}
}
