using System.IO;
using Proto.GameModel;
using Xunit;

namespace GameModel.Tests
{
    public class ProtoMessageTests
    {
        static byte[] Write(ProtoObject po)
        {
            var ms = new MemoryStream();
            po.WriteTo(ms);
            return ms.ToArray();
        }

        [Fact]
        public void AccountDataRoundTrip()
        {
            var sent = new AccountData { Name = "10001", Password = "pw", LoginType = 1, Timestamp = 42 };
            var bytes = Write(sent);
            var back = new AccountData();
            back.ReadFrom(bytes, 0, bytes.Length);
            Assert.Equal(sent.ToString(), back.ToString());
        }

        [Fact]
        public void EnterGameDataRoundTripWithListsAndSubMessages()
        {
            var sent = new EnterGameData { Character = new CharacterData { Id = 7, Name = "hero", Coin = 100 }, DefaultScene = 3 };
            sent.Items.Add(new ItemData { Id = 1, Type = 1001, Count = 2 });
            sent.Items.Add(new ItemData { Id = 2, Type = 1002, Count = 5 });
            var mail = new MailData { Id = 9, Title = "hi", Type = MailType.Award };
            mail.Award.Add(new AwardSpecData { Name = "Coin", Value = 50 });
            sent.Mails.Add(mail);
            sent.SettingData = new CharacterSettingData { IsFly = true };
            sent.FavoriteSceneIDList.Add(11);
            sent.FavoriteSceneIDList.Add(12);

            var bytes = Write(sent);
            var back = new EnterGameData();
            back.ReadFrom(bytes, 0, bytes.Length);

            Assert.Equal(sent.ToString(), back.ToString());
            Assert.Equal("hero", back.Character.Name);
            Assert.Equal(5, back.Items[1].Count);
            Assert.Equal(50, back.Mails[0].Award[0].Value);
            Assert.Equal(new long[] { 11, 12 }, back.FavoriteSceneIDList);
        }

        [Fact]
        public void FieldNeverSetIsNotWritten()
        {
            Assert.Empty(Write(new AccountData()));
            // LoginType (field 3) set to 0 is written; the fields never set are not.
            Assert.Equal(new byte[] { 0x18, 0x00 }, Write(new AccountData { LoginType = 0 }));
        }
    }
}
