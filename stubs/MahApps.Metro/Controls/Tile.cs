// Stand-in for MahApps.Metro's Tile: a button that shows its Title.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class Tile : Button
    {
        /// <summary>
        /// Title overwrites Content here; MahApps.Metro's Tile shows both.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Tile),
            new PropertyMetadata(null, (d, e) => ((Tile)d).Content = e.NewValue));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
