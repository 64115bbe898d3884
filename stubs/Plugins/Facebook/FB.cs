// Stand-in for the Facebook Unity SDK (Facebook.Unity): the service is not reached, so nobody is ever logged in, log-in and Graph calls answer with an error, and sharing shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod
	{
		GET
	}

	public interface ILoginResult
	{
	}

	public interface IGraphResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	class UnreachableResult : ILoginResult, IGraphResult
	{
		public string Error { get { return "Facebook is not reachable"; } }
		public IDictionary<string, object> ResultDictionary { get { return null; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }

		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static bool IsLoggedIn { get { return false; } }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Debug.Log("[FB] LogInWithReadPermissions: " + string.Join(",", permissions));
			// The callback runs at once, before this method returns, unlike the SDK, which answers
			// only after its login flow finishes.
			callback(new UnreachableResult());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			Debug.Log("[FB] API " + method + " " + query);
			callback(new UnreachableResult());
		}

		public static void LogOut()
		{
			Debug.Log("[FB] LogOut");
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription)
		{
			Debug.Log("[FB] ShareLink " + contentURL);
		}
	}
}
