using System;
using System.Reflection;
using System.Windows;
using FruitMemory2.Assets.Images;
using Phone;
using Xunit;

// The runtime, like the phone, runs one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FruitMemory2.Tests
{
    public class GameTests
    {
        static Device Start()
        {
            return Device.Start(typeof(App).Assembly);
        }

        static object Named(Device device, string name)
        {
            return ((FrameworkElement)device.Frame.Content).FindName(name);
        }

        static T Field<T>(object page, string name)
        {
            return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        [Fact]
        public void StartsOnTheMenuWithTheFrameAsRootVisual()
        {
            var device = Start();
            Assert.IsType<MainPage>(device.Frame.Content);
            Assert.Same(((App)device.App).RootFrame, device.App.RootVisual);
        }

        [Theory]
        [InlineData("rect11", 2, 2, 3, 0)]
        [InlineData("rect12", 3, 3, 5, 10)]
        [InlineData("rect13", 5, 4, 10, 20)]
        public void EachLevelOpensTheGameWithItsLengthLimitsAndBonus(string button, int length, int min, int max, int bonus)
        {
            var device = Start();
            device.Tap((UIElement)Named(device, button));
            var game = Assert.IsType<GamePage>(device.Frame.Content);
            Assert.Equal(length, Field<int[]>(game, "imageNumArr").Length);
            Assert.Equal((min, max, bonus), (Field<int>(game, "iMinOptionsInQ"), Field<int>(game, "iMaxOptionsInQ"), Field<int>(game, "levelBonus")));
        }
    }
}
