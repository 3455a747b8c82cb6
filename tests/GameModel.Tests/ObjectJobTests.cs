/*
 * Drives real client sessions against the shared server and checks results twice: in the client's
 * printed output through WaitFor, and in the server's game model, read under lock (game) or waited
 * on with Until. The helpers build on one another: DragIn opens the furniture tab and drags a
 * stack's icon, PlaceBed adds a move and a confirm, Home and Stack find the owner's scene and a
 * stack id by type, and FireWarriorInForest activates a role card before EnterForest. Tests that
 * need a fresh login close the first session and open another for the same account with BackHome.
 * Every test uses an account no other test here uses.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace GameModel.Tests
{
    /// <summary>
    /// Jobs with objects: placing furniture, boxes and keys, crafting and smelting, the synthesis game, lottery
    /// and equip colour, fights, the GM test panel (accounts 35000-35999). A drag from the furniture list of a
    /// fresh session lands on the same cells each time (the camera turns only by the drags before it).
    /// </summary>
    [Collection("Jobs")]
    public class ObjectJobTests : JobTestsBase
    {

        public ObjectJobTests(ServerFixture fixture) : base(fixture) { }


        /// <summary>The character logs in again and is back in its home.</summary>
        static PlayerSession BackHome(string account)
        {
            // A new session starts at the login screen. It logs in with the password 123456 and
            // returns once the main panel's showPlacePanel control is printed.
            var player = new PlayerSession();
            player.WaitFor("LoginButton");
            player.Send("type account " + account, "type password 123456", "click LoginButton");
            player.WaitFor("MainPanel(Clone)/commonRoot/showPlacePanel");
            return player;
        }



        /// <summary>
        /// Finds the one scene whose OwnerID is the character's id; Single throws if the character
        /// owns no scene or more than one.
        /// </summary>
        GameServer.Scene Home(string name)
        {
            var p = Character(name);
            lock (game) return game.Scenes.Single(x => x.OwnerID == p.Data.Id);
        }

        /// <summary>
        /// Returns the id of the character's scene-object stack of this type; Single throws unless
        /// exactly one such stack exists, so callers grant the prop and wait for it first.
        /// </summary>
        long Stack(string name, long type)
        {
            var p = Character(name);
            lock (game) return p.SceneObjects.Values.Single(x => x.Type == type).Id;
        }


        /// <summary>Opens the furniture tab of PlacePanel and drags the piece of the stack into the room.</summary>
        void DragIn(PlayerSession player, long stack, int dx, int dy)
        {
            player.Send("click showPlacePanel");
            player.WaitFor("tabs/furnitureToggle");
            player.Send("click furnitureToggle");
            player.WaitFor("item" + stack + "/nameText");
            // dx and dy are the drag's offset from the icon. The method returns once sureButton is
            // printed, with the piece still waiting to be confirmed or moved.
            player.Send("drag item" + stack + "/icon " + dx + " " + dy);
            player.WaitFor("sceneobjectButtons/sureButton");
        }

        /// <summary>Places the character's bed in its empty home: dragged in, then one cell up.</summary>
        void PlaceBed(PlayerSession player, string name)
        {
            // Moved one cell up after the drag; a table dragged later with the same offset still
            // lands on the bed's cells, which PlaceTakenByABedIsRefused relies on.
            DragIn(player, Stack(name, 70002), 160, -40);
            player.Send("click upMoveButton", "click sureButton");
            // The wait is on the server side: the home holds one object only once the placement
            // has been accepted.
            Until(() => Home(name).Objects.Count == 1);
        }

        [Fact]
        public void FurnitureIsPlacedMovedRotatedPickedUpAndTheNextEntryShowsIt()
        {
            GameServer.Scene home;
            using (var p = PlayerSession.InNewHome("35101", "摆放甲"))
            {
                p.Gm("AddProp 70001 1");
                Until(() => Character("摆放甲").SceneObjects.Count == 1);
                DragIn(p, Stack("摆放甲", 70001), 160, -40);
                p.Send("click sureButton");
                home = Home("摆放甲");
                // Placing moves the only table from the character's stack into the home, so both
                // counts change together.
                Until(() => home.Objects.Count == 1 && Character("摆放甲").SceneObjects.Count == 0);
                var table = home.Objects.Values.Single();
                // PosX is kept so the right move can be checked as exactly one cell: x + 1.
                int x = table.PosX;
                p.Send("wait 1", "tap Table01(Clone)");
                p.WaitFor("sceneobjectButtons/rightMoveButton");
                p.Send("click rightMoveButton", "click sureButton");
                Until(() => table.PosX == x + 1);
                p.Send("tap Table01(Clone)");
                p.WaitFor("sceneobjectButtons/rotateButton");
                p.Send("click rotateButton", "click sureButton");
                Until(() => table.Direction == 1);
            }
            // A fresh login loads the moved and rotated table from the server; home still refers
            // to the server scene read in the first session.
            using (var p = BackHome("35101"))
            {
                p.Send("click showPlacePanel");
                p.WaitFor("tabs/furnitureToggle");
                p.Send("tap Table01(Clone)");
                p.WaitFor("sceneobjectButtons/pickUpButton");
                p.Send("click pickUpButton");
                // Picking the table up empties the home and gives back a single stack of count 1.
                Until(() => home.Objects.Count == 0 && Character("摆放甲").SceneObjects.Values.Single().Count == 1);
            }
        }

        [Fact]
        public void PictureHangsOnAWall()
        {
            using (var p = PlayerSession.InNewHome("35102", "摆放乙"))
            {
                p.Gm("AddProp 70004 1");
                Until(() => Character("摆放乙").SceneObjects.Count == 1);
                // The offset 160, 100 differs from the floor pieces' 160, -40. A nonzero ParentID
                // is taken as the sign that the picture hangs on something.
                DragIn(p, Stack("摆放乙", 70004), 160, 100);
                p.Send("click sureButton");
                var home = Home("摆放乙");
                Until(() => home.Objects.Values.Any(x => x.Type == 70004 && x.ParentID != 0));
            }
        }

        /// <summary>The grid refuses a table on a bed (nothing stands on a bed); no request goes out.</summary>
        [Fact]
        public void PlaceTakenByABedIsRefused()
        {
            using (var p = PlayerSession.InNewHome("35103", "摆放丙"))
            {
                p.Gm("AddProp 70002 1", "AddProp 70001 1");
                Until(() => Character("摆放丙").SceneObjects.Count == 2);
                PlaceBed(p, "摆放丙");
            }
            // The new session loads the home with the bed already in it.
            using (var p = BackHome("35103"))
            {
                DragIn(p, Stack("摆放丙", 70001), 160, -40);
                p.Send("click sureButton");
                // The client prints Can't Place and keeps the placement buttons open instead of
                // confirming.
                p.WaitFor("Can't Place");
                p.WaitFor("sceneobjectButtons/sureButton");
                // Gives any request that had gone out time to reach the server before the home is
                // checked.
                Thread.Sleep(1000);
                lock (game) Assert.Single(Home("摆放丙").Objects);
            }
        }

        [Fact]
        public void BoxOpensWithAKeyAndNotWithoutOne()
        {
            using (var p = PlayerSession.InNewHome("35104", "宝箱甲"))
            {
                p.Gm("AddProp 70010 1");
                Until(() => Character("宝箱甲").SceneObjects.Count == 1);
                DragIn(p, Stack("宝箱甲", 70010), 160, -40);
                // A new character starts with one level-one key, printed as x1, and the panel
                // shows it while placing.
                p.WaitFor("keyLevelOne/keyCountText", "x1");
                p.Send("click sureButton");
                Until(() => Home("宝箱甲").Objects.Count == 1);
                p.Send("click PlacePanel(Clone)/closeButton", "tap Box01(Clone)");
                p.WaitFor("sceneObjectInfo/objectName", "木宝箱");
                p.Send("click FunButton");
                var c = Character("宝箱甲");
                // Opening spends the key and gives some award: coin above the starting 1000 (Add
                // Coin 500 shows 1500 in GmConsoleAndListsAddPropsAndMoney), an item, or a scene
                // object.
                Until(() => c.Keys[0] == 0 && (c.Data.Coin > 1000 || c.Items.Count > 0 || c.SceneObjects.Count > 0));
                p.Send("click FunButton");
                // With no key left, the second open only shows a message box.
                p.WaitFor("MessageBox(Clone)/message", "钥匙不足");
                p.Send("click MessageBox(Clone)/okButton", "click showPlacePanel");
                p.WaitFor("keyLevelOne/keyCountText", "x0");
            }
        }

        /// <summary>Lying down on a bed runs its interaction steps: the bear look is asked for, and walking away
        /// takes it off again.</summary>
        [Fact]
        public void BedInteractionPutsOnTheBearLookUntilThePlayerWalksAway()
        {
            using (var p = PlayerSession.InNewHome("35114", "睡觉甲"))
            {
                p.Gm("AddProp 70002 1");
                Until(() => Character("睡觉甲").SceneObjects.Count == 1);
                PlaceBed(p, "睡觉甲");
                p.Send("click PlacePanel(Clone)/closeButton", "tap Bed01(Clone)");
                p.WaitFor("FunButton/label \"躺下\"");
                p.Send("click FunButton");
                var c = Character("睡觉甲");
                Until(() => c.InteractionAvatar != null && c.InteractionAvatar.Type == 2003);
                // A tap is ignored until the last step's second is over.
                p.Send("wait 2", "tap 480 270");
                // Tapping elsewhere walks the player off the bed, and the server clears
                // InteractionAvatar.
                Until(() => c.InteractionAvatar == null);
            }
        }

        [Fact]
        public void CraftingTakesMaterialsAndSmeltingGivesCrystal()
        {
            using (var p = PlayerSession.InNewHome("35105", "合成甲"))
            {
                p.Gm("AddProp 80001 10", "Add Crystal 20", "AddProp 80005 1", "AddProp 70001 3");
                // The three tables form one stack, so SceneObjects counts 1, while the two AddProp
                // materials make Items count 2.
                Until(() => Character("合成甲").SceneObjects.Count == 1 && Character("合成甲").Items.Count == 2);
                p.Send("click showCombinePropPanel");
                p.WaitFor("ShowSyntheticMapPanelButton");
                p.Send("click ShowSyntheticMapPanelButton");
                p.WaitFor("MaterialItem(Clone)/count", "10/2");
                p.Send("click SyntheticButton");
                p.WaitFor("item90002/CombinePorpNum", "数量:1");
                // One craft uses 2 materials (10/2 to 8/2) and 5 crystal, so the 20 crystal
                // becomes 15, printed against the 5 needed as 15/5.
                p.WaitFor("MaterialItem(Clone)/count", "8/2");
                p.WaitFor("RightRoot/PropertyNum", "15/5");
                Until(() => Character("合成甲").Items.Values.Any(x => x.Type == 80002 && x.Count == 1));

                p.Send("click SyntheticByMapToggle");
                p.WaitFor("RightRoot/CombinePropInformation/name", "木桌");
                p.Send("click SyntheticButton");
                // Crafting by map adds a table, so the stack goes from 3 to 4, and coin falls from
                // the starting 1000 to 950.
                Until(() => Character("合成甲").SceneObjects.Values.Single().Count == 4 && Character("合成甲").Data.Coin == 950);

                long stack = Stack("合成甲", 70001);
                p.Send("click SyntheticMapPanel(Clone)/GoMainPanel", "click ShowFurnitureSmeltPanelButton");
                p.WaitFor("item" + stack + "/FurnitureCount", "4");
                // The whole stack may be chosen.
                p.Send("type item" + stack + "/count 4");
                // The quotes pin the whole value so that a longer number containing 4 does not
                // match.
                p.WaitFor("item" + stack + "/count \"4\"");
                p.Send("type item" + stack + "/count 2", "click item" + stack + "/button");
                // With 2 of the 4 chosen, the award slot shows 10 crystal.
                p.WaitFor("ItemRoot/slot0/Awards", "10");
                p.Send("click FurnitureSmeltPanel(Clone)/SmeltButton");
                // Crystal goes from 15 to 25, the 10 shown in the award slot; two tables stay in
                // the stack.
                p.WaitFor("FurnitureSmeltPanel(Clone)/Crystal", "\"25\"");
                p.WaitFor("item" + stack + "/FurnitureCount", "2");
            }
        }

        /// <summary>Without materials the panel sends nothing (the count needed is 0); smelting nothing is refused by the server.</summary>
        [Fact]
        public void CraftingAndSmeltingWithoutMaterialsAreRefused()
        {
            using (var p = PlayerSession.InNewHome("35106", "合成乙"))
            {
                p.Send("click showCombinePropPanel");
                p.WaitFor("ShowSyntheticMapPanelButton");
                p.Send("click ShowSyntheticMapPanelButton");
                // With none of the material owned, the count reads 0/2.
                p.WaitFor("MaterialItem(Clone)/count", "0/2");
                // SyntheticButton and SmeltAllButton are clicked with nothing to use; the empty
                // Items checked at the end shows nothing came of them.
                p.Send("click SyntheticButton", "click SmeltAllButton", "click SyntheticMapPanel(Clone)/GoMainPanel", "click ShowFurnitureSmeltPanelButton");
                p.WaitFor("FurnitureSmeltPanel(Clone)/SmeltButton");
                p.Send("click FurnitureSmeltPanel(Clone)/SmeltButton");
                p.WaitFor("MessageBox(Clone)/message", "请选择可以分解的家具");
                lock (game) Assert.Empty(Character("合成乙").Items);
            }
        }

        [Fact]
        public void SynthesisGameFillsEnergyAndTurnsItIntoMaterials()
        {
            using (var p = PlayerSession.InNewHome("35107", "合成丙"))
            {
                p.Gm("AddProp 20021 3");
                Until(() => Character("合成丙").Items.Count == 1);
                p.Send("click showCombinePropPanel");
                p.WaitFor("ShowStochasticSynthesisPanelButton");
                p.Send("click ShowStochasticSynthesisPanelButton");
                // Points start at 10/10, and StartButton spends one.
                p.WaitFor("OwnedPoint", "10/10");
                p.Send("click StartButton");
                p.WaitFor("OwnedPoint", "9/10");
                // After energyItem3 is selected, its button is clicked three times, a second
                // apart, which brings the energy to 100.
                p.Send("click energyItem3", "click energyItem3/button", "wait 1", "click energyItem3/button", "wait 1", "click energyItem3/button");
                p.WaitFor("ShowEnergyNum", "100");
                p.Send("click GenerateButton");
                // The quotes match the whole value, since a bare 0 is also part of 100.
                p.WaitFor("ShowEnergyNum", "\"0\"");
                Until(() => Character("合成丙").Items.Values.Any(x => (x.Type == 80001 || x.Type == 80002) && x.Count == 6));
            }
        }

        /// <summary>Neither panel sends a request: the lottery lists the records of EnterGame and logs the card
        /// id; the colour panel lists the owned equips of a part, shows the one chosen and tints it with the colour
        /// picked (hue across the picker, saturation up it).</summary>
        [Fact]
        public void LotteryAndEquipColourPanelsShowWhatTheyAreGiven()
        {
            using (var p = PlayerSession.InNewHome("35108", "抽卡甲"))
            {
                long card;
                // A new character already has exactly one lottery record. Its id names both the
                // list item and the logged line.
                lock (game) card = Character("抽卡甲").Lottery.Single().Id;
                p.Send("click showLotteryPanel");
                p.WaitFor("toggleRoot/item" + card + "/CardContext");
                p.Send("click getCardbt");
                p.WaitFor("lottery ID" + card);
                p.Send("click LotteryPanel(Clone)/closeButton");
                p.Gm("AddProp 30005 1");
                Until(() => Character("抽卡甲").Equips.Count == 1);
                long equip;
                lock (game) equip = Character("抽卡甲").Equips.Keys.Single();
                p.Send("click showTestButton");
                p.WaitFor("testGrid/ShowChangeEquipColorPanel");
                p.Send("click ShowChangeEquipColorPanel");
                p.WaitFor("EquipPartList/Hair");
                p.Send("click EquipPartList/Hair");
                p.WaitFor("item" + equip + "/ClothingName", "双马尾");
                p.Send("click item" + equip + "/ClothingBack");
                // The chosen equip is printed with an [x] mark before the picker is dragged.
                p.WaitFor("item" + equip + "/ClothingBack [x]");
                p.Send("drag ColorPicker 50 20");
                p.WaitFor("avatarPoint/Hair_F02(Clone)/mesh _ClothColor (0.80, 1.00, 1.00)");
            }
        }

        /// <summary>A fire warrior enters the forest from its home with its role card on the field.</summary>
        PlayerSession FireWarriorInForest(string account, string name)
        {
            var p = PlayerSession.InNewHome(account, name);
            p.Gm("AddProp 20001 30");
            // Waits until the role stack holds all 30 cards before opening the role panel.
            Until(() => Character(name).Roles.Values.Any(x => x.Count == 30));
            p.Send("click RoleButton");
            p.WaitFor("CardCountSlider/Status", "可用");
            p.Send("click Frame/frame0(Clone)");
            p.WaitFor("SetCardActiveName", "激活");
            p.Send("click SetCardActiveButton");
            // Activating the card puts it at Position 1 on the server before the forest is
            // entered.
            Until(() => Character(name).Roles.Values.Single().Position == 1);
            p.Send("click GoMainPanel");
            EnterForest(p);
            return p;
        }

        static void EnterForest(PlayerSession p)
        {
            // The forest is taken from the public tab of the scene list. Entry counts as done once
            // the fight panel's NormalAttack is printed.
            p.Send("click showSceneList", "wait 1", "click publicRoom");
            p.WaitFor("toggleRootPublic/itemPrefab(Clone)/sceneName", "怪物森林");
            p.Send("click toggleRootPublic/itemPrefab(Clone)");
            p.WaitFor("FightMainPanel(Clone)/AllRoot/NormalAttack");
        }

        /// <summary>Two taps on the attack button: a blade blow, then a fireball; the slime to the right takes both.</summary>
        [Fact]
        public void BladeAndFireballHitTheSlimeAndItsHpFalls()
        {
            using (var p = FireWarriorInForest("35109", "战斗甲"))
            {
                p.WaitFor("UI3DRoot/史莱姆/", "hpProgress [1.00]");
                p.Send("key A 0.3", "wait 1", "click NormalAttack", "click NormalAttack");
                // Both hits landed when the slime's bar reads 0.53 and the server's slime has HP
                // 32.
                p.WaitFor("UI3DRoot/史莱姆/", "hpProgress [0.53]");
                lock (game) Assert.Contains(game.Scenes.Single(x => x.Name == "怪物森林").Monsters.Values, x => x.HP == 32);
            }
        }

        /// <summary>No revive prompt while alive; a player killed by fireballs revives by buying it.</summary>
        [Fact]
        public void KilledPlayerRevivesByBuying()
        {
            using (var victim = PlayerSession.InNewHome("35110", "战斗乙"))
            using (var attacker = FireWarriorInForest("35111", "战斗丙"))
            {
                EnterForest(victim);
                victim.WaitFor("UI3DRoot/战斗乙/", "hpProgress");
                // A live player must not be shown the revive prompt.
                Assert.DoesNotContain(victim.Output, l => l.Contains("DeadMessage"));
                var v = Character("战斗乙");
                // Each blade blow misses (nothing in front), each fireball takes 25 of the 100 HP.
                for (int i = 0; i < 8; i++)
                {
                    // The loop stops once the victim is dead, so no further attacks go out. At 25
                    // HP per fireball, four rounds kill; eight leave room for misses.
                    lock (game)
                        if (v.Actor.HP == 0) break;
                    attacker.Send("click NormalAttack", "click NormalAttack");
                    Thread.Sleep(3000);
                }
                Until(() => v.Actor.HP == 0);
                // Output printed before the revive is left out, so the final check sees only lines
                // printed after the click.
                int revived = victim.Output.Count;
                victim.Send("click DeadMessage/okButton");
                // Buying the revive restores HP to MaxHP on the server and a full bar on the
                // client.
                Until(() => v.Actor.HP == v.Actor.MaxHP);
                victim.WaitFor("UI3DRoot/战斗乙/", "hpProgress [1.00]");
                Assert.DoesNotContain(victim.Output.Skip(revived), l => l.Contains("DeadMessage"));
            }
        }

        [Fact]
        public void GmConsoleAndListsAddPropsAndMoney()
        {
            using (var p = PlayerSession.InNewHome("35112", "管理甲"))
            {
                p.Gm("AddProp 70001 2", "Add Coin 500");
                // Coin goes from the starting 1000 to 1500.
                p.WaitFor("headRoot/Coin", "1500");
                p.Send("click showTestButton");
                p.WaitFor("addPropGrid/item70003/name", "刷1个台灯");
                // The 70003 entry needs AddItem after its click, while the 80001 entry gives its
                // ten with the click alone.
                p.Send("click addPropGrid/item70003", "click AddItem");
                p.WaitFor("addPropGrid/item80001/name", "刷10个木材");
                p.Send("click addPropGrid/item80001");
                var c = Character("管理甲");
                Until(() => c.SceneObjects.Values.Any(x => x.Type == 70001 && x.Count == 2) && c.SceneObjects.Values.Any(x => x.Type == 70003)
                    && c.Items.Values.Any(x => x.Type == 80001 && x.Count == 10));
            }
        }

        /// <summary>System mail goes to everyone with its award, personal mail ten times to the id typed; the roll
        /// message scrolls on top; the entrance set where the player stands is where the next entry starts.</summary>
        [Fact]
        public void GmPanelSendsMailAndRollMessageAndSetsTheEntrance()
        {
            using (var p = PlayerSession.InNewHome("35113", "管理乙"))
            {
                p.Send("click showTestButton");
                p.WaitFor("testGrid/SendMail");
                p.Send("click testGrid/SendMail", "type Input1", "type Input2 系统奖励", "type Input3 送你金币", "type currencyInput 100",
                    "click AddPropertyAwardButton", "click SendMailBT");
                var c = Character("管理乙");
                Until(() => c.Mails.Values.Any(x => x.Title == "系统奖励" && x.Award.Any(a => a.Name == "Coin" && a.Value == 100)));
                p.Send("click testGrid/SendMail", "type Input2 你好", "click SendMailBT");
                Until(() => c.Mails.Values.Count(x => x.Title == "你好") == 10);
                // The count is 11: the system mail plus the ten personal ones.
                p.WaitFor("ShowMailButton/mailBackImg/mailCount", "11");

                p.Send("click testGrid/SendRollMessage", "type RollMessage 全服公告测试", "type Count 1", "click SendRollMessageRoot/Send");
                p.WaitFor("promptboxRoot/promptbox", "全服公告测试");

                p.Send("click TestPanel(Clone)/closeButton", "tap 650 300");
                // X above 1 shows the tap moved the player away from where it started before the
                // entrance is set.
                Until(() => c.Actor.Transform.Position.X > 1 && c.Actor.MoveStatusData.Status == Proto.GameModel.MoveStatus.Idle);
                p.Send("click showTestButton");
                p.WaitFor("testGrid/setEnterPoint");
                p.Send("click setEnterPoint");
                // 49 is the entrance's X before it is set, so any other value shows the server
                // stored the new one.
                Until(() => Home("管理乙").Entrance.Position.X != 49);
            }
            using (var p = BackHome("35113"))
            {
                var e = Home("管理乙").Entrance.Position;
                // Entrance cells map to world positions as (cell - 49.5) * 0.4 for x and z, with y
                // 1.8; for example, cell 49 gives -0.2.
                string at = string.Format(System.Globalization.CultureInfo.InvariantCulture, "at ({0:0.0}, 1.8, {1:0.0})", (e.X - 49.5f) * 0.4f, (e.Z - 49.5f) * 0.4f);
                p.WaitFor("UI3DRoot/管理乙/", at);
            }
        }
    }
}
