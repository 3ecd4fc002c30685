// Stand-in for uLink's NetworkView (not the real uLink): the id one networked object has on the
// server and every client, and RPC, which sends a named call with the object's id over the
// connection (a client's call reaches the server; the server's reaches the clients).
using UnityEngine;

namespace uLink
{
	public class NetworkView : MonoBehaviour
	{
		public int viewID;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			object[] all = new object[args.Length + 2];
			all[0] = name;
			all[1] = viewID;
			args.CopyTo(all, 2);
			Network.Send("RPC", all);
		}
	}
}
