/*
 * Tests the money services: store purchases and ads, the rating prompt, the daily reward streak
 * and analytics. Scene-based tests build their objects through the shared host and then advance
 * frames or seconds before asserting. The daily-reward controller tests need no scene: a clock
 * stub pins the trusted time, a view stub records whether a reward was offered, and the streak
 * itself goes through PlayerPrefs. Static counters such as the rating's session and level counts
 * are set at the start of each test that reads them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using TorviMex.Core;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using VELVADOR.NFS;
using WelbeVel.GamerServices.DailyReward.Controller;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.Utility;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The money services: the store with billing and ads, the rating prompt, the daily reward and
    /// analytics.
    /// </summary>
    public class ServicesTests : GameTest
    {
        /// <summary>
        /// The monetization asset from Resources, giving the amounts the video and offer wall must
        /// pay; tests also write AdsEnabled on it.
        /// </summary>
        private readonly MonetizationDatabase monetization = Resources.Load<MonetizationDatabase>("MonetizationDatabase");

        /// <summary>The store's services object as the garage scene holds it, with one entry per IAP item.</summary>
        private static Store BuildStore(out IAPInformation[] entries)
        {
            // A C# lambda cannot capture an out parameter, so the entries are built into a local
            // array and copied out after the build.
            Store store = null;
            var built = new IAPInformation[3];
            Host.Build(() =>
            {
                var go = new GameObject("StoreServices");
                go.AddComponent<Analytics>();
                var analytics = go.AddComponent<AnaliticsBehaviour>();
                go.AddComponent<UnibillerManager>();
                store = go.AddComponent<Store>();
                store.superSonic = go.AddComponent<SuperSonicBehaviour>();
                store.analitics = analytics;
                for (int i = 0; i < built.Length; i++)
                {
                    built[i] = new GameObject("Item" + i).AddComponent<IAPInformation>();
                    built[i].BuyButton = built[i].gameObject.AddComponent<Button>();
                }
            });
            // One frame lets the new components start before the store is used.
            Host.Frame();
            entries = built;
            return store;
        }

        /// <summary>
        /// The enabled flag of each entry, in entry order, so one array comparison checks all three
        /// buttons.
        /// </summary>
        private static bool[] Enabled(IAPInformation[] entries)
        {
            return Array.ConvertAll(entries, entry => entry.IsEnabled);
        }

        [Fact]
        public void BuyingLocksTheButtonsUntilTheUnpaidAnswerFreesThem()
        {
            monetization.AdsEnabled = true;
            Store store = BuildStore(out IAPInformation[] entries);

            // Starting a purchase must disable all three buy buttons, not just the one pressed.
            store.BtnHandler(1);
            Assert.Equal(new[] { false, false, false }, Enabled(entries));

            // Within 0.1 seconds the purchase reports it was not paid; all buttons come back, no
            // money is added, and ads stay on.
            Wait(0.1f);
            Assert.Equal(new[] { true, true, true }, Enabled(entries));
            Assert.Equal(0, Global.Money);
            Assert.True(monetization.AdsEnabled);
        }

        [Fact]
        public void VideoAndOfferWallPayTheirDatabaseAmounts()
        {
            Store store = BuildStore(out _);

            // A finished video pays exactly the database amount for watching.
            store.ShowVideo();
            Wait(0.1f);
            Assert.Equal(monetization.GetAmountForWatchingVideo(), Global.Money);

            // Opening the offer wall alone pays nothing; money changes only when the offer wall
            // credit arrives.
            store.ShowOfferWall();
            Wait(0.1f);
            Assert.Equal(monetization.GetAmountForWatchingVideo(), Global.Money);
            Supersonic.CreditOfferWallForTest();
            Assert.Equal(monetization.GetAmountForWatchingVideo() + monetization.GetAmountForOfferWall(), Global.Money);
        }

        private static RatingScript BuildRating(out RatingView view)
        {
            RatingScript rating = null;
            RatingView built = null;
            Host.Build(() =>
            {
                var go = new GameObject("Rating");
                rating = go.AddComponent<RatingScript>();
                rating.CanvasGroup = go.AddComponent<CanvasGroup>();
                built = go.AddComponent<RatingView>();
                built.Oke_Button = new GameObject("Rate").AddComponent<Button>();
                built.NotNow_Button = new GameObject("NotNow").AddComponent<Button>();
                built.Never_Button = new GameObject("Never").AddComponent<Button>();
            });
            view = built;
            return rating;
        }

        /// <summary>
        /// Columns are sessions started, levels played and whether the prompt shows. Either counter
        /// reaching 3 triggers it: 3 sessions, or 4 levels. With 2 and 2 it stays hidden. Any
        /// counter that reached 3 is reset to 0, while a lower counter is kept.
        /// </summary>
        [Theory]
        [InlineData(3, 1, true)]
        [InlineData(2, 4, true)]
        [InlineData(2, 2, false)]
        public void RatingIsAskedOnceSessionsOrLevelsReachTheirCount(int sessions, int levels, bool asked)
        {
            RatingScript.SessionsStarted = sessions;
            RatingScript.LevelsPlayed = levels;
            RatingScript rating = BuildRating(out _);

            rating.CheckIfCanAskForRate();
            // 1.2 seconds give the prompt time to fade in.
            Wait(1.2f);

            Assert.Equal(asked ? 1f : 0f, rating.CanvasGroup.alpha);
            Assert.Equal(asked, rating.CanvasGroup.interactable);
            Assert.Equal(sessions >= 3 ? 0 : sessions, RatingScript.SessionsStarted);
            Assert.Equal(levels >= 3 ? 0 : levels, RatingScript.LevelsPlayed);
        }

        [Theory]
        [InlineData("Oke", false)]
        [InlineData("NotNow", true)]
        [InlineData("Never", false)]
        public void RatingAnswerClosesThePromptAndOnlyNotNowKeepsAsking(string answer, bool keepsAsking)
        {
            // Three sessions are enough to show the prompt before an answer is given.
            RatingScript.SessionsStarted = 3;
            RatingScript rating = BuildRating(out RatingView view);
            rating.CheckIfCanAskForRate();
            Wait(1.2f);
            CanvasGroup group = rating.CanvasGroup;

            Button button = answer == "Oke" ? view.Oke_Button : answer == "Never" ? view.Never_Button : view.NotNow_Button;
            button.onClick.Invoke();
            // Waits for the fade-out after the answer.
            Wait(1.2f);

            if (keepsAsking)
            {
                Assert.Equal(0f, group.alpha);
                Assert.False(group.interactable);
            }
            Assert.Equal(keepsAsking, rating.IsEnabled);
            // Unity's overloaded equality makes a destroyed component compare equal to null. Rate
            // and Never remove the prompt for good, while Not now keeps it, hidden and still
            // enabled.
            Assert.Equal(keepsAsking, rating != null);
            Assert.Equal(keepsAsking, RatingScript.GetInstance() != null);
        }

        /// <summary>The reward service with a fixed trusted time; the streak is kept in PlayerPrefs as the game keeps it.</summary>
        private sealed class ClockService : IDailyRewardService
        {
            /// <summary>
            /// Uses the real PlayerPrefs-backed service for saving and loading, so the streak is
            /// stored as the game stores it.
            /// </summary>
            private readonly DailyRewardService prefs = new DailyRewardService { LoadSave = new PlayerPrefsLoadSave() };

            public DateTime Now;

            public ILoadSave LoadSave { get { return prefs.LoadSave; } set { prefs.LoadSave = value; } }
            public int LoadCurrentDay() { return prefs.LoadCurrentDay(); }
            public DateTime LoadLastRewardedDay() { return prefs.LoadLastRewardedDay(); }
            public void SaveCurrentDay(int day) { prefs.SaveCurrentDay(day); }
            public void SaveLastRewardedDay(DateTime time) { prefs.SaveLastRewardedDay(time); }
            /// <summary>
            /// Returns the fixed Now in place of a network time, so the day arithmetic has a known
            /// input.
            /// </summary>
            public DateTime GetSecureTime() { return Now; }
        }

        /// <summary>A view that only records whether the reward was offered.</summary>
        private sealed class OfferView : IDailyRewardView
        {
            public bool Offered;

            /// <summary>
            /// Claims are never raised from this view, so subscriptions are ignored.
            /// </summary>
            public event Action OnClaimReward { add { } remove { } }
            public IDailyRewardModel Model { get; set; }
            public void SetRewardTitles(string[] titles) { }
            public void SetRewardAmounts(string[] amounts) { }
            public void UpdateView() { }
            public void ShowAvailable() { Offered = true; }
        }

        /// <summary>
        /// Columns are stored day, days since the last reward (-1 for never rewarded), reset on
        /// absence, reset after the max days, the day rewarded (-1 for none) and the stored day
        /// afterwards. The same day gives nothing. The next day, or no earlier reward, pays the
        /// stored day and moves it on by one. Three days away resets to 0 with no reward, unless
        /// the absence reset is off. With 7 passed to Init, paying day 6 wraps to 0 only if the
        /// max-days reset is on; otherwise it goes on to 7.
        /// </summary>
        [Theory]
        [InlineData(0, -1, true, true, 0, 1)]
        [InlineData(0, 0, true, true, -1, 0)]
        [InlineData(2, 1, true, true, 2, 3)]
        [InlineData(2, 0, true, true, -1, 2)]
        [InlineData(2, -1, true, true, 2, 3)]
        [InlineData(2, 3, true, true, -1, 0)]
        [InlineData(2, 3, false, true, 2, 3)]
        [InlineData(6, 1, true, true, 6, 0)]
        [InlineData(6, 1, true, false, 6, 7)]
        public void DailyRewardFollowsTheStreakRules(int storedDay, int daysSinceLast, bool resetAfterAbsence, bool resetAfterMaxDays, int rewardedDay, int storedDayAfter)
        {
            var service = new ClockService { Now = new DateTime(2024, 6, 15, 12, 30, 0) };
            service.SaveCurrentDay(storedDay);
            // A negative count leaves no last-reward time saved, as for a player never rewarded.
            if (daysSinceLast >= 0)
                service.SaveLastRewardedDay(service.Now.AddDays(-daysSinceLast));
            var view = new OfferView();
            var controller = new DailyRewardController { Model = new DailyRewardModel(), View = view, Service = service };
            var rewarded = new List<int>();
            // Collects each reported day, so the test can check that at most one reward was given.
            controller.OnRewarded += rewarded.Add;

            controller.Init(7, resetAfterAbsence, resetAfterMaxDays);

            Assert.Equal(rewardedDay < 0 ? new int[0] : new[] { rewardedDay }, rewarded.ToArray());
            Assert.Equal(rewardedDay >= 0, view.Offered);
            Assert.Equal(storedDayAfter, service.LoadCurrentDay());
            if (rewardedDay >= 0)
                Assert.Equal(service.Now, service.LoadLastRewardedDay());
        }

        /// <summary>
        /// 20:00 on the last day against 09:00 on a later day. Only 13 hours pass across New Year,
        /// but the dates differ by one, so day 2 is paid and moves to 3. The second row is a year
        /// and a day apart; by date of month it would look like one day, but the full date gap
        /// triggers the absence reset to 0.
        /// </summary>
        [Theory]
        [InlineData("2024-12-31", "2025-01-01", 3)]
        [InlineData("2024-06-15", "2025-06-16", 0)]
        public void TheDayDifferenceCountsWholeDatesAcrossYears(string last, string now, int storedDayAfter)
        {
            var clock = new ClockService { Now = DateTime.Parse(now).AddHours(9) };
            clock.SaveCurrentDay(2);
            clock.SaveLastRewardedDay(DateTime.Parse(last).AddHours(20));
            var controller = new DailyRewardController { Model = new DailyRewardModel(), View = new OfferView(), Service = clock };

            controller.Init(7, true, true);

            Assert.Equal(storedDayAfter, clock.LoadCurrentDay());
        }

        [Fact]
        public void TheLastRewardTimeReadsTheSameAfterTheLocaleChanges()
        {
            var service = new DailyRewardService { LoadSave = new PlayerPrefsLoadSave() };
            var time = new DateTime(2024, 6, 15, 12, 30, 0);
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Saving under German formatting and reading under US formatting must give back
                // the same time, so the stored value cannot depend on the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                service.SaveLastRewardedDay(time);
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(time, service.LoadLastRewardedDay());
            }
            finally
            {
                // CurrentCulture applies to the whole thread, so it is restored to keep later
                // tests unaffected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ASilentTimeServerDoesNotHoldUpTheStart()
        {
            // Listens on loopback port 13, the Daytime protocol port, and never answers a
            // connection.
            var server = new TcpListener(IPAddress.Loopback, 13);
            server.Start();
            try
            {
                Task<DateTime> time = Task.Run(() => new DailyRewardService().GetSecureTime());
                // The lookup must give up within 15 seconds and return DateTime.MinValue, not hang
                // waiting for the silent server.
                Assert.True(time.Wait(15000));
                Assert.Equal(DateTime.MinValue, time.Result);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AStreakPastTheLastRewardKeepsGettingTheLast()
        {
            DailyRewardMediator mediator = null;
            DailyRewardView view = null;
            Host.Build(() =>
            {
                var go = new GameObject("DailyReward");
                view = go.AddComponent<DailyRewardView>();
                view.CanvasGroup = go.AddComponent<CanvasGroup>();
                view.ShowButton = new GameObject("Show").AddComponent<Button>();
                view.ClaimButton = new GameObject("Claim").AddComponent<Button>();
                view.RewardTitleLabels = TwoDays<Text>();
                view.RewardAmountLabels = TwoDays<Text>();
                view.RewardIconImages = TwoDays<Image>();
                view.BorderImages = TwoDays<Image>();
                mediator = go.AddComponent<DailyRewardMediator>();
                mediator.MaxDays = 2;
                mediator.Rewards = new[] { new RewardModel { Name = "Day 1", Amount = 100 }, new RewardModel { Name = "Day 2", Amount = 200 } };
            });
            // One frame lets the mediator start and set up the view before the claim.
            Host.Frame();
            // The first claim pays the first reward, 100.
            view.ClaimButton.onClick.Invoke();
            Assert.Equal(100, Global.Money);

            // The day just granted, as the controller reports it, is past the last reward.
            typeof(DailyRewardMediator).GetField("day", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mediator, 2);
            // With day 2 and only two rewards, the claim pays the last one, 200, bringing money to
            // 300.
            view.ClaimButton.onClick.Invoke();
            Assert.Equal(300, Global.Money);
        }

        /// <summary>
        /// One component per reward day, matching the two days set on the mediator.
        /// </summary>
        private static T[] TwoDays<T>() where T : Component
        {
            return new[] { new GameObject("Day1").AddComponent<T>(), new GameObject("Day2").AddComponent<T>() };
        }

        /// <summary>
        /// Columns are whether the Analytics component is present, whether sending is enabled, and
        /// whether the event should appear in the log. An event is sent only when both are true.
        /// </summary>
        [Theory]
        [InlineData(true, true, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        public void AnalyticsSendsOnlyWhenEnabledAndPresent(bool present, bool enabled, bool sent)
        {
            AnaliticsBehaviour analytics = null;
            Host.Build(() =>
            {
                var go = new GameObject("Analytics");
                if (present)
                    go.AddComponent<Analytics>();
                analytics = go.AddComponent<AnaliticsBehaviour>();
                analytics.IsEnabled = enabled;
            });
            // One frame lets the analytics behaviour start and find the Analytics component, if
            // there is one.
            Host.Frame();

            // Captures what the button event writes to the log.
            string log = Logged(() => analytics.PlayerPressedButton("Store", "ShowRewardedVideo"));

            Assert.Equal(sent, log.Contains("Analytics event: Button: Store | ShowRewardedVideo"));
        }
    }
}
