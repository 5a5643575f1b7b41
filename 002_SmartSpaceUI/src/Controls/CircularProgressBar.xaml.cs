    /*
     * Busy spinner: when the control loads, nine ellipses are placed on a circle. While the
     * control is visible, a 100 ms timer turns the SpinnerRotate transform by 36 degrees per tick,
     * one full turn per second. Visibility changes start and stop the timer, and unloading stops
     * it.
     */
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;
    using System.Windows.Threading;

    namespace SmartSpaceUI.Controls
    {
        /// <summary>
        /// Interaction logic for CircularProgressBar.xaml
        /// </summary>
        public partial class CircularProgressBar : UserControl
        {
            /// <summary>
            /// Created on the control's dispatcher, so its ticks run on the UI thread and may
            /// change elements.
            /// </summary>
            private readonly DispatcherTimer _animationTimer;

            public CircularProgressBar()
            {
                InitializeComponent();
                _animationTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
                _animationTimer.Interval = new TimeSpan(/*days*/0, /*hours*/0, /*minutes*/0, /*seconds*/0, /*milliseconds*/100);
            }

            /// <summary>
            /// The IsEnabled check keeps the Tick handler from being attached twice when Start is
            /// called again.
            /// </summary>
            private void Start()
            {
                if (!_animationTimer.IsEnabled)
                {
                    _animationTimer.Tick += HandleAnimationTick;
                    _animationTimer.Start();
                }
            }


            private void Stop()
            {
                if (_animationTimer.IsEnabled)
                {
                    _animationTimer.Stop();
                    _animationTimer.Tick -= HandleAnimationTick;
                }
            }

            private void HandleAnimationTick(object sender, EventArgs e)
            {
                // The modulo keeps the angle in 0 to 324. For example, 324 + 36 = 360 becomes 0.
                SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
            }

            private void HandleLoaded(object sender, RoutedEventArgs e)
            {
                const double offset = Math.PI;
                // Ten slots of 36 degrees, the same as the rotation step. Only nine ellipses fill
                // them, which leaves one slot empty.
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

            /// <summary>
            /// Places an ellipse on a circle of radius 50 around (50, 50). With offset π, slot 0
            /// gives sin π = 0 and cos π = -1, so Left is 50 and Top is 0, the top of the circle.
            /// </summary>
            private void SetPosition(Ellipse ellipse, double offset, double posOffSet, double step)
            {
                ellipse.SetValue(Canvas.LeftProperty, 50.0 + Math.Sin(offset + posOffSet * step) * 50.0);
                ellipse.SetValue(Canvas.TopProperty, 50.0 + Math.Cos(offset + posOffSet * step) * 50.0);
            }

            private void HandleUnloaded(object sender, RoutedEventArgs e)
            {
                Stop();
            }

            private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                if ((bool)e.NewValue)
                {
                    Start();
                }
                else
                {
                    Stop();
                }
            }
        }
    }
