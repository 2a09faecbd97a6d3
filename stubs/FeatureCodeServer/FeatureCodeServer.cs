// Stand-in for the Veltetro feature-code server: a tiny HTTP server on 127.0.0.1 that refuses every code.
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class FeatureCodeServer
{
	// A refusal in the protocol UnlocksMenuGUI reads: "_RESPONSE" followed by no cheat property,
	// which the Unlocks screen shows as "Sorry, but your feature code was rejected."
	public const string Refusal = "_RESPONSE";

	// How many codes were submitted (and refused)
	public static int RequestCount;

	static HttpListener listener;

	public static void Start(int port)
	{
		Stop();
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start(listener);
	}

	public static void Stop()
	{
		if (null != listener)
		{
			listener.Close();
			listener = null;
		}
	}

	static void Serve(object state)
	{
		HttpListener l = (HttpListener)state;
		while (l.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = l.GetContext();
			}
			catch (Exception)
			{
				return;		// stopped
			}
			Interlocked.Increment(ref RequestCount);
			byte[] body = Encoding.ASCII.GetBytes(Refusal);
			context.Response.ContentType = "text/plain";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	// dotnet run --project stubs/FeatureCodeServer [port]; the port also comes from FEATURE_CODE_SERVER_PORT (default 8765)
	public static void Main(string[] args)
	{
		string setting = (args.Length > 0) ? args[0] : Environment.GetEnvironmentVariable("FEATURE_CODE_SERVER_PORT");
		int port = string.IsNullOrEmpty(setting) ? 8765 : int.Parse(setting);
		Start(port);
		Console.WriteLine("Feature-code server refusing every code on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
		Thread.Sleep(Timeout.Infinite);
	}
}
