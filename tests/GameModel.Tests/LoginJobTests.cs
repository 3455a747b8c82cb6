/*
 * Runs a separate Player process through the login screens against the shared test server, and
 * checks both its printed screen lines and the server's game state. Each test types commands into
 * a PlayerSession and blocks on WaitFor until an expected line appears. Tests that look at server
 * characters read game.Players under lock (game). Two tests use a second session on the same
 * account to see what the first one left behind.
 */
using System;
using System.IO;
using System.Linq;
using Proto.GameModel;
using Xunit;

namespace GameModel.Tests
{
    /// <summary>
    /// Log in, platform log-in, create a character, enter the game, return to login (accounts 31000-31999).
    /// </summary>
    [Collection("Jobs")]
    public class LoginJobTests
    {
        /// <summary>
        /// Server state from the collection-wide fixture; read only inside lock (game), the same
        /// lock JobTestsBase uses.
        /// </summary>
        readonly GameServer.Game game;

        public LoginJobTests(ServerFixture fixture) { game = fixture.Server.Game; }

        /// <summary>
        /// Waits until LoginButton is shown, so the typed account, the password and the click reach
        /// the login panel.
        /// </summary>
        static void LogIn(PlayerSession player, string account, string password)
        {
            player.WaitFor("LoginButton");
            player.Send("type account " + account, "type password " + password, "click LoginButton");
        }

        [Fact]
        public void WrongPasswordShowsServerMessage()
        {
            using (var player = new PlayerSession())
            {
                // Reaching createButton with 123456 shows the account exists, so the second
                // session's different password fails against a known account.
                LogIn(player, "31002", "123456");
                player.WaitFor("createButton");
            }
            using (var player = new PlayerSession())
            {
                LogIn(player, "31002", "654321");
                player.WaitFor("message", "密码错误");
            }
        }

        [Fact]
        public void PlatformLoginSignsInThenLogsIn()
        {
            using (var player = new PlayerSession())
            {
                player.WaitFor("LoginButton");
                // Switches the panel to platform login before the credentials are typed.
                player.Send("click platformLogin");
                // A "/" in the password stays part of it on the way to the sign-in.
                LogIn(player, "31003", "123/456");
                player.WaitFor("NewCharacterPanel", "createButton");
                // Output holds every line printed so far, so this shows the platform sign-in was
                // really attempted.
                Assert.Contains("try PlatformLogin", player.Output);
            }
        }

        [Fact]
        public void PlatformRefusalShowsItsMessage()
        {
            using (var player = new PlayerSession())
            {
                player.WaitFor("LoginButton");
                player.Send("click platformLogin");
                LogIn(player, "31004", "12345");
                player.WaitFor("message", "密码至少6位");
                Assert.DoesNotContain("try PlatformLogin", player.Output);
            }
        }

        [Fact]
        public void CreateCharacterEntersGameWithTheChoices()
        {
            using (var player = new PlayerSession())
            {
                LogIn(player, "31005", "123456");
                player.WaitFor("createButton");
                player.Send("click male", "click RandomName", "click SkinColorList/skinSelectItemRoot(Clone)/skinSelectItem");
                player.WaitFor("----->>0");
                // The name is taken between the first two quotes, e.g. nickName "abc" gives abc.
                string line = player.WaitFor("nickName \"");
                string name = line.Split('"')[1];
                player.Send("click createButton");
                player.WaitFor("EditScenePanel", "createButton");
                GameServer.Player p;
                // Single throws unless exactly one character on the shared server has this random
                // name.
                lock (game) p = game.Players.Single(x => x.Data.Name == name);
                Assert.Equal((int)Gender.男, p.Data.Gender);
                Assert.Equal(0, p.Avatar.SkinColor);
                Assert.NotEmpty(p.Avatar.TempEquips);
            }
        }

        [Fact]
        public void KnownAccountEntersItsHomeDirectly()
        {
            using (var player = new PlayerSession())
            {
                player.LogInNewCharacter("31006", "九号六");
                // Accepts the home as the editor stands; the room name, character name and coin
                // lines then show the player inside the new home.
                player.Send("click createButton", "click YesButton");
                player.WaitFor("roomName", "九号六的默认房间");
                player.WaitFor("nameRoot/name", "九号六");
                player.WaitFor("headRoot/Coin", "1000");
            }
            using (var player = new PlayerSession())
            {
                // A second session on the same account skips character creation and lands straight
                // in the saved home.
                LogIn(player, "31006", "123456");
                player.WaitFor("roomName", "九号六的默认房间");
            }
        }

        [Fact]
        public void DisconnectReturnsToLogin()
        {
            using (var first = new PlayerSession())
            using (var second = new PlayerSession())
            {
                first.LogInNewCharacter("31007", "九号七");
                // The second login on 31007 is expected to push a message to the first session,
                // whose okButton then returns it to LoginPanel.
                LogIn(second, "31007", "123456");
                first.WaitFor("message", "账号在别处登录");
                first.Send("click okButton");
                first.WaitFor("LoginPanel", "LoginButton");
            }
        }

        [Fact]
        public void EmptyAccountShowsMessageAndSendsNothing()
        {
            using (var player = new PlayerSession())
            {
                player.WaitFor("loginRoot/serverSelectButton/server", "内测区");
                player.WaitFor("loginRoot/password", "123456");
                // Nothing follows the space, so the account field is emptied while the password
                // keeps its preset value.
                player.Send("type account ", "click LoginButton");
                player.WaitFor("message", "账号或者密码为空!");
                // After two clicks, no okButton may remain active, so the dialog must close on the
                // first click.
                player.Send("click okButton", "click okButton");
                player.WaitFor("no active object okButton");
                // No "connect " line means the empty account never reached the network.
                Assert.DoesNotContain(player.Output, l => l.StartsWith("connect ") || l.Contains("Exception"));
            }
        }

        [Fact]
        public void TypeDataCacheLoadsOnNextStart()
        {
            // A data folder shared by both sessions; PlayerSession keeps a passed-in folder, so
            // the finally block deletes it.
            string data = Path.Combine(Path.GetTempPath(), "player-data-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var player = new PlayerSession(data))
                {
                    LogIn(player, "31008", "123456");
                    player.WaitFor("createButton");
                    Assert.Contains(player.Output, l => l.StartsWith("TypeVersion="));
                }
                using (var player = new PlayerSession(data))
                {
                    // The account comes back prefilled from the shared data folder.
                    player.WaitFor("loginRoot/account", "31008");
                    player.Send("click LoginButton");
                    player.WaitFor("NewCharacterPanel", "createButton");
                    player.Send("type nickName 九号八", "click createButton");
                    player.WaitFor("EditScenePanel", "createButton");
                    Assert.DoesNotContain(player.Output, l => l.StartsWith("TypeVersion="));
                }
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }
    }
}
