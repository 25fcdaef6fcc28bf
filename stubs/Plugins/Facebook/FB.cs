// Stand-in for the Facebook Unity SDK (Facebook.Unity): a local sign-in with a fixed identity, no network; callbacks arrive on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
		public DateTime? LastRefresh { get; private set; }

		public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
		{
			TokenString = tokenString;
			UserId = userId;
			ExpirationTime = expirationTime;
			Permissions = permissions;
			LastRefresh = lastRefresh;
		}
	}

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
		public IList<object> ResultList { get; set; }
	}

	public static class FB
	{
		public static string StandInUserId = "100000000000001";
		public static string StandInFirstName = "Facebook";
		public static string StandInLastName = "User";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				Later(() => onInitComplete());
		}

		/// <summary>
		/// Empty here: the SDK's ActivateApp logs an app activation event, while this stub records
		/// nothing.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			List<string> granted = permissions == null ? new List<string> { "public_profile" } : permissions.ToList();
			AccessToken token = new AccessToken("standin-" + StandInUserId, StandInUserId, DateTime.UtcNow.AddDays(60), granted, DateTime.UtcNow);
			AccessToken.CurrentAccessToken = token;
			Result result = new Result { AccessToken = token };
			result.ResultDictionary = new Dictionary<string, object>
			{
				{ "user_id", token.UserId },
				{ "access_token", token.TokenString },
				{ "granted_permissions", string.Join(",", granted) }
			};
			result.RawResult = MiniJSON.Json.Serialize(result.ResultDictionary);
			if (callback != null)
				Later(() => callback(result));
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogInWithReadPermissions(permissions, callback);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Result result = Graph(query);
			result.RawResult = result.Error == null ? MiniJSON.Json.Serialize(result.ResultDictionary) : null;
			if (callback != null)
				Later(() => callback(result));
		}

		static Result Graph(string query)
		{
			Result result = new Result();
			if (!IsLoggedIn)
			{
				result.Error = "Not logged in";
				return result;
			}
			string path = query ?? "";
			string fields = "id,name";
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				foreach (string pair in path.Substring(q + 1).Split('&'))
					if (pair.StartsWith("fields="))
						fields = Uri.UnescapeDataString(pair.Substring(7));
				path = path.Substring(0, q);
			}
			if (path.Trim('/') != "me")
			{
				result.Error = "Unsupported query: " + query;
				return result;
			}
			Dictionary<string, object> me = new Dictionary<string, object>();
			foreach (string field in fields.Split(','))
			{
				string name = field.Trim();
				switch (name)
				{
					case "id": me[name] = AccessToken.CurrentAccessToken.UserId; break;
					case "first_name": me[name] = StandInFirstName; break;
					case "last_name": me[name] = StandInLastName; break;
					case "name": me[name] = StandInFirstName + " " + StandInLastName; break;
				}
			}
			if (!me.ContainsKey("id"))
				me["id"] = AccessToken.CurrentAccessToken.UserId;
			result.ResultDictionary = me;
			return result;
		}

		static void Later(Action action)
		{
			UnityMainThreadDispatcher.Instance().Enqueue(action);
		}
	}
}
