// Stand-in for Unity's UnityEngine.WWW (engine not available here): a real HTTP GET on a background task; `yield return www` waits until it is done.
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : System.IDisposable, IEnumerator
	{
		static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(30) };
		volatile bool done;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using (var response = await client.GetAsync(url))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync();
						if (response.IsSuccessStatusCode) data = body;
						else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (System.Exception e)
				{
					failure = e.Message;
				}
				finally { done = true; }
			});
		}

		/// <summary>Null on success, else the failure message.</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && failure == null ? data : new byte[0]; } }
		public string text { get { return done && failure == null ? System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }

		public void Dispose() { }

		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return !done; }
		void IEnumerator.Reset() { }
	}
}
