using System.IO;
using Proto.GameModel;
using Xunit;

namespace GameModel.Tests
{
    public class ProtoMessageTests
    {
        [Fact]
        public void AccountDataRoundTrip()
        {
            var sent = new AccountData { Name = "10001", Password = "pw", LoginType = 1, Timestamp = 42 };
            var ms = new MemoryStream();
            sent.WriteTo(ms);
            var back = new AccountData();
            back.ReadFrom(ms.ToArray(), 0, (int)ms.Length);
            Assert.Equal(sent.ToString(), back.ToString());
        }
    }
}
