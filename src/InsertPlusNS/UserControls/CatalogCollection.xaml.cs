/*
 * Shows one group's catalog tiles as a list sorted by ButtonOrder, and raises hover and click
 * events for the host to handle. The host sets ButtonGroupName before calling LoadButtons.
 * LoadButtons filters the given buttons to that group, passes them through the App's dedup against
 * its catalog tiles, and collapses the control when none are left. A tile click raises OnTileClick
 * and then runs the same filter and dedup again on FilteredButtons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using InsertPlusNS.Models;
using WpfApplication1;

namespace InsertPlusNS.UserControls
{
    /// <summary>
    /// Interaction logic for CatalogCollection.xaml
    /// </summary>
    public partial class CatalogCollection : UserControl
    {
        App currentApp;

        public delegate void SingleParamButtonEventSig(IPButton but);
        public event SingleParamButtonEventSig OnButtonHover;
        public event SingleParamButtonEventSig OnTileClick;

        public delegate void SingleParamStringEventSig(string grp, IEnumerable<IPButton> buttons);
        public delegate void NoParamEventSig();




        public ObservableCollection<IPButton> FilteredButtons { get; set; }

        public string ButtonGroupName { get; set; }

        public CatalogCollection()
        {
            currentApp = Application.Current as App;
            InitializeComponent();
        }

        private void ListBoxItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var selected = (e.OriginalSource as ListBoxItem).Content as InsertPlusNS.Models.IPButton;
            OnButtonHover(selected);
        }

        private void cmdIPButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var butt = (IPButton)((Button)e.Source).DataContext;
            OnTileClick(butt);
            // The reload runs after the handler, so the list reflects whatever the click changed
            // in the App's catalog tiles.
            LoadButtons(FilteredButtons);
        }


        public void LoadButtons(ObservableCollection<IPButton> buttons)
        {

            // Catalog tiles are the App's buttons with FromCatalog set; DedupButtons receives them
            // together with this group's buttons.
            var catalogButtons = new ObservableCollection<IPButton>(currentApp.Buttons.Where(but => but.FromCatalog == true));
            FilteredButtons = new ObservableCollection<IPButton>(buttons.Where(but => but.Group == ButtonGroupName));
            FilteredButtons = currentApp.DedupButtons(FilteredButtons, catalogButtons);

            // Both the DataContext and the ItemsSource get the group's tiles sorted by
            // ButtonOrder.
            lstButtons.DataContext = FilteredButtons.OrderBy(i => i.ButtonOrder);
            lstButtons.ItemsSource = FilteredButtons.OrderBy(i => i.ButtonOrder);

            // Group "Your" is titled as "Public", so "Your" gives "Public Catalog" while "Search"
            // gives "Search Catalog".
            txtButtonGroup.Text = string.Format("{0} Catalog", ButtonGroupName == "Your" ? "Public" : ButtonGroupName);

            if (this.FilteredButtons.Count() < 1)
                Visibility = Visibility.Collapsed;
            else
                Visibility = Visibility.Visible;
        }





    }
}
