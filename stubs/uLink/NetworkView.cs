// Stand-in for uLink's NetworkView (not the real uLink): the id one networked object has on the
// server and every client, the data it was instantiated with, its owner (on the server), and RPC,
// which sends a named call with the object's id over the connection (a client's call reaches the
// server; the server's reaches the clients). A Vector3 goes as its three numbers, a networked
// GameObject as its id.
using System.Collections.Generic;
using UnityEngine;

namespace uLink
{
	public class NetworkView : MonoBehaviour
	{
		public int viewID;
		public string[] initialData = new string[0];
		/// <summary>On the server, the client whose object this is (null for the server's own).</summary>
		public NetworkPlayer owner;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			List<object> all = new List<object> { name, viewID };
			foreach (object a in args)
				if (a is Vector3)
				{
					Vector3 v = (Vector3)a;
					all.Add(v.x);
					all.Add(v.y);
					all.Add(v.z);
				}
				else if (a is GameObject)
					all.Add(((GameObject)a).GetComponent<NetworkView>().viewID);
				else
					all.Add(a);
			Network.SendRPC(mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered, all.ToArray());
		}
	}
}
