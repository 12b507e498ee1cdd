/*
 * A loading page that draws nine ellipses on a circle and turns them with a timer-driven rotation.
 * The constructor starts the timer. Unloading stops it, and a visibility change starts or stops it
 * to match. ChengeInfo replaces the caption shown under the spinner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    public partial class PageLoading : Page
    {
        readonly DispatcherTimer animationTimer;
        public PageLoading()
        {
            InitializeComponent();
            // At ContextIdle priority, ticks are handled only after higher-priority dispatcher
            // work such as layout and input.
            this.animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
            this.animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 90);
            this.Start();
        }
        /// <summary>
        /// 改变loading页面显示的数据
        /// </summary>
        /// <param name="LoandingInfo"></param>
        public void ChengeInfo(string LoandingInfo)
        {
            TxtInfo.Text = LoandingInfo;
        }

        void Start()
        {
            this.animationTimer.Tick += new EventHandler(HandleAnimationTick);
            this.animationTimer.Start();
        }

        void Stop()
        {
            this.animationTimer.Stop();
            // Removing a new delegate works because delegates for the same method and target
            // compare equal, so this detaches the handler Start added.
            this.animationTimer.Tick -= new EventHandler(HandleAnimationTick);
        }

        void HandleAnimationTick(object sender, EventArgs e)
        {
            // The modulo keeps the angle within 0 to 359. For example, 342 + 38 gives 380, which
            // wraps to 20.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 38) % 360;
        }

        void HandleLoaded(object sender, RoutedEventArgs e)
        {
            const double offset = Math.PI;
            // The step is a tenth of a circle, 36 degrees, while only nine ellipses are placed at
            // 0 to 288 degrees, so the slot at 324 degrees stays empty.
            const double step = Math.PI * 2 / 10.0;

            SetPosition(C0, offset, 0, step);
            SetPosition(C1, offset, 1, step);
            SetPosition(C2, offset, 2, step);
            SetPosition(C3, offset, 3, step);
            SetPosition(C4, offset, 4, step);
            SetPosition(C5, offset, 5, step);
            SetPosition(C6, offset, 6, step);
            SetPosition(C7, offset, 7, step);
            SetPosition(C8, offset, 8, step);
        }

        void SetPosition(Ellipse ellipse, double offset, double posOffSet, double step)
        {
            // The centre is (50, 50) with radius 50. For position 0 the angle is π, so Sin gives 0
            // and Cos gives -1, which places the ellipse at left 50, top 0, the top of the circle.
            ellipse.SetValue(Canvas.LeftProperty, 50 + Math.Sin(offset + (posOffSet * step)) * 50);
            ellipse.SetValue(Canvas.TopProperty, 50 + Math.Cos(offset + (posOffSet * step)) * 50);
        }

        void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisible = (bool)e.NewValue;
            if (isVisible)
                Start();
            else
                Stop();
        }
    }
}
