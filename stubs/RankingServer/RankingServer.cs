// Stand-in for the game's ranking server: a plain HTTP server on 127.0.0.1 that the game reaches
// through its http_proxy setting. It answers a POST to any path, in origin or absolute form:
// action=insertPoints keeps a score with the time it came; action=getRanking answers the kept scores,
// best first, in three sections joined by "####" (the last 7 days, the last 30 days, all time), the
// players joined by "||||", each "name----score----phoneId". In memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class RankingServer
{
	public record Score(string name, int points, string phoneId, DateTime time);

	public readonly List<Score> scores = new List<Score>();
	readonly TcpListener listener;

	public RankingServer(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		_ = Serve();
	}

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	public void Stop() => listener.Stop();

	public static void Main(string[] args)
	{
		var server = new RankingServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("ranking server on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Handle(client));
		}
	}

	void Handle(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.UTF8);
			string request = reader.ReadLine() ?? string.Empty;
			int length = 0;
			string line;
			while (!string.IsNullOrEmpty(line = reader.ReadLine()))
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
					length = int.Parse(line.Substring(15).Trim());
			var body = new char[length];
			for (int read = 0, n; read < length && (n = reader.Read(body, read, length - read)) > 0; read += n) { }
			string answer = request.StartsWith("POST ") ? Answer(Form(new string(body))) : null;
			byte[] content = Encoding.UTF8.GetBytes(answer ?? "only POST is served");
			string head = (answer == null ? "HTTP/1.1 400 Bad Request" : "HTTP/1.1 200 OK") +
				"\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(content);
		}
	}

	static Dictionary<string, string> Form(string body) => body.Split('&', StringSplitOptions.RemoveEmptyEntries)
		.Select(pair => pair.Split('=', 2))
		.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);

	string Answer(Dictionary<string, string> form)
	{
		lock (scores)
		{
			string action = form.GetValueOrDefault("action");
			if (action == "insertPoints" && int.TryParse(form.GetValueOrDefault("points"), out int points))
			{
				scores.Add(new Score(form.GetValueOrDefault("userName", string.Empty), points, form.GetValueOrDefault("phoneId", string.Empty), DateTime.UtcNow));
				return "ok";
			}
			if (action != "getRanking") return null;
			DateTime now = DateTime.UtcNow;
			return string.Join("####", new[] { TimeSpan.FromDays(7), TimeSpan.FromDays(30), TimeSpan.MaxValue }.Select(span =>
				string.Join("||||", scores.Where(s => now - s.time <= span).OrderByDescending(s => s.points)
					.Select(s => s.name + "----" + s.points + "----" + s.phoneId))));
		}
	}
}
