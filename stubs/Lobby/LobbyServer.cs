// Stands in for the game's lobby server (not the real one): listens on 127.0.0.1 only. It accepts
// the login, reports each account's free matches and multiplayer access, puts the players who queue
// into a room of six slots (a player's photon id is the slot), forms the teams from the players who
// join, and once both teams are equal in size and every player is ready hands over the game
// server's address. Accounts live as long as the process.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;

public class LobbyServer
{
    /// <summary>Free matches of a new account (LobbyClient.cs: freeMatchesRemaining = 10).</summary>
    public const int FREE_MATCHES = 10;
    /// <summary>Crystal price of a match once the free ones are spent.</summary>
    public const int MATCH_PRICE = 10;
    public const int ROOM_SIZE = 6;
    public const int TEAM_SIZE = 3;
    const byte BLUE = 1, RED = 2;

    public class Account
    {
        public int freeMatches = FREE_MATCHES;
        public DateTime expire = new DateTime(1, 1, 1);
    }

    class Player
    {
        public PhotonPeer peer;
        public string account;
        public Room room;
        public byte photonId;
        public byte team;
        public int hero = -1;
        public int skin;
        public bool ready;
    }

    class Room
    {
        public string name;
        public Player[] slots = new Player[ROOM_SIZE];
        public bool started;
    }

    /// <summary>The port served; 0 asks the system for a free one, which Start puts here.</summary>
    public int port;
    public string gameServerHost = "127.0.0.1";
    public int gameServerPort;

    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly List<Player> players = new List<Player>();
    readonly List<Room> rooms = new List<Room>();
    readonly object sync = new object();
    TcpListener listener;
    volatile bool running;
    int roomCount;

    public LobbyServer(int port, int gameServerPort)
    {
        this.port = port;
        this.gameServerPort = gameServerPort;
    }

    /// <summary>The lobby as a command: serves 127.0.0.1:port (game server on port + 1) until stdin says quit or closes.</summary>
    public static int Run(int port)
    {
        LobbyServer lobby = new LobbyServer(port, port + 1);
        lobby.Start();
        Console.WriteLine("[lobby] listening on 127.0.0.1:" + port + "; game server 127.0.0.1:" + lobby.gameServerPort);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
        }
        lobby.Stop();
        return 0;
    }

    public void Start()
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        running = true;
        new Thread(AcceptLoop) { IsBackground = true }.Start();
        new Thread(ServiceLoop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        running = false;
        listener.Stop();
        lock (sync)
        {
            foreach (Player p in players)
                p.peer.Disconnect();
            players.Clear();
        }
    }

    /// <summary>The account's record (made on first use), for the host and tests.</summary>
    public Account GetAccount(string accountID)
    {
        lock (sync)
        {
            Account a;
            if (!accounts.TryGetValue(accountID, out a))
            {
                a = new Account();
                accounts[accountID] = a;
            }
            return a;
        }
    }

    void AcceptLoop()
    {
        while (running)
        {
            TcpClient c;
            try
            {
                c = listener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            PhotonPeer peer = new PhotonPeer();
            peer.Attach(c);
            lock (sync)
                players.Add(new Player { peer = peer });
        }
    }

    void ServiceLoop()
    {
        while (running)
        {
            lock (sync)
            {
                foreach (Player p in players.ToArray())
                {
                    foreach (string[] call in p.peer.Service())
                        Handle(p, call);
                    if (!p.peer.Connected)
                    {
                        Leave(p);
                        players.Remove(p);
                    }
                }
            }
            Thread.Sleep(5);
        }
    }

    void Handle(Player p, string[] call)
    {
        switch (call[0])
        {
            case "LOGIN":
                p.account = call[1];
                Account a = GetAccount(p.account);
                p.peer.Send("LOGIN_OK", a.freeMatches, MATCH_PRICE, a.expire.Ticks, DateTime.UtcNow.Ticks);
                break;
            case "QUEUE":
                if (p.account != null && p.room == null)
                    Join(p);
                break;
            case "LEAVE":
                Leave(p);
                break;
            case "TEAM":
                SetTeam(p, byte.Parse(call[1]));
                break;
            case "HERO":
                SetHero(p, int.Parse(call[1]));
                break;
            case "SKIN":
                p.skin = int.Parse(call[1]);
                break;
            case "READY":
                if (p.room != null && p.team != 0 && p.hero >= 0)
                {
                    p.ready = true;
                    TryStart(p.room);
                }
                break;
            case "EXPIRE":
                if (p.account != null)
                {
                    Account acc = GetAccount(p.account);
                    TimeSpan days = TimeSpan.FromDays(int.Parse(call[1]));
                    acc.expire = acc.expire <= DateTime.UtcNow ? DateTime.UtcNow.Add(days) : acc.expire.Add(days);
                }
                break;
        }
    }

    void Join(Player p)
    {
        Room room = rooms.Find(r => !r.started && Array.IndexOf(r.slots, null) >= 0);
        if (room == null)
        {
            room = new Room { name = "room" + (++roomCount) };
            rooms.Add(room);
        }
        byte slot = (byte)Array.IndexOf(room.slots, null);
        room.slots[slot] = p;
        p.room = room;
        p.photonId = slot;
        p.team = 0;
        p.hero = -1;
        p.ready = false;

        p.peer.Send("MATCH", room.name, slot);
        foreach (Player o in room.slots)
        {
            if (o == null)
                continue;
            p.peer.Send("JOINED", o.photonId, o.account);
            if (o != p)
            {
                o.peer.Send("JOINED", p.photonId, p.account);
                if (o.team != 0)
                    p.peer.Send("TEAM", o.photonId, o.team);
                if (o.hero >= 0)
                    p.peer.Send("HERO", o.photonId, o.hero);
            }
        }
    }

    void Leave(Player p)
    {
        Room room = p.room;
        if (room == null)
            return;
        room.slots[p.photonId] = null;
        p.room = null;
        p.ready = false;
        Broadcast(room, "LEFT", p.photonId);
        if (Array.TrueForAll(room.slots, s => s == null))
            rooms.Remove(room);
    }

    int TeamCount(Room room, byte team)
    {
        int n = 0;
        foreach (Player o in room.slots)
            if (o != null && o.team == team)
                n++;
        return n;
    }

    /// <summary>A team takes at most three players; a switch frees the hero the player had.</summary>
    void SetTeam(Player p, byte team)
    {
        if (p.room == null || p.room.started || (team != BLUE && team != RED) || p.team == team)
            return;
        if (TeamCount(p.room, team) >= TEAM_SIZE)
        {
            p.peer.Send("ERROR", "team full");
            return;
        }
        p.team = team;
        p.hero = -1;
        p.ready = false;
        Broadcast(p.room, "TEAM", p.photonId, team);
    }

    /// <summary>A hero is taken once per team: a teammate's hero is refused.</summary>
    void SetHero(Player p, int hero)
    {
        if (p.room == null || p.room.started || p.team == 0)
            return;
        foreach (Player o in p.room.slots)
        {
            if (o != null && o != p && o.team == p.team && o.hero == hero)
            {
                p.peer.Send("HERO_TAKEN", hero);
                return;
            }
        }
        p.hero = hero;
        Broadcast(p.room, "HERO", p.photonId, hero);
    }

    /// <summary>
    /// The match starts when every player in the room is ready and the teams are equal and not
    /// empty. A player without access spends one free match.
    /// </summary>
    void TryStart(Room room)
    {
        int blue = TeamCount(room, BLUE), red = TeamCount(room, RED);
        if (blue == 0 || blue != red)
            return;
        foreach (Player o in room.slots)
            if (o != null && !o.ready)
                return;
        room.started = true;
        DateTime now = DateTime.UtcNow;
        foreach (Player o in room.slots)
        {
            if (o == null)
                continue;
            Account a = GetAccount(o.account);
            if (a.expire <= now && a.freeMatches > 0)
                a.freeMatches--;
        }
        foreach (Player o in room.slots)
        {
            if (o == null)
                continue;
            foreach (Player m in room.slots)
                if (m != null)
                    o.peer.Send("PLAYER", m.photonId, m.account, m.team, m.hero, m.skin);
            o.peer.Send("GAME", gameServerHost, gameServerPort);
        }
    }

    void Broadcast(Room room, string call, params object[] args)
    {
        foreach (Player o in room.slots)
            if (o != null)
                o.peer.Send(call, args);
    }
}
