// Stand-in for the web servers that the scripts reach (art, sound and scene JSON folders listed as HTML pages,
// the analytics and bug-report posts): serves a folder on 127.0.0.1. A folder URL answers a listing (a parent
// link first, then one <a href="NAME"> per entry, "/" after sub-folders), a file URL its bytes; a POST stores
// its form's "json" field as uploads/<its "file" field> in the folder. Written for this project.
// Run: dotnet run --project stubs/AssetServer -- FOLDER PORT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public sealed class AssetServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	public readonly string Url;

	public static void Main(string[] args)
	{
		using (AssetServer server = Start(args[0], int.Parse(args[1])))
		{
			Console.WriteLine("Serving " + Path.GetFullPath(args[0]) + " at " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	// Port 0 takes a free port.
	public static AssetServer Start(string folder, int port)
	{
		if (port == 0)
		{
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		return new AssetServer(folder, "http://127.0.0.1:" + port);
	}

	AssetServer(string folder, string url)
	{
		this.folder = Path.GetFullPath(folder);
		Url = url;
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				Task.Run(() => Answer(context));
			}
		}) { IsBackground = true }.Start();
	}

	void Answer(HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		byte[] body;
		string[] parts = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
		string path = Path.GetFullPath(Path.Combine(folder, Path.Combine(parts)));
		if (!path.StartsWith(folder)) { response.StatusCode = 403; body = new byte[0]; }
		else if (context.Request.HttpMethod == "POST")
		{
			var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			Directory.CreateDirectory(Path.Combine(folder, "uploads"));
			File.WriteAllText(Path.Combine(folder, "uploads", Path.GetFileName(form["file"] ?? "upload.json")), form["json"] ?? "");
			body = Encoding.UTF8.GetBytes("ok");
		}
		else if (Directory.Exists(path))
		{
			var html = new StringBuilder("<html><body><h1>Index</h1>\n<a href=\"../\">Parent Directory</a>\n");
			foreach (string d in Directory.GetDirectories(path).OrderBy(d => d)) html.Append(Link(Path.GetFileName(d) + "/"));
			foreach (string f in Directory.GetFiles(path).OrderBy(f => f)) html.Append(Link(Path.GetFileName(f)));
			body = Encoding.UTF8.GetBytes(html.Append("</body></html>\n").ToString());
			response.ContentType = "text/html";
		}
		else if (File.Exists(path)) body = File.ReadAllBytes(path);
		else { response.StatusCode = 404; body = Encoding.UTF8.GetBytes("Not Found"); }
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
		response.Close();
	}

	static string Link(string name)
	{
		return "<a href=\"" + Uri.EscapeDataString(name.TrimEnd('/')) + (name.EndsWith("/") ? "/" : "") + "\">" + WebUtility.HtmlEncode(name) + "</a>\n";
	}

	public void Dispose() { listener.Close(); }
}
