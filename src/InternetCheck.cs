using System;
using System.Net.Http;

/// <summary>
/// Online means any HTTP answer from the url within the timeout; the standard proxy setting
/// (http_proxy) applies.
/// </summary>
public static class InternetCheck {

	public static bool CheckConnection (string url) {
		try {
			using (HttpClient client = new HttpClient ()) {
				client.Timeout = TimeSpan.FromSeconds (5);
				client.GetAsync (url).Wait ();
				return true;
			}
		} catch (Exception) {
			return false;
		}
	}
}
