/*
 * Plays the store, ads, analytics, rating prompt and daily reward through example scripts, then
 * checks the output dump for money and pref values and the log for purchase, ad and analytics
 * lines. One test completes a purchase directly after the script and resets the shared
 * monetization asset it changed. Another primes the rating counter so the race it plays counts as
 * the third level.
 */
using TorviMex.Core;
using UnityEngine;
using VELVADOR.NFS;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The store, ads, analytics, rating prompt and daily reward as a player meets them in the example.
    /// </summary>
    public class StoreJobTests : GameTest
    {
        [Fact]
        public void UnpaidPurchasesFreeTheButtonsAndOnlyTheVideoPays()
        {
            string output = null;
            // The two purchases are left unpaid, so only the video adds money: the 250 shown on
            // screen matches the saved value.
            string log = Logged(() => output = Play("wait 1\nclick Store\nclick Buy1\nclick Buy2\nclick Video\nwait 1\nclick OfferWall\nwait 1\nscreen\nprefs\n"));

            Assert.DoesNotContain("no button to click", output);
            Assert.Contains("Money: 250", output);
            Assert.Contains("MoneyPrefix = 250", output);
            Assert.Contains("Purchase cancelled: coins_medium", log);
            Assert.Contains("Supersonic: blank offer wall opened", log);
        }

        [Fact]
        public void ACompletedPurchasePaysTellsAnalyticsAndSwitchesAdsOff()
        {
            // The asset is loaded up front so the AdsEnabled flag the purchase changes can be
            // checked and restored.
            var monetization = Resources.Load<MonetizationDatabase>("MonetizationDatabase");
            string log = Logged(() =>
            {
                Play("click Store\nclick Buy2\n");
                // Completing the medium coins purchase after the script stands in for the store's
                // callback, which triggers the payout, analytics and ads switch.
                Unibiller.CompletePurchaseForTest("coins_medium");
            });

            Assert.Contains("Analytics event: In Scene:  | Menu2", log);
            Assert.Contains("Analytics event: Button: Store | IAP coins_medium", log);
            Assert.Contains("Analytics event: Buyed:  | coins_medium", log);
            Assert.Equal(30000, Global.Money);
            Assert.False(monetization.AdsEnabled);
            // The loaded asset is shared across tests in the same run, so ads are switched back on
            // for later tests.
            monetization.AdsEnabled = true;
        }

        [Fact]
        public void TheSummarysDoubleRewardVideoPaysTwiceTheReward()
        {
            string output = Play("click Race\nclick City\nclick Play2\nwait 40\nclick DoubleReward\nwait 1\nprefs\n");

            // The 3000 race reward paid once plus twice more through the video gives 3000 + 2 ×
            // 3000 = 9000.
            Assert.Contains("Reward: 3000", output);
            Assert.Contains("MoneyPrefix = 9000", output);
        }

        [Fact]
        public void TheThirdLevelAsksForARatingAndOkeOpensTheStoreForGood()
        {
            // Starting at 2, the race played here makes it the third level, which brings up the
            // rating prompt.
            RatingScript.LevelsPlayed = 2;
            string output = null;
            string log = Logged(() => output = Play("click Race\nclick City\nclick Play2\nwait 40\nclick Menu\nwait 1.5\nclick Rate\nwait 1.5\nprefs\n"));

            Assert.Contains("RatePrompt: Enjoying the game? Please rate it!", output);
            Assert.Contains("- RatePrompt", output);
            // Rating resets the level counter to 0 and sets the enabled flag to 0, so the prompt
            // does not come back.
            Assert.Contains("LevelsPlayedPrefix = 0", output);
            Assert.Contains("IsEnabled_Prefix = 0", output);
            Assert.Contains("Application.OpenURL: market://details?id=", log);
        }

        [Fact]
        public void TheFirstLaunchOffersDayOneAndClaimingPaysIt()
        {
            string output = Play("click DailyReward\nclick Claim\nwait 1\nprefs\n");

            Assert.Contains("Day1: Today", output);
            Assert.Contains("Reward1: +100", output);
            Assert.Contains("- Day1", output);
            Assert.Contains("MoneyPrefix = 100", output);
            Assert.Contains("REWARDED_DAY_PREFIX = 1", output);
        }
    }
}
