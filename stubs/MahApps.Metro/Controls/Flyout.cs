// Stand-in for MahApps.Metro's Flyout: a panel with a header, shown at its side while IsOpen.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// This stub has only Left and Right. MahApps.Metro's Position also has Top and Bottom.
    /// </summary>
    public enum Position
    {
        Left,
        Right
    }

    public class Flyout : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(Flyout),
            new PropertyMetadata(false, (d, e) => ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(Position), typeof(Flyout),
            new PropertyMetadata(Position.Left, (d, e) => ((Flyout)d).HorizontalAlignment = (Position)e.NewValue == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Left));

        static Flyout()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));
        }

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            HorizontalAlignment = HorizontalAlignment.Left;
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
    }
}
