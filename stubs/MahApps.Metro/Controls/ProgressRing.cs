// Stand-in for MahApps.Metro's ProgressRing: an indeterminate progress bar shown while busy.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class ProgressRing : ProgressBar
    {
        public ProgressRing()
        {
            IsIndeterminate = true;
            Width = 40;
            Height = 10;
        }
    }
}
