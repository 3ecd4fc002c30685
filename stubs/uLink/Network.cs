// Stand-in for uLink's Network class (not the real uLink): the game server listens on 127.0.0.1 and
// clients connect over loopback only. A call is one line of tab-separated fields (the lobby
// stand-in's line format); Receive hands over the calls that arrived since the last frame, each with
// the number of the connection it came from (0 for a client's calls from the server). A client
// connects with its login data ("CONNECT"); the server's Instantiate makes a prefab on every side
// under one view id ("INSTANTIATE"), and a connection that comes later gets the instantiations and
// buffered RPCs made before it. As uLink does, it tells the scene's scripts of a connection that ends
// (uLink_OnDisconnectedFromServer on a client, uLink_OnPlayerDisconnected on the server) or that no
// server answered (uLink_OnFailedToConnect).
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;

namespace uLink
{
	public enum RPCMode
	{
		Server,
		All,
		Others,
		AllBuffered,
		OthersBuffered
	}

	/// <summary>What uLink tells a script of a call or an instantiation: the view it came through.</summary>
	public class NetworkMessageInfo
	{
		public NetworkView networkView;
	}

	/// <summary>A client as the server sees it: its connection and the login data it connected with.</summary>
	public class NetworkPlayer
	{
		public int id;
		public string[] loginData;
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
		static readonly List<object[]> buffered = new List<object[]>();
		static readonly HashSet<int> joined = new HashSet<int>();
		static readonly HashSet<int> dropped = new HashSet<int>();
		static bool failed;
		static int nextViewID = 10;

		/// <summary>Starts the game server on 127.0.0.1:port.</summary>
		public static void InitializeServer(int port)
		{
			Disconnect();
			buffered.Clear();
			nextViewID = 10;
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

		/// <summary>Connects this client to the game server with its login data; false when nothing answers.</summary>
		public static bool Connect(string host, int port, params object[] loginData)
		{
			Disconnect();
			server = new PhotonPeer();
			isClient = server.Connect(host, port);
			server.Send("CONNECT", loginData);
			if (!isClient)
				server = null;
			failed = !isClient;
			return isClient;
		}

		/// <summary>A client's call goes to the server; the server's goes to every client.</summary>
		public static void Send(string call, params object[] args)
		{
			if (server != null)
				server.Send(call, args);
			lock (peers)
				for (int i = 0; i < peers.Count; i++)
					if (joined.Contains(i))
						peers[i].Send(call, args);
		}

		/// <summary>An RPC: to every connection, and kept for later ones when buffered.</summary>
		internal static void SendRPC(bool buffer, object[] args)
		{
			if (buffer && isServer)
				buffered.Add(new object[] { -1, "RPC", "RPC", args });
			Send("RPC", args);
		}

		/// <summary>
		/// The server makes serverPrefab here and, under the same view id, ownerPrefab on the owner's
		/// client and proxyPrefab on the others (prefabs by their Resources path).
		/// </summary>
		public static GameObject Instantiate(NetworkPlayer owner, string proxyPrefab, string ownerPrefab, string serverPrefab, Vector3 position, Quaternion rotation, int group, params object[] initialData)
		{
			List<object> args = new List<object> { nextViewID++, position.x, position.y, position.z };
			args.AddRange(initialData);
			object[] call = { owner != null ? owner.id : -1, ownerPrefab, proxyPrefab, args.ToArray() };
			buffered.Add(call);
			lock (peers)
				for (int i = 0; i < peers.Count; i++)
					if (joined.Contains(i))
						SendBuffered(i, call);
			List<string> data = new List<string>();
			foreach (object o in initialData)
				data.Add(System.Convert.ToString(o, CultureInfo.InvariantCulture));
			GameObject go = Make(serverPrefab, (int)args[0], position, rotation, data.ToArray());
			go.GetComponent<NetworkView>().owner = owner;
			return go;
		}

		/// <summary>Instantiate without an owner: creatorPrefab on the server, othersPrefab on every client.</summary>
		public static GameObject Instantiate(GameObject othersPrefab, GameObject creatorPrefab, Vector3 position, Quaternion rotation, int group, params object[] initialData)
		{
			return Instantiate(null, Resources.PathOf(othersPrefab), null, Resources.PathOf(creatorPrefab), position, rotation, group, initialData);
		}

		static void SendBuffered(int connection, object[] call)
		{
			object[] args = (object[])call[3];
			if ((string)call[1] == "RPC")
			{
				peers[connection].Send("RPC", args);
				return;
			}
			object[] line = new object[args.Length + 1];
			line[0] = args[0];
			line[1] = (int)call[0] == connection ? call[1] : call[2];
			System.Array.Copy(args, 1, line, 2, args.Length - 1);
			peers[connection].Send("INSTANTIATE", line);
		}

		/// <summary>A connection has connected: the server sends it what was instantiated and buffered before it came, and from now on its calls.</summary>
		public static void SendBuffered(int connection)
		{
			lock (peers)
			{
				joined.Add(connection);
				foreach (object[] call in buffered)
					SendBuffered(connection, call);
			}
		}

		/// <summary>A client makes what the server instantiated: INSTANTIATE, view id, prefab, position, initial data.</summary>
		public static GameObject Instantiated(string[] call)
		{
			Vector3 at = new Vector3(P(call[3]), P(call[4]), P(call[5]));
			return Make(call[2], int.Parse(call[1]), at, Quaternion.identity, call.Length > 6 ? call[6..] : new string[0]);
		}

		static GameObject Make(string prefab, int viewID, Vector3 position, Quaternion rotation, string[] data)
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefab), position, rotation);
			NetworkView view = go.GetComponent<NetworkView>();
			view.viewID = viewID;
			view.initialData = data;
			go.SendMessage("uLink_OnNetworkInstantiate", new NetworkMessageInfo { networkView = view }, SendMessageOptions.DontRequireReceiver);
			return go;
		}

		static float P(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>The networked object with that view id (null when there is none).</summary>
		public static GameObject Find(int viewID)
		{
			foreach (NetworkView v in Object.FindObjectsOfType<NetworkView>())
				if (v.viewID == viewID)
					return v.gameObject;
			return null;
		}

		/// <summary>
		/// Carries an RPC (its arguments as sent) to the method of that name on the object's components
		/// whose parameters take them: a Vector3 takes three numbers, a GameObject a view id.
		/// </summary>
		public static void Deliver(GameObject go, string name, string[] args)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name)
						continue;
					List<object> values = new List<object>();
					int at = 0;
					foreach (ParameterInfo p in m.GetParameters())
					{
						System.Type t = p.ParameterType;
						if (t == typeof(Vector3) && at + 3 <= args.Length)
						{
							values.Add(new Vector3(P(args[at]), P(args[at + 1]), P(args[at + 2])));
							at += 3;
						}
						else if (at < args.Length)
						{
							string a = args[at++];
							values.Add(t == typeof(GameObject) ? Find(int.Parse(a)) : t.IsEnum ? System.Enum.Parse(t, a) : System.Convert.ChangeType(a, t, CultureInfo.InvariantCulture));
						}
						else
							at = -1;
					}
					if (at != args.Length)
						continue;
					try
					{
						m.Invoke(b, values.ToArray());
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return;
				}
		}

		/// <summary>The calls that arrived since the last frame; a refused connection, a dropped player and a closed server connection (once its last calls are handed over) are reported.</summary>
		public static List<KeyValuePair<int, string[]>> Receive()
		{
			List<KeyValuePair<int, string[]>> list = new List<KeyValuePair<int, string[]>>();
			if (failed)
			{
				failed = false;
				Report("uLink_OnFailedToConnect", null);
			}
			if (server != null)
			{
				// the calls that came before the connection closed go first, its end on the next frame
				bool closed = !server.Connected;
				foreach (string[] call in server.Service())
					list.Add(new KeyValuePair<int, string[]>(0, call));
				if (closed && list.Count == 0)
					Disconnect();
			}
			List<int> gone = new List<int>();
			lock (peers)
				for (int i = 0; i < peers.Count; i++)
				{
					bool closed = !peers[i].Connected;
					foreach (string[] call in peers[i].Service())
						list.Add(new KeyValuePair<int, string[]>(i, call));
					if (closed && joined.Contains(i) && dropped.Add(i))
						gone.Add(i);
				}
			foreach (int i in gone)
				Report("uLink_OnPlayerDisconnected", new NetworkPlayer { id = i });
			return list;
		}

		/// <summary>uLink's message to every script of the scene.</summary>
		static void Report(string message, object arg)
		{
			HashSet<GameObject> told = new HashSet<GameObject>();
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (told.Add(b.gameObject))
					b.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static void Disconnect()
		{
			if (listener != null)
				listener.Stop();
			listener = null;
			bool wasClient = server != null;
			if (server != null)
				server.Disconnect();
			server = null;
			isClient = false;
			lock (peers)
			{
				foreach (PhotonPeer p in peers)
					p.Disconnect();
				peers.Clear();
				joined.Clear();
				dropped.Clear();
			}
			if (wasClient)
				Report("uLink_OnDisconnectedFromServer", null);
		}
	}
}
