using System;
using System.Net;
using System.Net.Sockets;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    [Collection("engine")]
    public class NetTests
    {
        readonly ITestOutputHelper output;

        public NetTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        static string last;

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A lobby stand-in on a free port, and a player whose tutorial is done, in the main menu.</summary>
        static LobbyServer StartInMenu()
        {
            int port = FreePort();
            var lobby = new LobbyServer(port, port + 1);
            lobby.Start();
            Environment.SetEnvironmentVariable("LOBBY_PORT", port.ToString());
            string dir = PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
            PlayerPrefs.Save();
            PlayerRun.Restart(dir);
            last = Program.Run("wait 8");
            return lobby;
        }

        [Fact]
        public void Scratch()
        {
            LobbyServer lobby = StartInMenu();
            try
            {
                output.WriteLine(last);
                string o = Program.Run("screen");
                output.WriteLine(o);
                o = Program.Run("tap MultiplayerButton");
                output.WriteLine(o);
                o = Program.Run("tap LoginConnectButton");
                output.WriteLine(o);
                o = Program.Run("wait 1");
                output.WriteLine(o);
                o = Program.Run("tap MPPlayNowButton");
                output.WriteLine(o);
                o = Program.Run("wait 1");
                output.WriteLine(o);
            }
            finally
            {
                lobby.Stop();
            }
        }
    }
}
