// Stand-in for the game's web service (not the real one): answers FeederScript's Login, GetBestScore and
// SetBestScore on loopback, keeping users and best (lowest) times in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameService
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> users = new Dictionary<string, string>();
	readonly Dictionary<string, double> bestScores = new Dictionary<string, double>();

	public GameService(string prefix)
	{
		listener.Prefixes.Add(prefix);
	}

	public void Start()
	{
		listener.Start();
		new Thread(() => { while (listener.IsListening) Serve(); }) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		HttpListenerContext context;
		try { context = listener.GetContext(); }
		catch (Exception) { return; }
		string answer;
		try
		{
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			answer = Answer(context.Request.QueryString["Method"], JsonDocument.Parse(body).RootElement);
		}
		catch (Exception e) { answer = JsonSerializer.Serialize(new { Error = e.Message }); }
		Console.WriteLine("game service: " + context.Request.QueryString["Method"] + " -> " + answer);
		byte[] data = Encoding.UTF8.GetBytes(answer);
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(data, 0, data.Length);
		context.Response.Close();
	}

	static string Text(JsonElement query, string name) { return query.GetProperty(name).ToString(); }

	string Answer(string method, JsonElement query)
	{
		lock (bestScores)
		{
			if (method == "Login")
			{
				string facebookId = Text(query, "FacebookID"), uid;
				if (!users.TryGetValue(facebookId, out uid)) users[facebookId] = uid = "U" + (users.Count + 1);
				return JsonSerializer.Serialize(new { UserUID = uid });
			}
			string key = Text(query, "UserUID") + "/" + Text(query, "LevelID") + "/" + Text(query, "RaceTypeID");
			double best;
			bool known = bestScores.TryGetValue(key, out best);
			if (method == "SetBestScore")
			{
				double score = double.Parse(Text(query, "Score"), System.Globalization.CultureInfo.InvariantCulture);
				if (!known || score < best) bestScores[key] = best = score;
				return JsonSerializer.Serialize(new { Score = best });
			}
			if (method == "GetBestScore") return JsonSerializer.Serialize(new { Score = known ? best : 0 });
			throw new ArgumentException("unknown method " + method);
		}
	}

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVICE_URL") ?? "http://localhost:8181/";
		new GameService(prefix).Start();
		Console.WriteLine("game service listening on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}
}
