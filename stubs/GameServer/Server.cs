// Stand-in for the game's server: the sockets of the main service, the scene service and the platform sign-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Proto.GameModel;

namespace GameServer
{
    /// <summary>
    /// Listens on 127.0.0.1 (or another loopback address given to Start); a port of 0 picks a free one,
    /// read back from MainPort, ScenePort and HttpPort. Every frame is handled under one lock on Game.
    /// </summary>
    public class Server
    {
        public int MainPort { get; private set; }
        public int ScenePort { get; private set; }
        public int HttpPort { get; private set; }
        public Game Game { get; private set; }

        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<TcpClient> clients = new List<TcpClient>();

        public Server(string dataFile = null)
        {
            Game = new Game(this, TypeData.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "typedata.json")));
        }

        IPAddress host = IPAddress.Loopback;

        public void Start(int mainPort, int scenePort, int httpPort, string hostAddress = "127.0.0.1")
        {
            host = IPAddress.Parse(hostAddress);
            MainPort = Listen(mainPort, c => Serve(c, false));
            ScenePort = Listen(scenePort, c => Serve(c, true));
            HttpPort = Listen(httpPort, SignIn);
            Log("listening on " + host + ": main " + MainPort + ", scene " + ScenePort + ", sign-in " + HttpPort);
        }

        public void Stop()
        {
            lock (listeners)
            {
                foreach (var l in listeners) l.Stop();
                foreach (var c in clients) c.Close();
                listeners.Clear();
                clients.Clear();
            }
        }

        public static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + line);
        }

        int Listen(int port, Action<TcpClient> serve)
        {
            var l = new TcpListener(host, port);
            l.Start();
            lock (listeners) listeners.Add(l);
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var c = l.AcceptTcpClient();
                        lock (listeners) clients.Add(c);
                        new Thread(() => serve(c)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)l.LocalEndpoint).Port;
        }

        /// <summary>
        /// One frame: 4-byte big-endian length of the rest, 2-byte big-endian opcode, protobuf body.
        /// </summary>
        void Serve(TcpClient c, bool isScene)
        {
            var s = new Session(c, isScene);
            try
            {
                var head = new byte[6];
                while (ReadFull(s.Stream, head, 6))
                {
                    int length = (head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]) - 2;
                    short op = (short)(head[4] << 8 | head[5]);
                    var body = new byte[length];
                    if (!ReadFull(s.Stream, body, length))
                        break;
                    lock (Game)
                    {
                        try { Game.Handle(s, op, body); }
                        catch (Exception e) { Log("error in " + op + ": " + e); }
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (Game) Game.Disconnected(s);
            c.Close();
        }

        static bool ReadFull(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// The platform sign-in the login panel asks for:
        /// GET /snapp/tryLogin/{account}/{password}/{key}?time=..&amp;token=..
        /// Rule: the account must be a number and the password at least 6 characters long. The
        /// client reads "status" and, on 1, data.account; otherwise it shows "data" as the message.
        /// </summary>
        void SignIn(TcpClient c)
        {
            using (c)
            {
                var stream = c.GetStream();
                var request = new StringBuilder();
                var buffer = new byte[1024];
                while (!request.ToString().Contains("\r\n\r\n"))
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) return;
                    request.Append(Encoding.UTF8.GetString(buffer, 0, n));
                }
                string path = request.ToString().Split(' ')[1];
                var m = Regex.Match(path, "^/snapp/tryLogin/([^/?]*)/([^/?]*)/");
                string status = "404 Not Found", json = "";
                if (m.Success)
                {
                    string account = Uri.UnescapeDataString(m.Groups[1].Value), password = Uri.UnescapeDataString(m.Groups[2].Value);
                    status = "200 OK";
                    if (!long.TryParse(account, out _))
                        json = "{\"status\":0,\"data\":\"账号必须是数字\"}";
                    else if (password.Length < 6)
                        json = "{\"status\":0,\"data\":\"密码至少6位\"}";
                    else
                        json = "{\"status\":1,\"data\":{\"account\":\"" + account + "\"}}";
                }
                Log("sign-in " + Regex.Replace(path, "^(/snapp/tryLogin/[^/]*/)[^/]*", "$1***") + " -> " + json);
                var body = Encoding.UTF8.GetBytes(json);
                var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }

    /// <summary>
    /// One client socket; Player is set once the main login or the scene login succeeds.
    /// </summary>
    public class Session
    {
        public readonly bool IsScene;
        public readonly NetworkStream Stream;
        public Account Account;
        public Player Player;
        readonly TcpClient client;

        public Session(TcpClient c, bool isScene)
        {
            client = c;
            Stream = c.GetStream();
            IsScene = isScene;
        }

        public void Send(ClientMethod op, ProtoObject po)
        {
            byte[] body = new byte[0];
            if (po != null)
            {
                using (var ms = new MemoryStream())
                {
                    po.WriteTo(ms);
                    body = ms.ToArray();
                }
            }
            int length = body.Length + 2;
            var frame = new byte[length + 4];
            frame[0] = (byte)(length >> 24); frame[1] = (byte)(length >> 16); frame[2] = (byte)(length >> 8); frame[3] = (byte)length;
            frame[4] = (byte)((short)op >> 8); frame[5] = (byte)op;
            Buffer.BlockCopy(body, 0, frame, 6, body.Length);
            try { Stream.Write(frame, 0, frame.Length); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Close()
        {
            client.Close();
        }
    }
}
