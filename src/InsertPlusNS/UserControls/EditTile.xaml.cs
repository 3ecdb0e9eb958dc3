/*
 * A user control for one tile with delete and edit commands. Both commands act on the IPButton in
 * the control's DataContext and hand it to the host through DeleteIPButton or EditIPButton.
 */
using InsertPlusNS.Models;
using System.Windows;
using System.Windows.Controls;

namespace InsertPlusNS.UserControls
{
    /// <summary>
    /// Interaction logic for EditTile.xaml
    /// </summary>
    public partial class EditTile : UserControl
    {
        public delegate void SingleParamEventSig(IPButton but);
        public event SingleParamEventSig DeleteIPButton;
        public event SingleParamEventSig EditIPButton;
        public static readonly DependencyProperty CurrentButtonProperty = DependencyProperty.Register("CurrentButton", typeof(IPButton), typeof(IPButtonForm));
        public IPButton CurrentButton
        {
            get { return (IPButton)GetValue(CurrentButtonProperty); }
            set { SetValue(CurrentButtonProperty, value); }
        }
        public EditTile()
        {
            InitializeComponent();
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            // Deletion needs a Yes in the confirmation box. After the event fires, the control
            // collapses itself, so the tile vanishes without the host rebuilding the list.
            if (MessageBox.Show("Are you sure?", "Delete Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                DeleteIPButton((IPButton)DataContext);
                Visibility = Visibility.Collapsed;
            }
        }

        private void cmdEdit_Click(object sender, RoutedEventArgs e)
        {
            EditIPButton((IPButton)DataContext);
        }
    }
}
