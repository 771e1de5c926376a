/*
 * Runs a memory game: fruits from a pool of twenty are flashed one at a time, and the player must
 * then pick the fruit shown at a named position from six choices, against a 30-second clock.
 * setupNewQ adjusts the difficulty and clears state, then createImageAnim shows one fruit per call
 * and is re-entered from DoubleAnimationUsingKeyFrames_Completed until every fruit has been shown.
 * After that, displayStatus lays out the choices. The clock counts down only while bTickerOn is
 * set, which happens once the choices finish animating and ends with a tap. A tap scores the
 * answer and plays a blink whose completion starts the next question; when the clock reaches zero
 * the page moves to the result page with the level and score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Media.Imaging;
using System.Linq;

namespace FruitMemory2.Assets.Images
{
    public partial class GamePage : PhoneApplicationPage
    {
        // Image Width and Height (set to 120x90)
        int IMG_WIDTH = 120;
        int IMG_HEIGHT = 90;

        string[] numberText = {"1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th" };
		/// <summary>
		/// Holds the Level query value, which is passed on to the result page.
		/// </summary>
		string level="";
		
        // image array
        Border[] imageArr = new Border[20];
        /// <summary>
        /// A second frame for each fruit, used in the choice row. An element can have only one
        /// parent, so this lets the same fruit sit on the display canvas and in the selector at
        /// once.
        /// </summary>
        Border[] imageStatusArr = new Border[20];
        /// <summary>
        /// optionsInQ is how many fruits are flashed per question, kept between iMinOptionsInQ and
        /// iMaxOptionsInQ by setupNewQ. levelBonus is added to the score for each correct answer.
        /// </summary>
        int iMinOptionsInQ, iMaxOptionsInQ, optionsInQ = 2, levelBonus=0, iCurrentOption;
        /// <summary>
        /// arrStatus holds the six fruit numbers offered as choices (1 to 20), with 0 meaning an
        /// empty slot. imageNumArr holds the flashed fruits in the order shown.
        /// </summary>
        int[] imageNumArr, arrStatus = new int[6];
		/// <summary>
		/// iCorrectSequence counts consecutive right answers; it both raises the score and drives
		/// the change in difficulty.
		/// </summary>
		int iCorrectQ = 0, iCorrectSequence = 0, iCurrentQuestion = 0;
        bool bTickerOn;
        /// <summary>
        /// Counts 100 ms ticks while the clock runs; every tenth tick takes a second off the clock.
        /// </summary>
        int iTickerCount;
        DispatcherTimer dt;
        // One generator for every draw, so the question, the choices and their shuffle don't share a seed.
        Random rnd = new Random();

        // Constructor
        public GamePage()
        {
            InitializeComponent();
            initImages();
        }
		
		private void setupNewQ()
		{
			// Skipped before the first question, so the level's starting count is used as is.
			// Example: Easy starts at 2 fruits; after two right answers in a row the streak is 2,
			// so the next question shows 3, and a wrong answer (streak 0) drops it back to 2.
			if(iCurrentQuestion!=0)
			{
				if(iCorrectSequence%2==0 && iCorrectSequence>0 && optionsInQ<iMaxOptionsInQ)
				{
					optionsInQ+=1;
				}
				else if(iCorrectSequence==0 && optionsInQ>iMinOptionsInQ)
				{
					optionsInQ-=1;
				}
			}
			resetVars();
			createImageAnim();
		}
		
		private void resetVars()
		{
			iCurrentOption=0;
            // Sized to this question's count, so it must be rebuilt whenever optionsInQ changes.
            imageNumArr = new int[optionsInQ];
            iCorrectQ = 0;
			bTickerOn = false;
            for (int i = 0; i < arrStatus.Length; i++)
            {
                // Zeroing matters because getStatusImages uses Contains to skip numbers already
                // placed; stale entries would be treated as taken.
                arrStatus[i] = 0;
            }
			Tick.Opacity = 0; 
			Cross.Opacity = 0;
			ContentCanvas.Children.Clear();
			FruitSelector.Children.Clear();
			textQ.Text = "";
		}
		
		private void chooseCorrectQ()
		{
			// A zero-based position among the flashed fruits. It indexes numberText, whose ten
			// entries cover the largest count of 10.
			iCorrectQ = rnd.Next(optionsInQ);
			// update textQ
			textQ.Text = "Select " + numberText[iCorrectQ] + " fruit";
		}

        private int[] getStatusImages()
        {
			int i = 0;
            // Step 1: add correct element
            arrStatus[i] = imageNumArr[iCorrectQ];
            i++;
			// Step 2: add remaining images
            foreach (int item in imageNumArr)
            {
                // Adds other flashed fruits, skipping repeats and zero entries, until four slots
                // are filled.
                if (item != 0 && !arrStatus.Contains(item) && i < 4)
                {
                    arrStatus[i] = item;
                    i++;
                }
            }
            int numRandomRemaining;
            // Fills the remaining slots with distinct random fruits from 1 to 20. With twenty
            // fruits and six slots a free number always exists, so the loop ends.
            while (i < arrStatus.Length)
            {
                numRandomRemaining = rnd.Next(20) + 1;
                if (!arrStatus.Contains(numRandomRemaining))
                {
                    arrStatus[i] = numRandomRemaining;
                    i++;
                }
            }
            // Shuffles arrStatus in place, so callers may ignore the returned reference.
            return shuffleArray(arrStatus);
        }

        private int[] shuffleArray(int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                // Swaps each position with a random one, which may be itself.
                swap(arr, i, rnd.Next(arr.Length));
            }
            return arr;
        }

        private void swap(int[] arr, int i, int j)
        {
            int temp = arr[i];
            arr[i] = arr[j];
            arr[j] = temp;
        }
        private void initImages()
        {
            // The frame for fruit n is stored at index n-1, matching the lookups in createImage
            // and displayStatus.
            for (int i = 0; i < imageArr.Length; i++)
            {
                imageArr[i] = createBaseImage(i + 1) as Border;
            }
            for (int i = 0; i < imageStatusArr.Length; i++)
            {
                imageStatusArr[i] = createBaseImage(i + 1) as Border;
            }
        }

        private void initTicker()
        {
            textTimeLeft.Text = "00:30";
            dt = new DispatcherTimer();
            // A 100 ms interval; dt_Tick turns every tenth tick into one second.
            dt.Interval = new TimeSpan(0, 0, 0, 0, 100);
            dt.Tick += new EventHandler(dt_Tick);
            dt.Start();
        }

        void dt_Tick(object sender, EventArgs e)
        {
            if (bTickerOn)
            {
                iTickerCount++;
                if (iTickerCount % 10 == 0)
                {
                    // The seconds are read back from the displayed text, so the label is the
                    // countdown's only state. For example, "00:30" gives 30 and then shows
                    // "00:29".
                    int iSecondsLeft = Int16.Parse(textTimeLeft.Text.Split(':')[1]);
                    if (iSecondsLeft > 0)
                    {
                        iSecondsLeft -= 1;
                        textTimeLeft.Text = "00:" + iSecondsLeft.ToString("00");
                    }
                    else
                    {
                        // Unhooks the handler before leaving, so the timer stops acting on this
                        // page.
                        dt.Tick -= new EventHandler(dt_Tick);
                        NavigationService.Navigate(new Uri("/ResultPage.xaml?Level=" + level + "&Score=" + textScore.Text, UriKind.RelativeOrAbsolute));
                    }
                }
            }
        }

        private void createImageAnim()
        {
            // Incremented on every call: once per fruit and once more when the choices appear. It
            // is therefore nonzero once the first question starts.
            iCurrentQuestion++;

            if (iCurrentOption < optionsInQ)
            {
                // create a random number
                int num = rnd.Next(20) + 1;
                UIElement Img = createImage(num);

                // The frame may already be on the canvas from an earlier fruit in this question,
                // so a repeated fruit is not added again.
                if (!ContentCanvas.Children.Contains(Img))
                {
                    ContentCanvas.Children.Add(Img);
                }

                // stop animation, set image num, start animation
                myStoryboard.Stop();
                imageNumArr[iCurrentOption] = num;
                iCurrentOption++;
                // Restarting the storyboard animates this fruit.
                // DoubleAnimationUsingKeyFrames_Completed calls back into this method to show the
                // next one.
                myStoryboard.Begin();
            }

            else
            {
                chooseCorrectQ();
                displayStatus();
            }
        }

        private void displayStatus()
        {
            // Fills and shuffles arrStatus in place; the result is read from that field below.
            getStatusImages();
            // Step 1: create 6 status images
            sbAnsOptions.Stop();
            for (int i = 0; i < arrStatus.Length; i++)
            {
                Border img = imageStatusArr[arrStatus[i] - 1];
                // Grid column i records the choice's slot, which Image_Tap reads back to find the
                // tapped fruit.
                Grid.SetColumn(img, i);
                Storyboard.SetTarget(sbAnsOptions.Children[i], img);
                // Each question adds a handler here. Image_Tap removes them all after one tap, so
                // they do not stack up and only one answer counts.
                img.Tap += new EventHandler<GestureEventArgs>(Image_Tap);
                FruitSelector.Children.Add(img);
            }

            // Step 2: Start animation
            sbAnsOptions.Begin();
        }

        private UIElement createBaseImage(int iImageNum)
        {
            var imageFrame = new Border()
            {
                BorderBrush = new SolidColorBrush(Colors.Black),
                BorderThickness = new Thickness(5),
                Padding = new Thickness(3),
                Opacity = 1
            };
            var imageBrush = new ImageBrush();
            imageBrush.ImageSource = new BitmapImage(new Uri("/FruitMemory2;component/Assets/Images/" + iImageNum + ".png", UriKind.RelativeOrAbsolute));
            imageBrush.Stretch = Stretch.UniformToFill;

            imageFrame.Width = IMG_WIDTH;
            imageFrame.Height = IMG_HEIGHT;
            imageFrame.HorizontalAlignment = HorizontalAlignment.Stretch;
            imageFrame.VerticalAlignment = VerticalAlignment.Stretch;
            imageFrame.Background = imageBrush;
            return imageFrame;
        }

        // Reuses fruit n's frame, so the same element comes back each time that fruit is shown.
        private UIElement createImage(int iImageNum)
        {
            return imageArr[iImageNum - 1];
        }

        private void home_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            myStoryboard.Stop();
            sbAnsOptions.Stop();
            blinkAnswer.Stop();
            ContentCanvas.Children.Clear();

            InitializeComponent();
            // New Q

            if (NavigationContext.QueryString.TryGetValue("Level", out level))
            {
                textTimeLeft.Text = "00:30";
                if (level.Equals("Easy"))
                {
                    optionsInQ = 2;
					iMinOptionsInQ = 2;
					iMaxOptionsInQ = 3;
                }
                else if (level.Equals("Medium"))
                {
					iMinOptionsInQ = 3;
					iMaxOptionsInQ = 5;
					optionsInQ = 3;
                    levelBonus = 10;
                }
                else
                {
                    iMinOptionsInQ = 4;
					iMaxOptionsInQ = 10;
					optionsInQ = 5;
                    levelBonus = 20;
                }
                setupNewQ();
                initTicker();
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Left running, the storyboards would start the answer clock again on a page that is gone,
            // and the timer would tick on beside the new one that a return makes.
            if (dt != null)
            {
                dt.Stop();
            }
            myStoryboard.Stop();
            sbAnsOptions.Stop();
            blinkAnswer.Stop();
            resetVars();
            textTimeLeft.Text = "00:30";
        }

        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            myStoryboard.Stop();
            createImageAnim();
        }

        private void Image_Tap(object sender, GestureEventArgs e)
        {
            int column = Grid.GetColumn(sender as Border);
            for (int i = 0; i < arrStatus.Length; i++)
            {
                Border img = imageStatusArr[arrStatus[i] - 1];
                img.Tap -= new EventHandler<GestureEventArgs>(Image_Tap);
            }
            sbAnsOptions.Stop();
            blinkAnswer.Stop();
			// The choice is right when its fruit number equals the fruit flashed at the asked
			// position.
			if (arrStatus[column]==imageNumArr[iCorrectQ])
            {
                Tick.Opacity = 1; Storyboard.SetTarget(blinkAnswer, Tick);
                // The gain is 10 per flashed fruit, plus 10 per prior consecutive right answer,
                // plus the level bonus. For example, Medium with 3 fruits and a streak of 2 gives
                // 30 + 20 + 10 = 60.
                textScore.Text = "" + (Int32.Parse(textScore.Text) + (10 * optionsInQ) + (iCorrectSequence * 10) + levelBonus);
				iCorrectSequence++;
			}
			else
			{
                Cross.Opacity = 1; Storyboard.SetTarget(blinkAnswer, Cross);
				iCorrectSequence = 0;
			}
			blinkAnswer.Begin();
			// Stops the clock until the next question's choices finish animating.
			bTickerOn = false;
        }

        private void AnsOptions_Completed(object sender, EventArgs e)
        {
            // The clock starts only once the choices are fully shown, so the fruit playback does
            // not use up the 30 seconds.
            bTickerOn = true;
        }

        private void blinkAnswer_Completed(object sender, EventArgs e)
        {
            // Chains to the next question once the right or wrong mark has blinked.
            setupNewQ();
        }
    }
}
