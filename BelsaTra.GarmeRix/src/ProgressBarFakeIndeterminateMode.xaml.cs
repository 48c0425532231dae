/*
 * Animates a thumb element back and forth across a grid to imitate an indeterminate progress bar.
 * A DispatcherTimer ticks every 50 ms and shifts the thumb's left margin by a fraction of the free
 * track width, reversing at each end. Visibility changes drive Start and Stop, so the sweep runs
 * only while the control is shown, and each Start restarts it from the left edge.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

namespace BelsaTra.GarmeRix
{
    /// <summary>
    /// Interaction logic for ProgressBarFakeIndeterminateMode.xaml
    /// </summary>
    public partial class ProgressBarFakeIndeterminateMode : UserControl
    {
        #region AttachedProperties
        /// <summary>
        /// Attached bool flag. When it changes on an instance of this control, the thumb's style is
        /// set again through a dynamic resource reference. The default is false, so the callback
        /// runs only after the value changes.
        /// </summary>
        public static readonly DependencyProperty IsInDetachedParentProperty = DependencyProperty.RegisterAttached(
            "IsInDetachedParent", typeof(bool), typeof(ProgressBarFakeIndeterminateMode), new PropertyMetadata(false, new PropertyChangedCallback(OnIsInDetachedParentChanged)));
        public static bool GetIsInDetachedParent(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsInDetachedParentProperty);
        }
        public static void SetIsInDetachedParent(DependencyObject obj, bool value)
        {
            obj.SetValue(IsInDetachedParentProperty, value);
        }
        static void OnIsInDetachedParentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progress = d as ProgressBarFakeIndeterminateMode;
            if (progress != null && e.NewValue is bool)
            {
                var styleKey = (bool)e.NewValue ? "Style_ProgressBarFakeIndeterminateMode_Thumb" : "Style_ProgressBarFakeIndeterminateMode_Thumb";
                progress.thmb.SetResourceReference(StyleProperty, styleKey);
            }
        }
        #endregion
        /// <summary>
        /// Together with percentsToMove this sets the speed: 2.5% of the track per 50 ms tick, so
        /// one full sweep takes 40 ticks, about 2 seconds.
        /// </summary>
        const int milliseconds = 50;
        const double percentsToMove = 2.5;

        private System.Windows.Threading.DispatcherTimer slideTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = new TimeSpan(0, 0, 0, 0, milliseconds),
            IsEnabled = false
        };
        /// <summary>
        /// Sign of each step: 1 moves right, -1 moves left, and 0 after Stop so a tick leaves the
        /// margin where it is.
        /// </summary>
        private int direction = 0;

        public ProgressBarFakeIndeterminateMode()
        {
            InitializeComponent();
            // Hides the thumb until the control becomes visible; the Tick handler is not attached
            // yet at this point.
            Stop();

            slideTimer.Tick += new EventHandler(slideTimer_Tick);
            IsVisibleChanged += ProgressBarFakeIndeterminateMode_IsVisibleChanged;
        }

        private void ProgressBarFakeIndeterminateMode_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible) Start();
            else Stop();
        }

        public void Start()
        {
            // Stops any running sweep first, so calling Start again simply restarts the sweep from
            // the left.
            Stop();
            direction = 1;

            var marg = thmb.Margin;
            // Puts the thumb back at the left edge and keeps its other margins.
            thmb.Margin = new Thickness(0, marg.Top, marg.Right, marg.Bottom);

            thmb.Visibility = Visibility.Visible;
            slideTimer.IsEnabled = true;
            slideTimer.Start();
        }

        public void Stop()
        {
            slideTimer.IsEnabled = false;
            slideTimer.Stop();
            thmb.Visibility = Visibility.Hidden;
            direction = 0;
        }

        void slideTimer_Tick(object sender, EventArgs e)
        {
            if (!this.IsVisible) return;
            var marg = thmb.Margin;
            var left = marg.Left;
            // The step is a fixed percent of the free space (track width minus thumb width); for
            // example, a track of 200 and a thumb of 40 give 160 * 2.5 / 100 = 4 px per tick.
            left += direction * ((gridSlideMargins.ActualWidth - thmb.ActualWidth) * percentsToMove) / 100.0;
            // Clamps the thumb at the right end and reverses, so the next tick moves it left.
            if (left >= gridSlideMargins.ActualWidth - thmb.ActualWidth)
            {
                left = gridSlideMargins.ActualWidth - thmb.ActualWidth;
                direction = -1;
            }

            // Clamps the thumb at the left end and reverses. If the thumb is as wide as the track
            // or wider, both checks fire and the thumb stays at 0 with direction 1.
            if (left <= 0)
            {
                left = 0;
                direction = 1;
            }
            thmb.Margin = new Thickness(left, marg.Top, marg.Right, marg.Bottom);
        }


    }
}
