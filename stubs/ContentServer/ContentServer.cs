// Stand-in for the game's content server (the CDN that LoadCMS downloads from): serves the files
// of one folder over HTTP on 127.0.0.1, by the path of the request (also when the request comes
// as a proxy request for the CDN's own address). It serves only what is in its folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public sealed class ContentServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly string root;
	public int Port { get; private set; }

	public ContentServer(string folder)
	{
		root = Path.GetFullPath(folder);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>Starts a server on a folder and points the game's requests (WWW) at it.</summary>
	public static ContentServer StartFor(string folder)
	{
		ContentServer server = new ContentServer(folder);
		WWW.Proxy = new WebProxy("http://127.0.0.1:" + server.Port);
		return server;
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = listener.AcceptTcpClient(); }
			catch (SocketException) { return; }
			catch (ObjectDisposedException) { return; }
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try { Answer(stream); }
				catch (IOException) { }
			}
		}
	}

	void Answer(NetworkStream stream)
	{
		StringBuilder head = new StringBuilder();
		while (!head.ToString().EndsWith("\r\n\r\n"))
		{
			int b = stream.ReadByte();
			if (b < 0) return;
			head.Append((char)b);
		}
		string[] request = head.ToString().Split(' ');
		string path = request.Length > 1 ? request[1] : "/";
		Uri absolute;
		if (Uri.TryCreate(path, UriKind.Absolute, out absolute)) path = absolute.AbsolutePath;
		path = Uri.UnescapeDataString(path).TrimStart('/');
		string file = Path.GetFullPath(Path.Combine(root, path));
		bool found = request[0] == "GET" && file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file);
		byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
		string status = found ? "200 OK" : "404 Not Found";
		byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(header, 0, header.Length);
		stream.Write(body, 0, body.Length);
	}

	public void Dispose()
	{
		listener.Stop();
		WWW.Proxy = null;
	}
}
