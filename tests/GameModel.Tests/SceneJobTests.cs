/*
 * Covers the scene list and its tabs, entering scenes, the home editor, creating and editing
 * homes, and scene settings. Each test drives Player processes and checks the shared server's
 * Scene and Player state under the game lock. Block counts are derived from the shared type data's
 * CreateSceneBlockCount. Component maps decoration icons to component type ids through the same
 * data. Home picks a character's newest scene, and Logged matches whole output lines rather than
 * parts of lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Proto.GameModel;
using Xunit;

namespace GameModel.Tests
{
    /// <summary>
    /// Browse and enter scenes, the home editor, create and edit a home, scene settings (accounts 32000-32999).
    /// </summary>
    [Collection("Jobs")]
    public class SceneJobTests : JobTestsBase
    {
        /// <summary>
        /// The type data is loaded once from the file next to the test binaries. It supplies the
        /// block allowance and the decoration ids.
        /// </summary>
        static readonly TypeGroupData types = GameServer.TypeData.Load(Path.Combine(AppContext.BaseDirectory, "typedata.json")).Group;

        public SceneJobTests(ServerFixture fixture) : base(fixture) { }


        static void OpenSceneList(PlayerSession player)
        {
            player.Send("click showSceneList");
            // The general tab being marked "[x]" shows that the list opened on it.
            player.WaitFor("tabs/generalRoom [x]");
        }

        static void EnterSquare(PlayerSession player)
        {
            OpenSceneList(player);
            player.WaitFor("toggleRootGe/itemPrefab(Clone)/sceneName", "中心广场");
            player.Send("click itemPrefab(Clone)");
            // The roomName line confirms the square was entered, not just listed.
            player.WaitFor("roomName", "中心广场");
        }

        GameServer.Scene Home(string owner)
        {
            // Last picks the newest scene the owner has, such as a second home made from the list.
            lock (game) return game.Scenes.Last(x => x.OwnerName == owner);
        }


        /// <summary>Waits until the player has printed the line (before or after the call); fails after 20 s.</summary>
        static void Logged(PlayerSession player, string line)
        {
            // List.Contains compares whole lines, so the text has to be the exact printed line.
            // The search covers all output, including lines printed before the call.
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 20; Thread.Sleep(200))
                if (player.Output.Contains(line)) return;
            Assert.Fail("not logged: " + line);
        }

        static long Component(string icon)
        {
            return types.SceneComponentTypes.First(x => x.Icon == icon).Id;
        }

        [Fact]
        public void SceneListShowsTheServersScenesByTab()
        {
            using (var player = new PlayerSession())
            {
                player.CreateHome("32101", "十号甲");
                EnterSquare(player);
                player.Send("click homeButton");
                player.WaitFor("roomName", "十号甲的默认房间");
                OpenSceneList(player);
                int pages;
                // Six scenes fit on a page, so this rounds up: 7 main-world scenes give (7 + 5) /
                // 6 = 2 pages.
                lock (game) pages = (game.Scenes.Count(x => x.Type.DimensionType == DimensionType.MainWorld) + 5) / 6;
                player.WaitFor("nowPageMeshPro", "1/" + pages);
                if (pages > 1)
                {
                    player.Send("click rightPage");
                    player.WaitFor("nowPageMeshPro", "2/" + pages);
                }
                player.Send("click myRoom");
                player.WaitFor("toggleRootMy/itemPrefab(Clone)/sceneName", "十号甲的默认房间");
                player.Send("click IsRecentTG");
                // The recent tab shows the square because the square was entered just before.
                player.WaitFor("toggleRootMy/itemPrefab(Clone)/sceneName", "中心广场");
                player.Send("click publicRoom");
                player.WaitFor("toggleRootPublic/itemPrefab(Clone)/sceneName", "怪物森林");
                player.Send("click searchRoom", "type sceneIDInput 十号甲的", "click findRoomBt");
                player.WaitFor("toggleRootGe/itemPrefab(Clone)/sceneName", "十号甲的默认房间");
            }
        }

        [Fact]
        public void ListHomeButtonAndDimensionEnterScenesOverOneSceneSocket()
        {
            using (var player = new PlayerSession())
            {
                player.CreateHome("32102", "十号乙");
                EnterSquare(player);
                player.WaitFor("roomInfo/GoodReputation");
                player.Send("click homeButton");
                player.WaitFor("roomName", "十号乙的默认房间");
                player.WaitFor("roomInfo/showSceneEdit");
                OpenSceneList(player);
                player.Send("click publicRoom");
                player.WaitFor("toggleRootPublic/itemPrefab(Clone)/sceneName", "怪物森林");
                player.Send("click toggleRootPublic/itemPrefab(Clone)");
                player.WaitFor("十号乙/PlayerFightTopHUD(Clone)");
                player.WaitFor("史莱姆/PlayerFightTopHUD(Clone)");
                // Across the square, the home and the dimension, only one connection to port 2223
                // may be logged.
                Assert.Single(player.Output, l => l.StartsWith("connect ") && l.Contains(":2223"));
            }
        }

        [Fact]
        public void SecondPlayerComesAndGoesAndVisitsTheFirstOnesHome()
        {
            using (var first = new PlayerSession())
            using (var second = new PlayerSession())
            {
                first.CreateHome("32103", "十号丙");
                second.CreateHome("32104", "十号丁");
                EnterSquare(first);
                EnterSquare(second);
                second.WaitFor("UI3DRoot/十号丙/");
                first.WaitFor("UI3DRoot/十号丁/");
                second.Send("tap /十号丙");
                second.WaitFor("playerInformationRoot/name", "十号丙");
                second.Send("click VisitButton");
                second.WaitFor("roomName", "十号丙的默认房间");
                long id;
                lock (game) id = game.Players.Single(x => x.Data.Name == "十号丁").Data.Id;
                // When the visitor leaves the square, the first player's log shows its actor being
                // removed.
                Logged(first, "RemoveActor " + id);
            }
        }

        [Fact]
        public void HomeEditorSpendsTheBlockAllowanceAndCreatesTheHome()
        {
            int all = types.GameConfig.CreateSceneBlockCount;
            using (var player = new PlayerSession())
            {
                player.LogInNewCharacter("32105", "十号戊");
                // The editor starts with 4 blocks in use. With an allowance of 20 it shows
                // "16/20", and after two more taps "14/20", leaving 6 blocks in the home.
                player.WaitFor("NumLabel", (all - 4) + "/" + all);
                player.Send("tap cube_6_4", "tap cube_6_5");
                player.WaitFor("NumLabel", (all - 6) + "/" + all);
                player.Send("click createButton", "type NameInput 戊的小屋", "click YesButton");
                player.WaitFor("roomName", "戊的小屋");
                var home = Home("十号戊");
                lock (game)
                {
                    Assert.Equal(6, home.Blocks.Count);
                    Assert.Equal(all - 6, home.AvailableBlockCount);
                }
            }
        }

        [Fact]
        public void HomeCreatedFromTheListOpensTheEditorAndBecomesTheDefault()
        {
            using (var player = new PlayerSession())
            {
                player.CreateHome("32106", "十号己");
                OpenSceneList(player);
                player.Send("click myRoom");
                player.WaitFor("toggleRootMy/itemPrefab(Clone)/sceneName", "十号己的默认房间");
                player.Send("click createRoom", "click MessageBoxRoot/YesButton");
                // A home created from the list shows all/all in the editor, where all is the
                // allowance minus 4.
                int all = types.GameConfig.CreateSceneBlockCount - 4;
                player.WaitFor("EditScenePanel", "NumLabel", all + "/" + all);
                player.Send("click PageOneRoot/backButton");
                // Backing out of the editor still creates the home, with "2" added to the default
                // name.
                player.WaitFor("roomName", "十号己的默认房间2");
                player.Send("click SetdefaultScene");
                // Until holds the game lock and Home locks it again, which Monitor allows on the
                // same thread.
                Until(() => game.Players.Single(x => x.Data.Name == "十号己").DefaultScene == Home("十号己").Id);
            }
            using (var player = new PlayerSession())
            {
                player.WaitFor("LoginButton");
                player.Send("type account 32106", "type password 123456", "click LoginButton");
                // Logging in again on the same account goes straight to the new default home,
                // without the editor.
                player.WaitFor("roomName", "十号己的默认房间2");
            }
        }

        [Fact]
        public void LayoutAndDecorationAreStoredAndTheNextEntryShowsThem()
        {
            // With all = allowance − 4, the editor first shows all/all. One tap shows (all −
            // 1)/all, and the saved home has 5 blocks. On re-entry the label reads (all − 1)/(all
            // − 1), taken from the stored available count.
            int all = types.GameConfig.CreateSceneBlockCount - 4;
            using (var player = new PlayerSession())
            {
                player.CreateHome("32107", "十号庚");
                var home = Home("十号庚");
                player.Send("click SettingButton");
                player.WaitFor("NumLabel", all + "/" + all);
                player.Send("tap cube_6_4");
                player.WaitFor("NumLabel", (all - 1) + "/" + all);
                player.Send("click createButton");
                Until(() => home.Blocks.Count == 5 && home.AvailableBlockCount == all - 1);
                player.Send("click SettingButton");
                player.WaitFor("PageOneRoot/decorateButton");
                player.Send("click decorateButton", "click Wall02", "click Floor02", "click Sky02", "click ReturnButton", "click backButton");
                // Each decoration counts as stored once a component of that icon's type id is in
                // the home.
                Until(() => new[] { "Wall02", "Floor02", "Sky02" }.All(icon => home.Components.Any(c => c.Type == Component(icon))));
                EnterSquare(player);
                player.Send("click homeButton");
                player.WaitFor("roomName", "十号庚的默认房间");
                player.Send("click SettingButton");
                player.WaitFor("NumLabel", (all - 1) + "/" + (all - 1));
            }
        }

        [Fact]
        public void SceneSettingsSpeakPermissionAndFavouriteAreSavedAndShown()
        {
            using (var player = new PlayerSession())
            {
                player.CreateHome("32108", "十号辛");
                var home = Home("十号辛");
                player.Send("click showSceneEdit");
                player.WaitFor("SceneNameSet", "十号辛的默认房间");
                // Choosing PassWord sets the Password rule, and dragging CanShowSign left turns it
                // off, as the asserts below show.
                player.Send("type SceneNameSet 辛的花园", "click PassWord", "type PassWordSet 1234", "type MaxPlayer 5", "drag CanShowSign -300 0", "click SaveSet");
                player.WaitFor("roomName", "辛的花园");
                lock (game)
                {
                    Assert.Equal(SceneEnterRule.Password, home.Setting.EnterRule);
                    Assert.Equal("1234", home.Setting.Password);
                    Assert.False(home.Setting.CanShowSign);
                    Assert.Equal(5, home.Setting.MaxPlayer);
                }
                player.WaitFor("ShowSpeakPanelBT");
                player.Send("click ShowSignPanelBT");
                // Player prints "no active object" for a hidden button. With signs off the sign
                // button is hidden, and with speaking off the speak button is hidden too.
                player.WaitFor("no active object ShowSignPanelBT");
                player.Send("click CanSpeakButton");
                Until(() => !home.Rule.CanSpeak);
                player.Send("wait 1", "click ShowSpeakPanelBT");
                player.WaitFor("no active object ShowSpeakPanelBT");
                EnterSquare(player);
                // Rating the square adds it to the favourites tab, which shows it next.
                player.Send("click GoodReputation");
                OpenSceneList(player);
                player.Send("click myRoom", "click IsCollectTG");
                player.WaitFor("toggleRootMy/itemPrefab(Clone)/sceneName", "中心广场");
            }
        }

        [Fact]
        public void PasswordAndLockKeepVisitorsOut()
        {
            using (var owner = new PlayerSession())
            using (var visitor = new PlayerSession())
            {
                owner.CreateHome("32109", "十号壬");
                var home = Home("十号壬");
                owner.Send("click showSceneEdit");
                owner.WaitFor("SceneNameSet", "十号壬的默认房间");
                owner.Send("click PassWord", "type PassWordSet 4321", "click SaveSet");
                Until(() => home.Setting.EnterRule == SceneEnterRule.Password);
                visitor.CreateHome("32110", "十号癸");
                OpenSceneList(visitor);
                visitor.Send("click searchRoom", "click owerNameType", "type sceneIDInput 十号壬", "click findRoomBt");
                visitor.WaitFor("toggleRootGe/itemPrefab(Clone)/sceneName", "十号壬的默认房间");
                // Entering without the password brings up a message, and the test waits until its
                // ok button is gone.
                visitor.Send("click toggleRootGe/itemPrefab(Clone)", "click enter", "wait 1", "click okButton");
                visitor.WaitFor("no active object okButton");
                visitor.Send("type PasswordInput 9999", "click enter");
                visitor.WaitFor("message", "密码错误");
                visitor.Send("click okButton", "click toggleRootGe/itemPrefab(Clone)", "type PasswordInput 4321", "click enter");
                visitor.WaitFor("roomName", "十号壬的默认房间");
                // Switching the rule to Lock means the visitor's next try only opens the message
                // root and no longer enters.
                owner.Send("click Lock", "click SaveSet");
                Until(() => home.Setting.EnterRule == SceneEnterRule.Lock);
                OpenSceneList(visitor);
                visitor.Send("click lockOnRoot", "click searchRoom", "type sceneIDInput 十号壬", "click findRoomBt");
                visitor.WaitFor("toggleRootGe/itemPrefab(Clone)/sceneName", "十号壬的默认房间");
                visitor.Send("click toggleRootGe/itemPrefab(Clone)");
                visitor.WaitFor("MesssageRoot/CloseMessageRoot");
            }
        }
    }
}
