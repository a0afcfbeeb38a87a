/*
 * Logs the player into a web service and reads and posts scores, sending each request as a JSON
 * body by POST to an address from Paths. Each coroutine starts an asynchronous HttpWebRequest step
 * and yields once per frame until it completes, so the frame loop is not blocked. The login answer
 * fills userID, which both score requests send. Update keeps starting a login while Facebook
 * reports a logged-in user and neither a login is running nor one has succeeded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using SimpleJSON;

public class FeederScript : MonoBehaviour {

	public float score;
	/// <summary>
	/// Becomes true only after a login answer was parsed, and then stays true, which stops Update
	/// from retrying.
	/// </summary>
	bool isFBConnected = false;
	/// <summary>
	/// Guards against starting a second login while one is in flight; the finally block in
	/// LoginToService clears it however the coroutine ends.
	/// </summary>
	bool isLoggingIn = false;
	/// <summary>
	/// Stays empty until a login answer arrives, so score requests made earlier send an empty
	/// UserUID.
	/// </summary>
	public string userID = string.Empty;

	/// <summary>
	/// StartCoroutine runs LoginToService up to its first yield, which sets isLoggingIn, so the
	/// first Update does not start a duplicate login.
	/// </summary>
	void Start()
	{
		if(FB.IsLoggedIn)
			StartCoroutine(LoginToService());
	}

	public IEnumerator LoginToService()
	{
		// The template only supplies the three keys; every placeholder value is overwritten below.
		JSONNode query = JSON.Parse("{\"UserName\":\"value\",\"UserSurname\":\"value\",\"FacebookID\":\"value\"}");
		query["UserName"] = GameStateManager.Username;
		query["UserSurname"] = GameStateManager.UserSurname;
		query["FacebookID"] = FB.UserId;

		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Paths.Login);

		var postData = query.ToString();
		var data = Encoding.UTF8.GetBytes(postData);

		httpWebRequest.Method = "POST";
		httpWebRequest.ContentType = "application/x-www-form-urlencoded";
		httpWebRequest.ContentLength = data.Length;
		// Sends the body together with the headers instead of first waiting for an interim 100
		// Continue reply.
		httpWebRequest.ServicePoint.Expect100Continue = false;
		isLoggingIn = true;
		try
		{
			// With no callback, completion is found by checking IsCompleted once per frame.
			IAsyncResult sending = httpWebRequest.BeginGetRequestStream(null, null);
			while (!sending.IsCompleted)
				yield return null;
			using (var stream = httpWebRequest.EndGetRequestStream(sending)) 
			{
				stream.Write(data, 0, data.Length);
			}

			IAsyncResult receiving = httpWebRequest.BeginGetResponse(null, null);
			while (!receiving.IsCompleted)
				yield return null;
			JSONNode answer;
			// EndGetResponse throws for failed requests and error status codes; the exception ends
			// the coroutine, finally clears isLoggingIn, and Update tries again on the next frame.
			using (var response = (HttpWebResponse)httpWebRequest.EndGetResponse(receiving))
			using (var reader = new StreamReader(response.GetResponseStream()))
				answer = JSON.Parse(reader.ReadToEnd());

			// Without a parsed answer, neither userID nor isFBConnected is set, so Update will
			// start another login.
			if(answer == null)
			{
				Debug.Log("hüloo??");
				yield break;
			}

			userID = answer["UserUID"];
			Debug.Log(userID);
			// Under StartCoroutine the yielded node only delays by one frame, after which the flag
			// below is set.
			yield return answer;
			isFBConnected = true;
		}
		finally
		{
			isLoggingIn = false;
		}
	}

	public IEnumerator GetBestScoreFromService()
	{
		// Sends userID, a fixed level name and a fixed numeric race type; it should run only after
		// login has filled userID.
		JSONNode query = JSON.Parse("{\"UserUID\":\"test\",\"LevelID\":\"value\",\"RaceTypeID\":\"value\"}");
		query["UserUID"] = userID;
		query["LevelID"] = "Brivalix";
		query["RaceTypeID"].AsFloat = 80735420F;

		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Paths.GetBestScore);
		
		var postData = query.ToString();
		var data = Encoding.UTF8.GetBytes(postData);
		
		httpWebRequest.Method = "POST";
		httpWebRequest.ContentType = "application/x-www-form-urlencoded";
		httpWebRequest.ContentLength = data.Length;
		httpWebRequest.ServicePoint.Expect100Continue = false;
		IAsyncResult sending = httpWebRequest.BeginGetRequestStream(null, null);
		while (!sending.IsCompleted)
			yield return null;
		using (var stream = httpWebRequest.EndGetRequestStream(sending)) 
		{
			stream.Write(data, 0, data.Length);
		}

		IAsyncResult receiving = httpWebRequest.BeginGetResponse(null, null);
		while (!receiving.IsCompleted)
			yield return null;
		JSONNode answer;
		using (var response = (HttpWebResponse)httpWebRequest.EndGetResponse(receiving))
		using (var reader = new StreamReader(response.GetResponseStream()))
			answer = JSON.Parse(reader.ReadToEnd());

		if(answer == null)
		{
			Debug.Log("hüloo??");
			yield break;
		}

		// The result is left in the public score field for other scripts to read.
		score = answer["Score"].AsFloat;
		yield return answer;
	}
	
	/// <summary>
	/// The score parameter hides the score field, so posting never changes the stored best score.
	/// </summary>
	public IEnumerator PostScore(int levelId, int raceID, float score)
	{

		JSONNode query = JSON.Parse("{\"UserUID\":\"value\",\"LevelID\":value,\"RaceTypeID\":value,\"Score\":value}");
		query["UserUID"] = userID;
		query["LevelID"].AsInt = levelId;
		query["RaceTypeID"].AsInt = raceID; 
		query["Score"].AsFloat = score;

		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Paths.PostScore);
		
		var postData = query.ToString();
		var data = Encoding.UTF8.GetBytes(postData);
		
		httpWebRequest.Method = "POST";
		httpWebRequest.ContentType = "application/x-www-form-urlencoded";
		httpWebRequest.ContentLength = data.Length;
		httpWebRequest.ServicePoint.Expect100Continue = false;
		IAsyncResult sending = httpWebRequest.BeginGetRequestStream(null, null);
		while (!sending.IsCompleted)
			yield return null;
		using (var stream = httpWebRequest.EndGetRequestStream(sending)) 
		{
			stream.Write(data, 0, data.Length);
		}
		
		IAsyncResult receiving = httpWebRequest.BeginGetResponse(null, null);
		while (!receiving.IsCompleted)
			yield return null;
		JSONNode answer;
		using (var response = (HttpWebResponse)httpWebRequest.EndGetResponse(receiving))
		using (var reader = new StreamReader(response.GetResponseStream()))
			answer = JSON.Parse(reader.ReadToEnd());

		// Unlike the other requests, this one goes on after a null answer and logs and yields it
		// anyway.
		if(answer == null)
		{
			Debug.Log("hüloo??");
		}
		Debug.Log(answer);
		yield return answer;
	}

	void Update()
	{
		if(!isFBConnected && !isLoggingIn)
		{
			if(FB.IsLoggedIn)
				StartCoroutine(LoginToService());
		}
	}
}
