using Xunit;

namespace GameModel.Tests
{
    [Collection("Jobs")]
    public class LoginJobTests
    {
        [Fact]
        public void NewAccountCreatesCharacterAndEntersGame()
        {
            using (var player = new PlayerSession())
            {
                player.LogInNewCharacter("20001", "小明");
                player.WaitFor("NameInput", "小明的默认房间");
            }
        }
    }
}
