// Stand-in for Photon's client peer (not the real library): a connection to the lobby stand-in
// (stubs/Lobby) on this machine only. A call is one line of tab-separated fields; Service hands
// over the calls that arrived since the last frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        TcpClient client;
        StreamWriter writer;
        readonly Queue<string[]> received = new Queue<string[]>();
        volatile bool connected;

        public bool Connected
        {
            get { return connected; }
        }

        /// <summary>Connects to host:port; only loopback addresses are accepted. False when nothing answers.</summary>
        public bool Connect(string host, int port)
        {
            Disconnect();
            IPAddress address;
            if (host == "localhost")
                address = IPAddress.Loopback;
            else if (!IPAddress.TryParse(host, out address) || !IPAddress.IsLoopback(address))
                return false;
            try
            {
                client = new TcpClient();
                client.Connect(address, port);
            }
            catch (SocketException)
            {
                client = null;
                return false;
            }
            Attach(client);
            return true;
        }

        internal void Attach(TcpClient c)
        {
            client = c;
            client.NoDelay = true;
            writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            connected = true;
            StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
            Thread t = new Thread(() => ReadLoop(c, reader)) { IsBackground = true };
            t.Start();
        }

        /// <summary>Queues the lines of connection c; its end closes the peer only while c is still the peer's connection.</summary>
        void ReadLoop(TcpClient c, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (received)
                        received.Enqueue(line.Split('\t'));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            if (client == c)
                connected = false;
        }

        /// <summary>Sends one call: its name and arguments.</summary>
        public void Send(string call, params object[] args)
        {
            if (!connected)
                return;
            string line = Encode(call, args);
            try
            {
                lock (writer)
                    writer.WriteLine(line);
            }
            catch (IOException)
            {
                connected = false;
            }
            catch (ObjectDisposedException)
            {
                connected = false;
            }
        }

        /// <summary>The calls received since the last Service, oldest first.</summary>
        public List<string[]> Service()
        {
            List<string[]> list = new List<string[]>();
            lock (received)
            {
                while (received.Count > 0)
                    list.Add(received.Dequeue());
            }
            return list;
        }

        public void Disconnect()
        {
            connected = false;
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        public static string Encode(string call, object[] args)
        {
            StringBuilder b = new StringBuilder(call);
            foreach (object a in args)
            {
                b.Append('\t');
                b.Append(Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture).Replace('\t', ' ').Replace('\n', ' '));
            }
            return b.ToString();
        }
    }
}
