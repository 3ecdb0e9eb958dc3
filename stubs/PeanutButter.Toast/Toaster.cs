// Stand-in for the PeanutButter.Toast package, which no registry here serves: a small topmost
// window at the bottom right of the given area that closes itself after a few seconds.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PeanutButter.Toast
{
    public enum ToastTypes
    {
        Information,
        Done,
        Error
    }

    public class Toaster
    {
        public void Show(string title, string message, ToastTypes type, Rect bounds)
        {
            var text = new StackPanel { Margin = new Thickness(10) };
            text.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
            text.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            var toast = new Window
            {
                Title = type.ToString(),
                Content = text,
                Width = 300,
                Height = 100,
                Topmost = true,
                ShowInTaskbar = false,
                ShowActivated = false,
                WindowStyle = WindowStyle.ToolWindow,
                WindowStartupLocation = WindowStartupLocation.Manual
            };
            toast.Left = bounds.Right - toast.Width;
            toast.Top = bounds.Bottom - toast.Height;

            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(4) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                toast.Close();
            };
            toast.Show();
            timer.Start();
        }
    }
}
