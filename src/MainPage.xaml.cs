/*
 * Starting page whose three buttons open the game page at Easy, Medium or Expert difficulty
 * through a Level query value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace FruitMemory2
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        

        private void rect11_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/GamePage.xaml?Level=Easy", UriKind.RelativeOrAbsolute));
        }

        private void rect12_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/GamePage.xaml?Level=Medium", UriKind.RelativeOrAbsolute));
        }

        private void rect13_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/GamePage.xaml?Level=Expert", UriKind.RelativeOrAbsolute));
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Clears the whole back stack, so Back from here cannot return to earlier game or
            // result pages. With no entry left, the default handling leaves the app.
            while (NavigationService.CanGoBack)
            {
                NavigationService.RemoveBackEntry();
            }
            base.OnBackKeyPress(e);
        }
    }
}
