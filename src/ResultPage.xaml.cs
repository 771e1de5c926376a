/*
 * Shows the final score passed in the query and picks a gold, silver or bronze medal. The
 * thresholds rise with the difficulty level. The chosen image fills an ellipse and starts its
 * storyboard.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace FruitMemory2
{
    public partial class ResultPage : PhoneApplicationPage
    {
        public ResultPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Stopped first so that a repeat visit replays the animation from its start.
            sbEllipse.Stop();
            base.OnNavigatedTo(e);
            String level;
            String sScore;
            // Both values are needed; if either is missing, neither the score nor a medal is
            // shown.
            if (NavigationContext.QueryString.TryGetValue("Score", out sScore) && NavigationContext.QueryString.TryGetValue("Level", out level))
            {
                textScoreValue.Text = sScore;
                int iScore = Int32.Parse(sScore);
                // Thresholds are strict: on Easy, 1001 earns gold, while exactly 1000 earns
                // silver.
                if (level.Equals("Easy"))
                {
                    if (iScore > 1000)
                    {
                        loadImage("Assets/Images/GoldMedal.png");
                    }
                    else if (iScore > 700)
                    {
                        loadImage("Assets/Images/SilverMedal.png");
                    }
                    else
                    {
                        loadImage("Assets/Images/BronzeMedal.png");
                    }
                }
                else if (level.Equals("Medium"))
                {
                    // Medium example: 1100 is not above 1250 but is above 1000, so it earns
                    // silver.
                    if (iScore > 1250)
                    {
                        loadImage("Assets/Images/GoldMedal.png");
                    }
                    else if (iScore > 1000)
                    {
                        loadImage("Assets/Images/SilverMedal.png");
                    }
                    else
                    {
                        loadImage("Assets/Images/BronzeMedal.png");
                    }
                }
                else
                {
                    // Any level not named Easy or Medium, including Expert, uses the highest
                    // thresholds.
                    if (iScore > 1500)
                    {
                        loadImage("Assets/Images/GoldMedal.png");
                    }
                    else if (iScore > 1250)
                    {
                        loadImage("Assets/Images/SilverMedal.png");
                    }
                    else
                    {
                        loadImage("Assets/Images/BronzeMedal.png");
                    }
                }
            }
        }

        private void loadImage(String image)
        {
            ImageBrush imgBrush = new ImageBrush();
            imgBrush.ImageSource = new BitmapImage(new Uri(image, UriKind.RelativeOrAbsolute));
            ellipseResult.Fill = imgBrush;
            // Each call replaces the fill and starts the medal animation.
            sbEllipse.Begin();
        }

        private void home_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }
    }
}
