// Stand-in for Unity's (old) WWW: a real HTTP GET with HttpClient (5 s timeout) that a coroutine yields
// on; it finishes on a later frame, with .text on success or a non-empty .error.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		/// <summary>Requests not answered yet; the host runs frames no faster than real time while one is.</summary>
		public static int InFlight;

		readonly Task<string> request;
		readonly int startFrame;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			startFrame = Time.frameCount;
			System.Threading.Interlocked.Increment(ref InFlight);
			request = Get(url);
			request.ContinueWith(t => System.Threading.Interlocked.Decrement(ref InFlight));
		}

		public string url { get; private set; }

		public bool isDone { get { return request.IsCompleted && Time.frameCount > startFrame; } }

		public override bool keepWaiting { get { return !isDone; } }

		public string error { get { return isDone ? failure : null; } }

		public string text { get { return isDone && failure == null ? request.Result : ""; } }

		async Task<string> Get(string address)
		{
			try
			{
				using (var response = await client.GetAsync(address).ConfigureAwait(false))
				{
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				failure = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
				return "";
			}
		}

		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.Networking
{
	// Unity's newer web API lives here; the game imports the namespace but uses the old WWW above.
	internal static class Namespace
	{
	}
}
