using System;
using System.Globalization;
using System.Linq;
using Proto.GameModel;
using Xunit;

namespace GameModel.Tests
{
    /// <summary>
    /// Jobs inside a scene: move, rotate, fly and walk; chat; signature (accounts 33000-33999). The square is
    /// the first scene of the list; a second Player in it sees what the first one does.
    /// </summary>
    [Collection("Jobs")]
    public class InSceneJobTests : JobTestsBase
    {

        public InSceneJobTests(ServerFixture fixture) : base(fixture) { }

        /// <summary>From its new home to the square, the first scene of the list.</summary>
        static PlayerSession InSquare(string account, string name, string platform = null)
        {
            var player = PlayerSession.InNewHome(account, name, platform);
            try
            {
                player.Send("click showSceneList");
                player.WaitFor("toggleRootGe/itemPrefab(Clone)/sceneName", "中心广场");
                player.Send("click itemPrefab(Clone)");
                player.WaitFor("roomName", "中心广场");
                return player;
            }
            catch
            {
                player.Dispose();
                throw;
            }
        }



        static string At(float v) { return v.ToString("0.0", CultureInfo.InvariantCulture); }

        [Fact]
        public void TapOnGroundWalksThereAndOthersSeeItFollow()
        {
            using (var watcher = InSquare("33101", "十一甲"))
            using (var walker = InSquare("33102", "十一乙"))
            {
                watcher.WaitFor("UI3DRoot/十一乙/", "name");
                var p = Character("十一乙");

                // A tap on the ground under oneself finds no way: the actor turns to the point (from the middle of
                // the entrance cell to the grid's centre, 225 degrees), and the server keeps the turn.
                walker.Send("tap terrain");
                Until(() => Math.Abs(p.Actor.Transform.Rotation.Y - 0.924f) < 0.01f);

                Vector3Data start;
                lock (game) start = p.Actor.Transform.Position;
                walker.Send("tap 700 250");
                Until(() => p.Actor.Transform.Position.Z != start.Z && p.Actor.MoveStatusData.Status == MoveStatus.Idle);
                Vector3Data end;
                lock (game) end = p.Actor.Transform.Position;
                watcher.WaitFor("UI3DRoot/十一乙/", "\"十一乙\" at (" + At(end.X) + ", ", ", " + At(end.Z) + ")");
            }
        }

        [Fact]
        public void KeysAndJoystickWalkInTheForest()
        {
            using (var player = PlayerSession.InNewHome("33111", "十一丙"))
            {
                player.Send("click showSceneList", "wait 1", "click publicRoom");
                player.WaitFor("toggleRootPublic/itemPrefab(Clone)/sceneName", "怪物森林");
                player.Send("click toggleRootPublic/itemPrefab(Clone)");
                player.WaitFor("FightMainPanel(Clone)/AllRoot/NormalAttack");
                var p = Character("十一丙");
                float z = 0;
                Until(() => (z = p.Actor.Transform.Position.Z) != 0);
                player.Send("key W 1");
                Until(() => p.Actor.Transform.Position.Z < z - 1 && p.Actor.MoveStatusData.Status == MoveStatus.Idle);
                lock (game) z = p.Actor.Transform.Position.Z;
                player.Send("drag Joystick(Clone) 0 60");
                Until(() => p.Actor.Transform.Position.Z < z - 0.1f);
            }
        }

        /// <summary>Without wings the walk and fly buttons only swap; with wings put on they fly and land.</summary>
        [Fact]
        public void FlyAndWalkButtonsNeedWings()
        {
            using (var player = PlayerSession.InNewHome("33121", "十一丁"))
            {
                var p = Character("十一丁");
                player.Send("click WalkBt");
                player.WaitFor("commonRoot/FlyBt [button]");
                lock (game) Assert.Equal(ActionStatus.Move, p.Actor.ActionStatusData.Status);

                player.Send("click showTestButton", "wait 1", "type commandInput AddProp 30040 1", "click commandButton");
                Until(() => p.Equips.Values.Any(x => x.Type == 30040));
                player.Send("click TestPanel(Clone)/closeButton", "click DressButton", "wait 1", "click Wing");
                player.WaitFor("ClothingName", "天使之翼");
                player.Send("click ClothingBack", "wait 1", "click clothingSave", "wait 1", "click goMain");
                Until(() => p.Avatar.Equips.Count > 0);
                player.Send("click FlyBt");
                Until(() => p.Actor.ActionStatusData.Status == ActionStatus.Fly && p.Actor.MoveStatusData.Status == MoveStatus.FlyIdle);
                player.WaitFor("commonRoot/WalkBt [button]");
                player.Send("click WalkBt");
                Until(() => p.Actor.ActionStatusData.Status == ActionStatus.Move && p.Actor.MoveStatusData.Status == MoveStatus.Idle);
            }
        }

        /// <summary>Scene chat goes to the scene, world chat to everyone: both show in the chat list, scene chat
        /// also above the speaker.</summary>
        [Fact]
        public void ChatShowsWithTheSpeakersNameToOthers()
        {
            using (var listener = InSquare("33131", "十一戊"))
            using (var speaker = InSquare("33132", "十一己"))
            {
                speaker.Send("click ShowSpeakPanelBT", "wait 1", "type inputText 大家好", "click sendMessageBT");
                listener.WaitFor("MainShowGridRoot/MainMessagePrefab(Clone)/proText", "[十一己]:", "大家好");
                listener.WaitFor("UI3DRoot/十一己/HUDSpeakItemPrefab(Clone)/message2/proText2 \"大家好\"");
                speaker.WaitFor("speakGridRoot/SpeakItem/message/proText \"大家好\"");

                speaker.Send("wait 3.5", "click worldToggle", "type inputText 世界你好", "click sendMessageBT");
                listener.WaitFor("MainShowGridRoot/MainMessagePrefab(Clone)/proText", "[十一己]:", "世界你好");
            }
        }

        /// <summary>The chat panel sends no empty message, and none while the channel cools down.</summary>
        [Fact]
        public void ChatPanelRefusesEmptyAndCoolingMessages()
        {
            using (var player = InSquare("33141", "十一庚"))
            {
                player.Send("click ShowSpeakPanelBT", "wait 1", "click sendMessageBT", "type inputText 太快了", "click sendMessageBT");
                player.WaitFor("NoSpaekText", "发言冷却中");
                player.Send("wait 3", "type inputText 现在可以", "click sendMessageBT");
                player.WaitFor("MainShowGridRoot/MainMessagePrefab(Clone)/proText", "现在可以");
                Assert.Single(player.Output.Where(x => x.Contains("MainMessagePrefab(Clone)/proText")).Distinct());
            }
        }

        /// <summary>On a phone the quick-message button opens the one-line chat input; an empty line is not sent.</summary>
        [Fact]
        public void QuickChatOnPhoneSpeaksInScene()
        {
            using (var player = InSquare("33151", "十一辛", "IPhonePlayer"))
            {
                player.Send("click QuickMessageBt");
                player.WaitFor("IphoneRoot/SendButton");
                player.Send("click SendButton", "click QuickMessageBt", "wait 1", "type InputForIphone 你好呀", "click SendButton");
                player.WaitFor("UI3DRoot/十一辛/HUDSpeakItemPrefab(Clone)/message2/proText2 \"你好呀\"");
                Assert.Single(player.Output.Where(x => x.Contains("MainMessagePrefab(Clone)/proText")).Distinct());
            }
        }

        /// <summary>A signature set shows above the actor to everyone in the scene; clearing it sends an empty one.</summary>
        [Fact]
        public void SignatureShowsAboveTheActor()
        {
            using (var watcher = InSquare("33161", "十一壬"))
            using (var player = InSquare("33162", "十一癸"))
            {
                player.Send("click ShowSignPanelBT", "wait 1", "type InputForSign 今天很开心", "click signOKBT");
                watcher.WaitFor("UI3DRoot/十一癸/PlayerCommonTopHUD(Clone)/signRoot/signText \"今天很开心\"");
                player.WaitFor("UI3DRoot/十一癸/PlayerCommonTopHUD(Clone)/signRoot/signText \"今天很开心\"");
                var p = Character("十一癸");
                player.Send("click ShowSignPanelBT", "wait 1", "click signCancelBT");
                Until(() => p.Sign == "");
            }
        }
    }
}
