// Stand-in for the game's web server of online levels (not available here): a tiny HTTP server on 127.0.0.1 that
// answers GET <base>PVP/<name>.xml.gz with the file <name>.xml of a local folder, gzipped, as the server kept them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class MapServer
{
	static readonly Dictionary<int, string> running = new Dictionary<int, string>();

	/// <summary>Serves the folder's maps on the port of baseUrl (once per port and process); false if the port is taken.</summary>
	public static bool Start(string baseUrl, string folder)
	{
		Uri uri = new Uri(baseUrl);
		lock (running)
		{
			if (running.ContainsKey(uri.Port)) { running[uri.Port] = folder; return true; }
			TcpListener listener = new TcpListener(IPAddress.Loopback, uri.Port);
			try { listener.Start(); }
			catch (SocketException) { return false; }
			running[uri.Port] = folder;
			Task.Run(() => Accept(listener, uri.Port, uri.AbsolutePath));
			return true;
		}
	}

	static async Task Accept(TcpListener listener, int port, string basePath)
	{
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Answer(client, port, basePath));
		}
	}

	static void Answer(TcpClient client, int port, string basePath)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			byte[] body = null;
			string path = request.Length > 1 ? Uri.UnescapeDataString(request[1]) : string.Empty;
			string prefix = basePath.TrimEnd('/') + "/PVP/";
			if (request[0] == "GET" && path.StartsWith(prefix) && path.EndsWith(".gz"))
			{
				string name = Path.GetFileName(path.Substring(0, path.Length - 3));
				string file;
				lock (running) file = Path.Combine(running[port], name);
				if (File.Exists(file)) body = Gzip(File.ReadAllBytes(file));
			}
			string head = body != null
				? "HTTP/1.1 200 OK\r\nContent-Type: application/gzip\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"
				: "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			if (body != null) stream.Write(body, 0, body.Length);
		}
	}

	static byte[] Gzip(byte[] data)
	{
		MemoryStream packed = new MemoryStream();
		using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress)) gzip.Write(data, 0, data.Length);
		return packed.ToArray();
	}
}
