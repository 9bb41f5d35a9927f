using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the example's scene, the code the start uses, with the given prefs, and drives it.
public abstract class GameTest
{
	protected static readonly RankingServer server = new RankingServer(0);
	protected TouchScript ts;
	protected Tutorial tut;
	protected Transform ball;

	protected GameTest()
	{
		Engine.Reset();
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
		lock (server.scores) server.scores.Clear();
	}

	// Loads the scene and lets the menu settle; a best score above 0 means a returning player.
	protected void Start(string name = "", int best = 5)
	{
		if (name != "" || best > 0)
		{
			PlayerPrefs.SetString("userName", name);
			PlayerPrefs.SetInt("myBestScore", best);
			PlayerPrefs.SetInt("useSound", 1);
		}
		ts = Scene.Build();
		tut = ts.tutorial.GetComponent<Tutorial>();
		ball = GameObject.Find("Ball").transform;
		Engine.Load();
		Host.Wait(1);
	}

	// Starts a game, kicks off, and holds the ball still at that height by the right foot's side.
	protected void PlayHolding(float y)
	{
		Host.Tap("btPlay");
		Host.Wait(0.2f);
		Host.Tap(200, 240);
		ball.rigidbody.isKinematic = true;
		ball.position = new Vector3(-0.12f, y, 0);
		Host.Wait(1);
		ball.rigidbody.velocity = Vector3.zero;
	}

	// Runs frames until the ball falls below the height, then taps there.
	protected void TapWhenFalling(float y, float x = 200)
	{
		for (int i = 0; i < 3000 && !(ball.rigidbody.velocity.y < 0 && ball.position.y < y); i++)
			Engine.Frame();
		Host.Tap(x, 240);
	}

	protected string Screen => Host.Show();

	protected static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	protected static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

	protected static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}
