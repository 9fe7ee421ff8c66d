// Stand-in for the Facebook SDK (global FB class), a sign-in service: plain. Init always works and
// log-in succeeds at once as a local user.
using System;
using System.Collections.Generic;

public interface ILoginResult
{
	string Error { get; }
	AccessToken AccessToken { get; }
}

public class AccessToken
{
	public string UserId { get; internal set; }
}

public static class FB
{
	class LoginResult : ILoginResult
	{
		public string Error { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action p_onInitComplete)
	{
		IsInitialized = true;
		p_onInitComplete?.Invoke();
	}

	public static void LogInWithReadPermissions(IEnumerable<string> p_permissions, Action<ILoginResult> p_callback)
	{
		if (!IsInitialized) {
			p_callback?.Invoke(new LoginResult { Error = "FB is not initialized" });
			return;
		}
		IsLoggedIn = true;
		p_callback?.Invoke(new LoginResult { AccessToken = new AccessToken { UserId = "local-" + Environment.UserName } });
	}
}
