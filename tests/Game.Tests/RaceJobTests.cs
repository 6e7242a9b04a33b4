using Xunit;

namespace Game.Tests
{
    public class RaceJobTests : GameTest
    {
        [Fact]
        public void AnUnlockedLevelIsRacedFromTheGarageToTheSummary()
        {
            string output = Play("click Race\nclick City\nclick Play2\nwait 40\nscreen\nprefs\n");

            Assert.Contains("Result: Completed", output);
            Assert.Contains("Reward: 3000", output);
            Assert.Contains("MoneyPrefix = 3000", output);
            Assert.Contains("Level_City 3_Unlocked = 1", output);
        }
    }
}
