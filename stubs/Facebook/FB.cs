// Stand-in for the Facebook SDK (a sign-in service, not the real SDK): it signs in one local user, whose
// name comes from the FB_USER_NAME setting, and prints what a feed post would share.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBResult
{
	public string Text;
	public string Error;
}

public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";

	public static void Login(string scope, FacebookDelegate callback)
	{
		string name = Environment.GetEnvironmentVariable("FB_USER_NAME");
		if (string.IsNullOrWhiteSpace(name)) name = "Local Player";
		string[] parts = name.Trim().Split(new[] { ' ' }, 2);
		IsLoggedIn = true;
		UserId = name.Trim().ToLowerInvariant().Replace(' ', '.');
		string text = "{\"id\":\"" + UserId + "\",\"first_name\":\"" + parts[0] + "\",\"last_name\":\"" + (parts.Length > 1 ? parts[1] : "") + "\"}";
		if (callback != null) callback(new FBResult { Text = text });
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Debug.Log("Facebook post by " + UserId + ": " + linkName + " | " + linkCaption + " | " + link);
		if (callback != null) callback(new FBResult { Text = "{}" });
	}
}

public static class Util
{
	public static void Log(string message) { Debug.Log(message); }
}
