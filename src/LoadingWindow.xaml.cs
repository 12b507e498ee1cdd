/*
 * Drives a spinner in a loading window: one timer rotates it while the window is visible, and
 * callers can change the status text through ChengeInfo.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace StoreMan
{
	public partial class LoadingWindow : Window
	{
		readonly DispatcherTimer animationTimer;
		public LoadingWindow()
		{
			InitializeComponent();
			// ContextIdle priority runs ticks only after higher-priority dispatcher work, so the
			// spinner does not compete with layout and input.
			animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
            animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 90);
			Start();
		}
        public void ChengeInfo(string LoandingInfo)
        {
            TxtInfo.Text = LoandingInfo;
        }

		private void Start()
		{
			animationTimer.Tick += HandleAnimationTick;
			animationTimer.Start();
		}
		
		private void Stop()
		{
			animationTimer.Stop();
			animationTimer.Tick -= HandleAnimationTick;
		}


		private void HandleAnimationTick(object sender, EventArgs e)
		{
			// Adds 38 degrees every 90 ms and wraps at 360, e.g. 342 + 38 = 380 becomes 20.
			SpinnerRotate.Angle = (SpinnerRotate.Angle + 38) % 360;
		}

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            // Places nine dots on a circle at angles π + k·π/5 for k = 0 to 8, leaving the tenth
            // slot empty.
            SetPosition(C0, Math.PI, 0, Math.PI / 5);
			SetPosition(C1, Math.PI, 1, Math.PI / 5);
			SetPosition(C2, Math.PI, 2, Math.PI / 5);
			SetPosition(C3, Math.PI, 3, Math.PI / 5);
			SetPosition(C4, Math.PI, 4, Math.PI / 5);
			SetPosition(C5, Math.PI, 5, Math.PI / 5);
			SetPosition(C6, Math.PI, 6, Math.PI / 5);
			SetPosition(C7, Math.PI, 7, Math.PI / 5);
            SetPosition(C8, Math.PI, 8, Math.PI / 5);

        }

		private void SetPosition(Ellipse ellipse, double offset, double posOffSet, double step)
		{
			// Radius 50 around (50, 50); k = 0 gives angle π, so left = 50 + sin π·50 = 50 and top
			// = 50 + cos π·50 = 0.
			ellipse.SetValue(Canvas.LeftProperty, 50.0 + Math.Sin(offset + (posOffSet * step)) * 50);
			ellipse.SetValue(Canvas.TopProperty, 50 + Math.Cos(offset + (posOffSet * step)) * 50);
		}

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
			bool isVisible = (bool)e.NewValue;
			// Stops the timer while the window is hidden and restarts it when it is shown again.
			if (isVisible)
				Start();
			else
				Stop();
        }
	}
}
