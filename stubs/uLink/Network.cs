// Stand-in for uLink's Network class (not the real uLink): the game server listens on 127.0.0.1 and
// clients connect over loopback only. A call is one line of tab-separated fields (the lobby
// stand-in's line format); Receive hands over the calls that arrived since the last frame, each with
// the number of the connection it came from (0 for a client's calls from the server).
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;

namespace uLink
{
	public enum RPCMode
	{
		Server,
		All,
		Others
	}

	public static class Network
	{
		public static bool isServer { get; set; }
		public static bool isClient { get; set; }

		/// <summary>True while the host applies calls that came from the server (a client does not send them back).</summary>
		public static bool isApplyingServerCall;

		/// <summary>The port the server listens on (InitializeServer with port 0 takes a free one).</summary>
		public static int listenPort;

		static TcpListener listener;
		static readonly List<PhotonPeer> peers = new List<PhotonPeer>();
		static PhotonPeer server;

		/// <summary>Starts the game server on 127.0.0.1:port.</summary>
		public static void InitializeServer(int port)
		{
			Disconnect();
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			listenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			isServer = true;
			TcpListener l = listener;
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient c = l.AcceptTcpClient();
						PhotonPeer p = new PhotonPeer();
						p.Attach(c);
						lock (peers)
							peers.Add(p);
					}
				}
				catch (SocketException)
				{
				}
				catch (System.ObjectDisposedException)
				{
				}
			}) { IsBackground = true }.Start();
		}

		/// <summary>Connects this client to the game server; false when nothing answers.</summary>
		public static bool Connect(string host, int port)
		{
			Disconnect();
			server = new PhotonPeer();
			isClient = server.Connect(host, port);
			return isClient;
		}

		public static bool connected
		{
			get { return server != null && server.Connected; }
		}

		public static int connectionCount
		{
			get { lock (peers) return peers.Count; }
		}

		/// <summary>A client's call goes to the server; the server's goes to every client.</summary>
		public static void Send(string call, params object[] args)
		{
			if (server != null)
				server.Send(call, args);
			lock (peers)
				foreach (PhotonPeer p in peers)
					p.Send(call, args);
		}

		/// <summary>The server's call to one connection.</summary>
		public static void SendTo(int connection, string call, params object[] args)
		{
			lock (peers)
				if (connection >= 0 && connection < peers.Count)
					peers[connection].Send(call, args);
		}

		public static List<KeyValuePair<int, string[]>> Receive()
		{
			List<KeyValuePair<int, string[]>> list = new List<KeyValuePair<int, string[]>>();
			if (server != null)
				foreach (string[] call in server.Service())
					list.Add(new KeyValuePair<int, string[]>(0, call));
			lock (peers)
				for (int i = 0; i < peers.Count; i++)
					foreach (string[] call in peers[i].Service())
						list.Add(new KeyValuePair<int, string[]>(i, call));
			return list;
		}

		public static void Disconnect()
		{
			if (listener != null)
				listener.Stop();
			listener = null;
			if (server != null)
				server.Disconnect();
			server = null;
			lock (peers)
			{
				foreach (PhotonPeer p in peers)
					p.Disconnect();
				peers.Clear();
			}
		}
	}
}
