/*
 * Plays the FruitMemory2 app on the stub phone. Each test starts it afresh with Device.Start,
 * finds elements by x:Name on the page now in the frame, and taps them. Wait moves the shared stub
 * clock, so timers and storyboards fire only when a test advances time. The game page's private
 * fields are read by reflection to learn which fruit is asked and where it sits among the choices.
 * Start clears pending alarms and creates a new App, so one test's timers do not run in the next.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using FruitMemory2.Assets.Images;
using Microsoft.Phone.Shell;
using Phone;
using Xunit;

// The runtime, like the phone, runs one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FruitMemory2.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Given a name, taps that element on the start page. The theory below checks that rect11
        /// to rect13 each open the game page.
        /// </summary>
        static Device Start(string level = null)
        {
            var device = Device.Start(typeof(App).Assembly);
            if (level != null)
                device.Tap((UIElement)Named(device, level));
            return device;
        }

        /// <summary>
        /// FindName looks only among the names the stub XAML loader recorded for the page now in
        /// the frame, so after a navigation it finds the new page's elements.
        /// </summary>
        static object Named(Device device, string name) => ((FrameworkElement)device.Frame.Content).FindName(name);

        static string Text(Device device, string name) => ((TextBlock)Named(device, name)).Text;

        /// <summary>
        /// A misspelled field name makes GetField return null, so the call throws
        /// NullReferenceException. A wrong T throws InvalidCastException.
        /// </summary>
        static T Field<T>(object page, string name) => (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

        /// <summary>
        /// Goes through Device.Advance, so an exception from a timer or storyboard handler reaches
        /// the app's UnhandledException handler first.
        /// </summary>
        static void Wait(Device device, double seconds) => device.Advance(TimeSpan.FromSeconds(seconds));

        // Taps the asked fruit among the waiting choices, or the choice beside it.
        static void Choose(Device device, bool right)
        {
            var game = device.Frame.Content;
            // column is where the asked fruit sits among the choices. With imageNumArr {4, 7} and
            // iCorrectQ 1, the asked fruit is 7; if arrStatus is {3, 7, 1, 0, 5, 2}, column is 1.
            // A wrong tap takes (column + 1) % 6, so column 5 wraps to 0. This relies on
            // FruitSelector's children being in arrStatus order.
            var column = Array.IndexOf(Field<int[]>(game, "arrStatus"), Field<int[]>(game, "imageNumArr")[Field<int>(game, "iCorrectQ")]);
            device.Tap(((Grid)Named(device, "FruitSelector")).Children[right ? column : (column + 1) % 6]);
        }

        /// <summary>
        /// Single throws unless LayoutRoot holds exactly one Button.
        /// </summary>
        static void Home(Device device) => device.Tap(((Panel)Named(device, "LayoutRoot")).Children.OfType<Button>().Single());

        [Fact]
        public void StartsOnTheMenuWithTheFrameAsRootVisual()
        {
            var device = Start();
            Assert.IsType<MainPage>(device.Frame.Content);
            Assert.Same(((App)device.App).RootFrame, device.App.RootVisual);
        }

        /// <summary>
        /// Each row gives a menu element, the sequence length the game starts with, the
        /// iMinOptionsInQ and iMaxOptionsInQ limits, and levelBonus.
        /// </summary>
        [Theory]
        [InlineData("rect11", 2, 2, 3, 0)]
        [InlineData("rect12", 3, 3, 5, 10)]
        [InlineData("rect13", 5, 4, 10, 20)]
        public void EachLevelOpensTheGameWithItsLengthLimitsAndBonus(string button, int length, int min, int max, int bonus)
        {
            var game = Assert.IsType<GamePage>(Start(button).Frame.Content);
            Assert.Equal(length, Field<int[]>(game, "imageNumArr").Length);
            Assert.Equal((min, max, bonus), (Field<int>(game, "iMinOptionsInQ"), Field<int>(game, "iMaxOptionsInQ"), Field<int>(game, "levelBonus")));
        }

        [Fact]
        public void AQuestionShowsTheFruitsAsksAndScoresTheTap()
        {
            var device = Start("rect12");
            var game = device.Frame.Content;
            // rect12 starts with three fruits. The question is still empty at 2.9 s and shown by
            // 3.5 s.
            Wait(device, 2.9);
            Assert.Equal("", Text(device, "textQ"));
            Wait(device, 0.6);
            var asked = Field<int>(game, "iCorrectQ");
            // iCorrectQ counts from zero, so 1 reads "2nd".
            Assert.Equal("Select " + new[] { "1st", "2nd", "3rd" }[asked] + " fruit", Text(device, "textQ"));
            var choices = Field<int[]>(game, "arrStatus");
            Assert.Equal(6, choices.Distinct().Count());
            Assert.Contains(Field<int[]>(game, "imageNumArr")[asked], choices);
            Choose(device, true);
            Choose(device, true);
            Assert.Equal((1.0, "40"), (((UIElement)Named(device, "Tick")).Opacity, Text(device, "textScore")));
            // Each wait is one second after the answer, plus the sequence length, plus half a
            // second, as the length test waits. 3 and then 4 are the lengths this test expects.
            Wait(device, 1 + 3 + 0.5);
            Choose(device, true);
            Assert.Equal("90", Text(device, "textScore"));
            Wait(device, 1 + 4 + 0.5);
            // A wrong choice hides Tick, shows Cross and leaves the score at 90.
            Choose(device, false);
            Assert.Equal((0.0, 1.0, "90"), (((UIElement)Named(device, "Tick")).Opacity, ((UIElement)Named(device, "Cross")).Opacity, Text(device, "textScore")));
        }

        [Fact]
        public void LengthGrowsAndShrinksWithinTheLevelsLimits()
        {
            var device = Start("rect11");
            var game = device.Frame.Content;
            // Select is deferred, so these waits and taps run only when Assert.Equal enumerates
            // lengths. Enumerating lengths again would play further questions.
            var lengths = new[] { false, true, true, true, true, false }.Select(right =>
            {
                Wait(device, Field<int[]>(game, "imageNumArr").Length + 0.5);
                Choose(device, right);
                Wait(device, 1);
                return Field<int[]>(game, "imageNumArr").Length;
            });
            // Traced within rect11's limits of 2 and 3: a wrong answer at 2 keeps 2, the first
            // right answer still gives 2 and the second gives 3, further right answers stay at 3,
            // and one wrong answer drops back to 2.
            Assert.Equal(new[] { 2, 2, 3, 3, 3, 2 }, lengths);
        }

        [Fact]
        public void TheAnswerClockRunsWhileTheChoicesWaitThenOpensTheResults()
        {
            var device = Start("rect11");
            // Leaving the game and coming back to it must not start a second clock.
            device.Frame.Navigate(new Uri("/ResultPage.xaml?Level=Easy&Score=0", UriKind.Relative));
            device.Back();
            // 2.5 s covers the two starting fruits plus half a second, after which the choices
            // wait for a tap.
            Wait(device, 2.5);
            Choose(device, true);
            Wait(device, 3.4);
            // 3.4 s after the answer the countdown reads 00:30, and 30.5 s later it reads 00:00.
            // Within another 0.6 s the frame opens ResultPage, passing the level and the 20 points
            // scored as query values.
            Assert.Equal("00:30", Text(device, "textTimeLeft"));
            Wait(device, 30.5);
            Assert.Equal("00:00", Text(device, "textTimeLeft"));
            Wait(device, 0.6);
            var results = Assert.IsType<ResultPage>(device.Frame.Content);
            Assert.Equal("Easy", results.NavigationContext.QueryString["Level"]);
            Assert.Equal("20", results.NavigationContext.QueryString["Score"]);
        }

        [Fact]
        public void ResultsShowTheScoreAndTheLevelsMedal()
        {
            var device = Start();
            device.Frame.Navigate(new Uri("/ResultPage.xaml?Level=Medium&Score=1100", UriKind.Relative));
            // Screen prints each visible element as its number, type, name, text and picture file.
            // So "textScoreValue 1100" is a TextBlock's name followed by its text, and
            // "ellipseResult SilverMedal.png" is the image filling that Ellipse.
            Assert.Contains("textScoreValue 1100", device.Screen());
            Assert.Contains("ellipseResult SilverMedal.png", device.Screen());
        }

        [Fact]
        public void MedalThresholdsRiseWithTheLevel()
        {
            var device = Start();
            // Each level's scores sit on its boundaries. One point above the silver threshold
            // gives gold: Easy 1000, Medium 1250, Expert 1500. Bronze is checked at 700, 1000 and
            // 1250.
            foreach (var (level, score, medal) in new[] { ("Easy", 1001, "Gold"), ("Easy", 1000, "Silver"), ("Easy", 700, "Bronze"),
                ("Medium", 1251, "Gold"), ("Medium", 1250, "Silver"), ("Medium", 1000, "Bronze"),
                ("Expert", 1501, "Gold"), ("Expert", 1500, "Silver"), ("Expert", 1250, "Bronze") })
            {
                device.Frame.Navigate(new Uri($"/ResultPage.xaml?Level={level}&Score={score}", UriKind.Relative));
                Assert.Contains($"ellipseResult {medal}Medal.png", device.Screen());
            }
            // Without a Level or a Score query value, no medal image is shown.
            device.Frame.Navigate(new Uri("/ResultPage.xaml?Score=2000", UriKind.Relative));
            Assert.DoesNotContain("Medal", device.Screen());
            device.Frame.Navigate(new Uri("/ResultPage.xaml?Level=Easy", UriKind.Relative));
            Assert.DoesNotContain("Medal", device.Screen());
        }

        [Fact]
        public void ScoresAbove32767AreCountedAndJudged()
        {
            var device = Start("rect11");
            ((TextBlock)Named(device, "textScore")).Text = "40000";
            Wait(device, 2.5);
            Choose(device, true);
            Assert.Equal("40020", Text(device, "textScore"));
            device.Frame.Navigate(new Uri("/ResultPage.xaml?Level=Easy&Score=40020", UriKind.Relative));
            Assert.Contains("ellipseResult GoldMedal.png", device.Screen());
        }

        [Fact]
        public void HomeFromTheGameAndTheResultsOpensTheMenu()
        {
            var device = Start("rect11");
            Home(device);
            // 40 s exceeds the answer clock seen above, so this checks that nothing left running
            // by the game moves the frame to results.
            Wait(device, 40);
            Assert.IsType<MainPage>(device.Frame.Content);
            device.Frame.Navigate(new Uri("/ResultPage.xaml?Level=Easy&Score=0", UriKind.Relative));
            Home(device);
            Assert.IsType<MainPage>(device.Frame.Content);
        }

        [Fact]
        public void BackOnTheMenuAfterAGameClosesTheApp()
        {
            var device = Start("rect11");
            Home(device);
            var closed = false;
            PhoneApplicationService.Current.Closing += (sender, e) => closed = true;
            // Device.Back returns false only when OnBackKeyPress does not cancel and the frame
            // cannot go back. It then raises Closing.
            Assert.False(device.Back());
            Assert.True(closed);
        }
    }
}
