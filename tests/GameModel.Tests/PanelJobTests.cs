/*
 * Drives one or two Player processes through the friend, mail, bag, shop, dress-up, role-card,
 * mission and announcement panels. Each test sends click, type and tap commands and waits for the
 * matching lines in the printed screens. It then confirms the result on the shared server, reading
 * characters through Character and polling with Until while holding the game lock. Every test logs
 * in with its own account numbers and character names, because all tests run against one server
 * kept for the whole Jobs collection. The static helpers wrap steps that repeat: opening the
 * friend panel, searching and following, and opening a friend row's settings.
 */
using System;
using System.Linq;
using Xunit;

namespace GameModel.Tests
{
    /// <summary>
    /// Jobs on the main panels: friends, mail, bag, shops, dress-up, role cards, missions, announcements
    /// (accounts 34000-34999).
    /// </summary>
    [Collection("Jobs")]
    public class PanelJobTests : JobTestsBase
    {

        /// <summary>
        /// The fixture is the single server shared by the Jobs collection; the base class keeps its
        /// Game for Character and Until.
        /// </summary>
        public PanelJobTests(ServerFixture fixture) : base(fixture) { }





        /// <summary>No whole screen shown after output line from (a screen ends with the HUD names) has a line with text.</summary>
        static void NotShownAfter(PlayerSession player, int from, string text, string name)
        {
            // WaitFor only looks at lines printed after it starts, so this makes sure a new screen
            // dump ending in the HUD name exists before anything is checked.
            player.WaitFor("nameRoot/name", name);
            var output = player.Output;
            Assert.DoesNotContain(output.Skip(from).Take(output.FindLastIndex(l => l.Contains("nameRoot/name")) - from), l => l.Contains(text));
        }

        static void OpenFriends(PlayerSession player)
        {
            player.Send("click showFriendButton");
            // The search button appearing is taken as the sign that the friend panel is open.
            player.WaitFor("FriendSearchPanel/searchButton");
        }

        /// <summary>Searches a name and follows the one found (the button is enabled again once the result is shown).</summary>
        static void SearchAndFollow(PlayerSession player, string name)
        {
            player.Send("type FriendSearchPanel/input " + name, "click searchButton");
            // Waiting for a result line that holds the name keeps the follow click from reaching
            // friend1 before the slot is filled.
            player.WaitFor("搜索的结果", name);
            player.Send("click friend1/atrtentionButton");
        }

        /// <summary>Selects the first row of the friend list; a row taken from the pool may still be on.</summary>
        static void SelectRow(PlayerSession player, string name)
        {
            // The name is awaited first so that the toggle state read next comes from the filled
            // row.
            player.WaitFor("friendItemPrefab(Clone)/Name", name);
            // WaitFor returns the matching line, where "[x]" marks a toggle that is on. A reused
            // row that is still on gets one extra click to turn it off, so the click below opens
            // the panel instead of closing it.
            if (player.WaitFor("friendItemPrefab(Clone)/moreSetting [").Contains("[x]"))
                player.Send("click friendItemPrefab(Clone)/moreSetting");
            player.Send("click friendItemPrefab(Clone)/moreSetting");
            // Confirms the settings panel belongs to the expected player before the caller acts on
            // it.
            player.WaitFor("MoreSettingPanel/name", name);
        }

        [Fact]
        public void FollowAndFollowBackMakeFriends()
        {
            using (var a = new PlayerSession())
            using (var b = new PlayerSession())
            {
                a.CreateHome("34001", "关注甲");
                b.CreateHome("34002", "关注乙");
                OpenFriends(b);
                // b switches to its attention tab first, so the row it follows shows up there.
                b.Send("click attentionToggle");
                SearchAndFollow(b, "关注甲");
                b.WaitFor("toggleRoot/friendItemPrefab(Clone)/Name", "关注甲");
                b.WaitFor("LeftRoot/number", "1/100");
                OpenFriends(a);
                // Counts are printed in quotes, so the quotes are part of the expected text; a
                // bare 1 would also match 10 or 11.
                a.WaitFor("followerToggle/Count", "\"1\"");
                a.Send("click followerToggle");
                SelectRow(a, "关注乙");
                // a follows b back from its follower list. A follow in both directions moves b
                // from a's follower count (back to "0") to its friend count ("1").
                a.Send("click MoreSettingPanel/attetion");
                a.WaitFor("friendToggle/Count", "\"1\"");
                a.WaitFor("followerToggle/Count", "\"0\"");
                a.WaitFor("LeftRoot/number", "1/100");
            }
        }

        [Fact]
        public void RemovedFollowerIsBlacklistedUntilTakenOff()
        {
            using (var a = new PlayerSession())
            using (var b = new PlayerSession())
            {
                a.CreateHome("34003", "拉黑甲");
                b.CreateHome("34004", "拉黑乙");
                OpenFriends(b);
                SearchAndFollow(b, "拉黑甲");
                // b sees NewRelation for a, which shows the follow took effect before a opens its
                // lists.
                b.WaitFor("NewRelation", "拉黑甲");
                OpenFriends(a);
                a.WaitFor("followerToggle/Count", "\"1\"");
                a.Send("click followerToggle");
                SelectRow(a, "拉黑乙");
                // Blacklisting asks for a confirmation, so both clicks go together; afterwards the
                // follower count drops to 0.
                a.Send("click AddToBlack", "click confimeRemove");
                a.WaitFor("followerToggle/Count", "\"0\"");
                a.Send("click blackToggle");
                SelectRow(a, "拉黑乙");
                SearchAndFollow(b, "拉黑甲");
                // While b is on a's black list, following a again is refused with this message.
                b.WaitFor("MessageBox(Clone)/message", "对方已将你拉黑");
                b.Send("click okButton");
                // After removeBlackName, switching to the follower tab and back reloads the black
                // list, which must then show 0.
                a.Send("click removeBlackName", "click followerToggle", "click blackToggle");
                a.WaitFor("黑名单 ： 0");
                SearchAndFollow(b, "拉黑甲");
                b.WaitFor("NewRelation", "拉黑甲");
                a.Send("click followerToggle");
                a.WaitFor("followerToggle/Count", "\"1\"");
                b.Send("click attentionToggle");
                // b stops following a from its attention list, and b's own count falls back to
                // 0/100.
                SelectRow(b, "拉黑甲");
                b.Send("click cancelAttention");
                b.WaitFor("LeftRoot/number", "0/100");
            }
        }

        [Fact]
        public void VisitFromFriendListAndFromPlayerInfo()
        {
            using (var a = new PlayerSession())
            using (var b = new PlayerSession())
            {
                a.CreateHome("34005", "拜访甲");
                b.CreateHome("34006", "拜访乙");
                OpenFriends(b);
                b.Send("click attentionToggle");
                SearchAndFollow(b, "拜访甲");
                SelectRow(b, "拜访甲");
                // Entering from the friend row takes b to a's room, which the roomOwner line
                // confirms.
                b.Send("click enterRoom");
                b.WaitFor("roomOwner", "拜访甲");
                a.WaitFor("UI3DRoot/拜访乙/");
                // Tapping b's 3D figure opens b's player information. Following b from there means
                // each follows the other, which is why b's friend count becomes "1".
                a.Send("tap /拜访乙");
                a.WaitFor("playerInformationRoot/name", "拜访乙");
                a.Send("click AttentionButton", "click VisitButton");
                a.WaitFor("roomOwner", "拜访乙");
                OpenFriends(b);
                b.WaitFor("friendToggle/Count", "\"1\"");
            }
        }

        [Fact]
        public void EmptySearchFindsNoOneAndRecommendationsFillSlots()
        {
            using (var a = new PlayerSession())
            using (var b = new PlayerSession())
            {
                a.CreateHome("34007", "推荐甲");
                b.CreateHome("34008", "推荐乙");
                OpenFriends(b);
                // The input is typed with nothing after the space, so the search runs on empty
                // text.
                b.Send("type FriendSearchPanel/input ", "click searchButton");
                b.WaitFor("搜索的结果");
                // The check starts at the last search-result header, so only screens shown after
                // that empty search are checked for a filled friend1 slot.
                NotShownAfter(b, b.Output.FindLastIndex(l => l.Contains("搜索的结果")), "FriendSearchPanel/friend1", "推荐乙");
                // The search type is switched to ID and the target's server-side id is typed, so
                // the search does not depend on name matching.
                b.Send("type SearchType ID", "type FriendSearchPanel/input " + Character("推荐甲").Data.Id, "click searchButton");
                b.WaitFor("FriendSearchPanel/friend1/name", "推荐甲");
                b.Send("click AddFriendButton");
                // This waits only for a friend1 name line with some quoted value; any name filling
                // the slot after AddFriendButton satisfies it.
                b.WaitFor("FriendSearchPanel/friend1/name \"");
            }
        }

        [Fact]
        public void MailFromTestPanelArrivesAndIsRead()
        {
            using (var a = new PlayerSession())
            using (var b = new PlayerSession())
            {
                a.CreateHome("34010", "寄信甲");
                b.CreateHome("34011", "收信乙");
                a.Send("click showTestButton");
                a.WaitFor("testGrid/SendMail");
                // Input1 takes the receiver's id, Input2 the title and Input3 the body, all
                // entered on the test panel's mail form.
                a.Send("click testGrid/SendMail", "type Input1 " + Character("收信乙").Data.Id, "type Input2 你好", "type Input3 来我家玩", "click SendMailBT");
                b.WaitFor("mailBackImg/mailCount", "\"10\"");
                b.Send("click ShowMailButton");
                b.WaitFor("MailTitle", "你好");
                long id;
                // The id is read under the game lock like every other server-state read in these
                // tests. Clicking the item with the lowest key must show the body typed above.
                lock (game) id = Character("收信乙").Mails.Keys.Min();
                b.Send("click toggleRoot/item" + id);
                b.WaitFor("rightRoot/DetialContextRoot/ContextMask/Context", "来我家玩");
                b.WaitFor("SenderText", "寄信甲");
                // Opening the mail lowers the unread count from "10" to "9", and the server then
                // records the mail as READ.
                b.WaitFor("mailBackImg/mailCount", "\"9\"");
                Until(() => Character("收信乙").Mails[id].Status == Proto.GameModel.MailStatus.READ);
            }
        }

        [Fact]
        public void MailAwardIsTakenAndOnlyEmptyMailsAreDeleted()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34012", "附件丙");
                p.Send("click showTestButton");
                p.WaitFor("testGrid/SendMail");
                // Leaving Input1 empty still delivers the mail to the sender, whose count becomes
                // "1". The mail carries an object award (type 80001 × 2) and a currency award of
                // 50.
                p.Send("click testGrid/SendMail", "type Input1 ", "type typeInput 80001", "type valueInput 2", "click AddObjectAwardButton",
                    "type currencyInput 50", "click AddPropertyAwardButton", "type Input2 系统奖励", "type Input3 请查收", "click SendMailBT",
                    "click TestPanel(Clone)/closeButton");
                p.WaitFor("mailBackImg/mailCount", "\"1\"");
                p.Send("click ShowMailButton");
                p.WaitFor("MailTitle", "系统奖励");
                long id;
                lock (game) id = Character("附件丙").Mails.Keys.Single();
                p.Send("click toggleRoot/item" + id);
                p.WaitFor("AccessoryPrefab(Clone)/AccessoryName", "Coin");
                // An award not taken keeps its mail from being deleted: it is taken after.
                p.Send("click DeleteMaiBt", "click ExtractBt");
                p.WaitFor("ReceivedText", "已领取");
                // 1050 is the starting 1000 coins plus the 50 from the award; 1000 is also the
                // start that the furniture and mission tests rely on.
                p.WaitFor("headRoot/Coin", "1050");
                Until(() => Character("附件丙").Items.Values.Any(x => x.Type == 80001 && x.Count == 2));
                p.Send("click DeleteMaiBt");
                // Deleting succeeds only after the award has been taken, so the mail list ends up
                // empty.
                Until(() => Character("附件丙").Mails.Count == 0);
            }
        }

        [Fact]
        public void UsingGiftBagGivesItsEquipAndMaterialsCannotBeUsed()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34020", "背包丙");
                // GM commands put two of item 80003 and three of material 80001 into the bag,
                // giving two item entries.
                p.Gm("AddProp 80003 2");
                p.Gm("AddProp 80001 3");
                Until(() => Character("背包丙").Items.Count == 2);
                p.Send("click showBagPanel");
                p.WaitFor("BagItemName", "新手礼包");
                p.Send("click tab2");
                p.WaitFor("BagItemName", "木材");
                p.WaitFor("countText", "\"3\"");
                // useButton is pressed while the material tab is showing; the final check shows
                // the material count stays at 3.
                p.Send("click useButton", "click tab3");
                p.WaitFor("BagItemName", "新手礼包");
                p.WaitFor("countText", "\"2\"");
                p.Send("click useButton");
                p.WaitFor("countText", "\"1\"");
                // Using one gift bag lowers its count to "1" and reports the equip it gave, which
                // the server holds as type 30010.
                p.WaitFor("ChangeMoney", "获得粉色连衣裙x1");
                var c = Character("背包丙");
                lock (game)
                {
                    Assert.Contains(c.Equips.Values, x => x.Type == 30010);
                    Assert.Equal(3, c.Items.Values.Single(x => x.Type == 80001).Count);
                }
            }
        }

        [Fact]
        public void ClothesShopTakesDollarsAndAddsTheEquip()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34030", "商城丙");
                p.Send("click showShopPanel");
                p.WaitFor("item81001/ShopItemName", "粉色连衣裙");
                p.Send("click item81001/AddtoCart", "click shoppingCart");
                // One dress costs 20, so a cart holding one shows a total of 20.
                p.WaitFor("shoppingCartPanelRoot/AllCost", "20");
                p.Send("click buyButton");
                Until(() => Character("商城丙").Equips.Values.Any(x => x.Type == 30010));
                p.Send("click GenderGroup/male");
                p.WaitFor("item81002/ShopItemName", "皮夹克");
                p.Send("click GenderGroup/female");
                p.WaitFor("item81001/ShopItemName", "粉色连衣裙");
                // After switching gender lists, the whole output may hold no unknown-command line
                // (starting with "?") and no exception text.
                Assert.DoesNotContain(p.Output, l => l.StartsWith("?") || l.Contains("Exception"));
                p.Send("click ShopPanel(Clone)/closeButton");
                // 80 dollars are left: the starting 100 minus the 20 spent. The 100 start is also
                // asserted in the refusal test.
                p.WaitFor("headRoot/Dollor", "\"80\"");
            }
        }

        [Fact]
        public void FurnitureStoreTakesCoinsAndAddsTheObjects()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34031", "家具丙");
                p.Send("click commonRoot/ShopPanel");
                p.WaitFor("item82001/FurnitureItemName", "木桌");
                p.Send("click item82001", "click add");
                // "add" raises the quantity to 2, and the total is 200, so each table costs 100.
                // That leaves 1000 − 200 = 800 coins, and the server holds a count of 2 for type
                // 70001.
                p.WaitFor("TotalPrice", "\"200\"");
                p.Send("click BuyButton");
                p.WaitFor("FurnitureStorePanel(Clone)/Coin", "\"800\"");
                Until(() => Character("家具丙").SceneObjects.Values.Any(x => x.Type == 70001 && x.Count == 2));
            }
        }

        [Fact]
        public void ShopsRefuseEmptyCartAndShortMoney()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34032", "没钱丙");
                p.Send("click showShopPanel");
                p.WaitFor("item81001/AddtoCart");
                p.Send("click shoppingCart", "click buyButton");
                p.WaitFor("MessageBox(Clone)/message", "未选中商品");
                p.Send("click okButton");
                // Six dresses at 20 each cost 120, more than the 100 dollars held, so the purchase
                // is refused.
                for (int i = 0; i < 6; i++)
                    p.Send("click item81001/AddtoCart");
                p.Send("click buyButton");
                p.WaitFor("MessageBox(Clone)/message", "游戏币不足");
                p.Send("click okButton", "click ShopPanel(Clone)/closeButton", "click commonRoot/ShopPanel");
                p.WaitFor("item82001/FurnitureItemName");
                // The furniture store also refuses to buy when nothing is selected.
                p.Send("click BuyButton");
                p.WaitFor("MessageBox(Clone)/message", "未选中商品");
                p.Send("click okButton", "click part2");
                p.WaitFor("item82003/FurnitureItemName", "木宝箱");
                // An item is picked and bought on tab part2; the refusal message it brings up is
                // dismissed next. The closing asserts show that type 70010 never reaches the
                // server.
                p.Send("click item82003", "click BuyButton", "click part0");
                p.WaitFor("item82001/FurnitureItemName");
                // The other tab's item is no longer in the cart.
                p.Send("click okButton", "click BuyButton");
                p.WaitFor("MessageBox(Clone)/message", "未选中商品");
                // Only this purchase goes through: SceneObjects fills, and the dollars stay at 100
                // because every clothes purchase was refused.
                p.Send("click okButton", "click item82001", "click BuyButton");
                Until(() => Character("没钱丙").SceneObjects.Count > 0);
                lock (game)
                {
                    var c = Character("没钱丙");
                    Assert.Equal(100, c.Data.Dollar);
                    Assert.DoesNotContain(c.SceneObjects.Values, x => x.Type == 70010);
                }
            }
        }

        [Fact]
        public void SavedOutfitIsWornAndCountsForTheMission()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34040", "换装丙");
                p.Gm("AddProp 30010 1");
                // The GM-added dress must exist on the server before the editor opens, so that
                // Equips.Keys.Single() below finds exactly one id.
                Until(() => Character("换装丙").Equips.Count == 1);
                p.Send("click DressButton");
                p.WaitFor("EquipPartList/Jacket");
                p.Send("click Jacket");
                long id;
                lock (game) id = Character("换装丙").Equips.Keys.Single();
                p.WaitFor("item" + id + "/ClothingName", "粉色连衣裙");
                // The one-second waits between clicks let the editor settle before the dress is
                // picked and saved.
                p.Send("wait 1", "click item" + id + "/ClothingBack", "wait 1", "click clothingSave");
                // Saving puts the equip id into the server's avatar, which the main mission then
                // counts as done.
                Until(() => Character("换装丙").Avatar.Equips.Any(x => x.Id == id));
                p.Send("click goMain", "click showMissionPanelButton");
                p.WaitFor("MainMission/progressText", "已完成");
                Assert.DoesNotContain(p.Output, l => l.Contains("Error: ChangeAvatar"));
            }
        }

        [Fact]
        public void RoleCardNeedsThirtyPiecesThenGoesOnFieldAndBack()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34050", "角色丙");
                p.Gm("AddProp 20001 1");
                p.Send("click RoleButton");
                // One piece out of the 30 needed shows "1/30".
                p.WaitFor("CardCountSlider/Status", "1/30");
                // The output count is taken before the click, so the check below covers only
                // screens shown after clicking frame3.
                int from = p.Output.Count;
                p.Send("click Frame/frame3(Clone)");
                NotShownAfter(p, from, "frame3(Clone)/InstructionsRoot", "角色丙");
                p.Send("click GoMainPanel");
                p.Gm("AddProp 20001 29");
                // 29 more pieces bring the total to 30, and the card then shows as usable.
                Until(() => Character("角色丙").Roles.Values.Single().Count == 30);
                p.Send("click RoleButton");
                p.WaitFor("CardCountSlider/Status", "可用");
                p.Send("click Frame/frame0(Clone)");
                p.WaitFor("SetCardActiveName", "激活");
                p.Send("click SetCardActiveButton");
                p.WaitFor("CardCountSlider/Status", "已激活");
                // Activating puts the card on the field as the actor's role type.
                Until(() => Character("角色丙").Actor.RoleType == 20001);
                p.Send("click GoMainPanel", "click showShopPanel");
                // Opening the shop while a fighting role is out brings up this message. After
                // okButton, the server sets the role's Position back to 0.
                p.WaitFor("MessageBox(Clone)/message", "战斗角色");
                p.Send("click okButton");
                Until(() => Character("角色丙").Roles.Values.Single().Position == 0);
            }
        }

        [Fact]
        public void FinishedMissionAwardIsTaken()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34060", "任务丙");
                p.Send("click showMissionPanelButton");
                p.WaitFor("MainMission/progressText", "0/1");
                // While progress is 0/1, no screen may show the award button.
                NotShownAfter(p, p.Output.Count, "getAwardButton", "任务丙");
                p.Send("click MissionPanel(Clone)/closeButton", "click DressButton");
                p.WaitFor("clothingSave");
                p.Send("wait 2", "click clothingSave");
                // Saving the outfit completes mission 91001 on the server before the panel is
                // reopened.
                Until(() => Character("任务丙").Missions.Values.Any(x => x.Type == 91001 && x.CompleteValue == 1));
                p.Send("click goMain", "click showMissionPanelButton");
                p.WaitFor("MainMission/progressText", "已完成");
                p.Send("click MainMission/getAwardButton");
                p.WaitFor("MainMission/nameText", "布置新家");
                // Taking the award opens the next mission and brings the coins from 1000 to 1100.
                p.WaitFor("headRoot/Coin", "\"1100\"");
            }
        }

        [Fact]
        public void AnnouncementCountsDownGivesWingsAndOpensMissions()
        {
            using (var p = new PlayerSession())
            {
                p.CreateHome("34070", "公告丙");
                p.Send("click ShowAnnoumcementBT");
                string first = p.WaitFor("AnnoumcementPanel(Clone)/Second \"");
                // The draw is on the hour: the minutes left match the clock's (within a minute, across the hour).
                int minute = int.Parse(p.WaitFor("AnnoumcementPanel(Clone)/Minute \"").Split('"')[1]);
                // This is the expected minutes left until the hour, compared modulo 60. At minute
                // 45 and second 30 the sum is (3600 − 2700 − 30) / 60 = 14, so a panel showing 14
                // gives late = 0. If the panel reads 0 just before the hour and the clock reads
                // 00:01, the sum is 59 and late = (0 − 59 + 60) % 60 = 1.
                int late = (minute - (3600 - DateTime.Now.Minute * 60 - DateTime.Now.Second) / 60 + 60) % 60;
                Assert.True(late <= 1 || late == 59, "minutes left " + minute);
                string next = first;
                // The test waits up to five one-second steps for the seconds text to change, which
                // proves the countdown is running.
                for (int i = 0; i < 5 && next == first; i++)
                {
                    p.Send("wait 1");
                    next = p.WaitFor("AnnoumcementPanel(Clone)/Second \"");
                }
                Assert.NotEqual(first, next);
                p.Send("click GetWing");
                // GetWing gives the character an equip of type 30040.
                Until(() => Character("公告丙").Equips.Values.Any(x => x.Type == 30040));
                p.Send("click GoMission");
                p.WaitFor("MissionPanel(Clone)/closeButton");
            }
        }
    }
}
