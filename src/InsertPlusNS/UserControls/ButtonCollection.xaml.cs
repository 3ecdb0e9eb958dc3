/*
 * A user control that shows the buttons of one group, sorted by ButtonOrder, and reports hover,
 * click and settings clicks to its host through events. The host sets ThisButtonGroup and
 * ButtonGroupName, subscribes, and then calls LoadButtons with the full collection. The control
 * hides itself when its group has no buttons.
 */
using InsertPlusNS.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace InsertPlusNS.UserControls
{
    /// <summary>
    /// Interaction logic for ButtonCollection.xaml
    /// </summary>
    public partial class ButtonCollection : UserControl
    {
        public delegate void NoParamEventSig();
        public delegate void SingleParamButtonEventSig(IPButton but);
        public delegate void SingleParamStringEventSig(string grp, IEnumerable<IPButton> buttons);
        public event SingleParamButtonEventSig OnButtonHover;
        public event SingleParamButtonEventSig OnButtonClick;
        public event SingleParamStringEventSig OnSettingsClick;
        public IEnumerable<IPButton> FilteredButtons { get; set; }
        public string ThisButtonGroup { get; set; }
        public string ButtonGroupName { get; set; }
        public ButtonCollection()
        {
            InitializeComponent();
        }
        private void ListBoxItem_MouseEnter(object sender, MouseEventArgs e)
        {
            var thisButton = ((e.OriginalSource as ListBoxItem).Content as IPButton);
            OnButtonHover(thisButton);
        }

        private void cmdIPButton_Click(object sender, RoutedEventArgs e)
        {
            // The clicked Button's DataContext is cast to IPButton and passed on unchanged.
            IPButton thisButton = (IPButton)((Button)e.Source).DataContext;
            OnButtonClick(thisButton);
        }

        public void LoadButtons(ObservableCollection<IPButton> buttons)
        {
            // Where is deferred, so FilteredButtons stays a query over the passed collection, and
            // the Count below and the settings click re-run it against that collection's contents
            // at that moment. With ThisButtonGroup "Your" and the four seeded buttons, all four
            // pass and the control shows; with a group that matches none, Count is 0 and it
            // collapses.
            FilteredButtons = buttons.Where(but => but.Group == ThisButtonGroup);
            lstButtons.DataContext = FilteredButtons.OrderBy(i => i.ButtonOrder);
            lstButtons.ItemsSource = FilteredButtons.OrderBy(i => i.ButtonOrder);
            txtButtonGroup.Text = ButtonGroupName;
            if (FilteredButtons.Count() < 1){
                Visibility = Visibility.Collapsed;
            }
            else
            {
                Visibility = Visibility.Visible;
            }
        }

        private void cmdSettings_Click(object sender, RoutedEventArgs e)
        {
            OnSettingsClick(ThisButtonGroup, FilteredButtons);
        }
    }
}
