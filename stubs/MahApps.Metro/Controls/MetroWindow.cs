// Stand-in for MahApps.Metro's MetroWindow: a plain Window that keeps the title colours it is given.
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public Brush WindowTitleBrush { get; set; }
        public Brush TitleForeground { get; set; }
    }
}
