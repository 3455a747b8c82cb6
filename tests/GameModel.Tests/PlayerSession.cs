using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameModel.Tests
{
    /// <summary>
    /// The server stand-in on the ports the code names, at TEST_HOST (default 127.0.0.1), shared by the job tests.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public static readonly string Host = Environment.GetEnvironmentVariable("TEST_HOST") ?? "127.0.0.1";
        public readonly GameServer.Server Server = new GameServer.Server();

        public ServerFixture() { Server.Start(2222, 2223, 3000, Host); }

        public void Dispose() { Server.Stop(); }
    }

    [CollectionDefinition("Jobs")]
    public class JobsCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>What the job test classes share: the server state and the wait on it.</summary>
    public abstract class JobTestsBase
    {
        protected readonly GameServer.Game game;

        protected JobTestsBase(ServerFixture fixture) { game = fixture.Server.Game; }

        protected GameServer.Player Character(string name)
        {
            lock (game) return game.Players.Single(x => x.Data.Name == name);
        }

        /// <summary>Waits until the server state meets the condition; fails after 20 s.</summary>
        protected void Until(Func<bool> condition)
        {
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 20; Thread.Sleep(200))
                lock (game)
                    if (condition()) return;
            Assert.Fail("server state not reached");
        }
    }

    /// <summary>
    /// The Player run as a user runs it: commands on its standard input, its output read back.
    /// Its settings point at the test server's host; its persistent data is its own.
    /// </summary>
    public sealed class PlayerSession : IDisposable
    {
        readonly Process process;
        readonly List<string> output = new List<string>();
        readonly string folder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));

        /// <summary>data: the persistent data folder to use instead of a new one (kept after the run); platform: the
        /// RuntimePlatform the Player was built for (LinuxPlayer when null).</summary>
        public PlayerSession(string data = null, string platform = null)
        {
            string assets = Path.Combine(folder, "Assets");
            Directory.CreateDirectory(assets);
            File.WriteAllText(Path.Combine(assets, "settings.txt"), "isTest=true\nVRModel=false\nserverHost=" + ServerFixture.Host + "\n");
            Directory.CreateSymbolicLink(Path.Combine(assets, "StreamingAssets"), UnityEngine.Application.streamingAssetsPath);
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --data \"" + (data ?? Path.Combine(folder, "Data")) + "\"" + (platform != null ? " --platform " + platform : ""))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            start.Environment["UNITY_ASSETS"] = assets;
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            process.BeginOutputReadLine();
        }

        public void Send(params string[] commands)
        {
            foreach (string c in commands) process.StandardInput.WriteLine(c);
        }

        public List<string> Output { get { lock (output) return output.ToList(); } }

        /// <summary>Shows the screen until a line holds all the given parts; fails after the timeout.</summary>
        public string WaitFor(params string[] parts)
        {
            int from = Output.Count;
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 20; )
            {
                Send("wait 0.2", "show");
                Thread.Sleep(300);
                string line = Output.Skip(from).FirstOrDefault(l => parts.All(l.Contains));
                if (line != null) return line;
            }
            Assert.Fail("not shown: " + string.Join(" ", parts) + "\n" + string.Join("\n", Output.Skip(from).Distinct().TakeLast(60)));
            return null;
        }

        /// <summary>Logs in with a new account and creates a character named name: with no home yet, the home editor opens.</summary>
        public void LogInNewCharacter(string account, string name)
        {
            WaitFor("LoginButton");
            Send("type account " + account, "type password 123456", "click LoginButton");
            WaitFor("createButton");
            Send("type nickName " + name, "click createButton");
            WaitFor("EditScenePanel", "createButton");
        }

        /// <summary>A new character creates its home in the editor as it stands and is in it, with MainPanel shown.</summary>
        public void CreateHome(string account, string name)
        {
            LogInNewCharacter(account, name);
            Send("click createButton", "click YesButton");
            WaitFor("roomName", name + "的默认房间");
            WaitFor("MainPanel(Clone)/commonRoot/");
        }

        /// <summary>A Player whose new character is in its new home.</summary>
        public static PlayerSession InNewHome(string account, string name, string platform = null)
        {
            var player = new PlayerSession(null, platform);
            try
            {
                player.CreateHome(account, name);
                return player;
            }
            catch
            {
                player.Dispose();
                throw;
            }
        }

        /// <summary>GM lines typed into TestPanel's console.</summary>
        public void Gm(params string[] lines)
        {
            Send("click showTestButton");
            WaitFor("commandButton");
            foreach (string line in lines)
                Send("type commandInput " + line, "click commandButton");
            Send("click TestPanel(Clone)/closeButton");
        }

        public void Dispose()
        {
            try { Send("quit"); process.WaitForExit(3000); } catch (IOException) { }
            if (!process.HasExited) process.Kill();
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
