// Stand-in for MahApps.Metro's FlyoutsControl: its items are the flyouts.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class FlyoutsControl : ItemsControl
    {
    }
}
