/*
 * Runs a launcher window in which text typed into txtInput is put into a tile's Route pattern, and
 * the resulting URL is opened before the window hides. Tiles come from the App's Buttons and are
 * shown as ButtonCollection groups built by BindButtons. BindButtons rebuilds these groups from
 * the full list after a delete, after the editor closes, on a catalog refresh and after each
 * launch. Typing "@" filters tiles by name into filteredButtons, and Enter launches the single
 * match or else the tile marked default. Flyouts for listing and editing a group's tiles are
 * toggled by their index. A license check on load can set App.Bricked, which stops every launch in
 * OpenBrowser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Diagnostics;
using InsertPlusNS.Helpers;
using InsertPlusNS.Models;
using System.Collections.ObjectModel;
using PeanutButter.Toast;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace WpfApplication1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private bool nonNumberEntered = false;

        private App currentApp;

        /// <summary>
        /// Holds the tiles from the last "@" filter; launchFromEnter launches from it only when it
        /// holds exactly one tile.
        /// </summary>
        private ObservableCollection<InsertPlusNS.Models.IPButton> filteredButtons;
        // Kept open for the life of the process, so the name stays held while this instance runs.
        private static System.Threading.Mutex mutex = new System.Threading.Mutex(false, "SingleInstance - QuickTic");
        public Rect windowBounds;


        public MainWindow()
        {

            InitializeComponent();

            currentApp = Application.Current as App;

            // prevent multiple instances
            // WaitOne(0) does not wait; false means another holder already owns the named
            // mutex.
            if (mutex.WaitOne(0, false) == false)
            {
                Application.Current.Shutdown();
            }




            // make sure the input text gets focus
            txtInput.Focusable = true;
            Keyboard.Focus(txtInput);

            // Keeps the window above other windows.
            Topmost = true;

            BindButtons();
            // Starts empty, so pressing Enter before any "@" filter falls through to the default
            // tile.
            filteredButtons = new ObservableCollection<IPButton>();


            // When a tile is marked default, its route preview and tip are shown at startup
            // through the hover handler.
            var loadDefault = currentApp.Buttons.FirstOrDefault(i => i.DefaultButton == true);

            if (loadDefault != null) 
            {
                ucDefaultButtons_OnButtonHover(loadDefault);
            }




        }

        #region buttons

        private void BindButtons()
        {
            BindButtons(currentApp.Buttons);

        }


        private void BindButtons(ObservableCollection<IPButton> buttons)
        {

            // Clearing first makes each call replace the groups instead of adding to them.
            stkButtonGroups.Children.Clear();
            // One tile stands for each group, and the groups are ordered by name and then
            // reversed, so they stack in descending order, e.g. "Search", "Mail", "Docs".
            foreach (var li in buttons.GroupBy(but => but.Group)
                .Select(grp => grp.First()).OrderBy(but => but.Group).Reverse().ToList())
            {
                var buttonCollection = new InsertPlusNS.UserControls.ButtonCollection();
                buttonCollection.ThisButtonGroup = li.Group;

                buttonCollection.OnButtonHover += ucDefaultButtons_OnButtonHover;
                buttonCollection.OnSettingsClick += ucDefaultButtons_OnSettingsClick;
                buttonCollection.OnButtonClick += ucDefaultButtons_OnButtonClick;
                buttonCollection.ButtonGroupName = string.Format("{0} Tiles", li.Group);
                // Every group control receives the same buttons list along with its own group
                // name.
                buttonCollection.LoadButtons(buttons);

                stkButtonGroups.Children.Add(buttonCollection);
            }
        }

        private void cmdIPButton_Click(object sender, RoutedEventArgs e)
        {
            // The tile is taken from the clicked Button's DataContext.
            var butt = (IPButton)((Button)e.Source).DataContext;

            OpenBrowser(txtInput.Text, butt);

        }
        #endregion


        #region drag
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove moves the window while the left button is held, so pressing on any area not
            // handled by a child drags the window.
            this.DragMove();
        }
        #endregion

        #region menustuff
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
        }
        #endregion

        #region keyboard
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            KeyResponse(e);
        }

        /// <summary>
        /// Return launches and Escape hides, and both set nonNumberEntered; any other key clears
        /// it.
        /// </summary>
        private void KeyResponse(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    this.nonNumberEntered = true;
                    launchFromEnter();
                    break;
                case Key.Escape:
                    this.nonNumberEntered = true;
                    HideForm();
                    break;
                default:
                    this.nonNumberEntered = false;
                    break;
            }
        }

        /// <summary>
        /// Clearing txtInput before hiding means the window shows an empty input the next time it
        /// appears.
        /// </summary>
        private void HideForm()
        {
            //clear app contents
            txtInput.Text = string.Empty;

            // hide the window
            this.Hide();
        }

        #endregion
        #region launch

        private void OpenBrowser(string input, IPButton butt)
        {
            // When the license check has marked the app as bricked, a toast appears at
            // windowBounds and nothing is opened.
            if (this.currentApp.Bricked)
            {
                currentApp._Toaster.Show("Update Needed", "Please update your version of version of Tiles-App.", ToastTypes.Information, windowBounds);
                return;
            }

            var url = string.Format(butt.Route, input);

            // Each launch is tracked with the machine name and the full URL.
            currentApp._t.TrackEvent(
                String.Format("{0} - Route Launched - {1}", Environment.MachineName, url));

            Process.Start(url);

            HideForm();
            // Rebinding from currentApp.Buttons removes any "@" filter still applied to the
            // groups.
            BindButtons();
        }


        private void launchFromEnter()
        {


            // An "@" filter result counts only while the text still starts with "@".
            if (filteredButtons.Count == 1 && txtInput.Text.StartsWith("@"))
            {
                // With "@goo bar" and one match, spaceIndex is 4 and the input is "bar"; with no
                // space, the tile opens with an empty input.
                var spaceIndex = txtInput.Text.IndexOf(" ");
                var splitInput = spaceIndex >= 0 ? txtInput.Text.Substring(spaceIndex).Trim() : string.Empty;
                OpenBrowser(splitInput, filteredButtons[0]);
            }
            else
            {


                // With no tile marked as default, Enter launches nothing.
                var loadDefault = currentApp.Buttons.FirstOrDefault(i => i.DefaultButton == true);
                if (loadDefault != null)
                {
                    OpenBrowser(txtInput.Text, loadDefault);
                }
            }
        }


        private void lstButtons_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var li = (InsertPlusNS.Models.IPButton)sender;
        }

        private void ListBoxItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var selected = (e.OriginalSource as ListBoxItem).Content as InsertPlusNS.Models.IPButton;
            // The route is split only when the placeholder sits after index 0; a placeholder at
            // index 0, or none at all, shows the whole route in first.
            if (selected.Route.IndexOf("{0}") > 0)
            {

                first.Text = selected.Route.Substring(0, selected.Route.IndexOf("{0}"));

                // Until something is typed, the preview keeps the literal "{0}".
                string middle = !string.IsNullOrEmpty(txtInput.Text) ? txtInput.Text : "{0}";
                mid.Text = middle;

                last.Text = selected.Route.Substring(selected.Route.IndexOf("{0}") + 3);

            }
            else
            {
                first.Text = selected.Route;
                mid.Text = string.Empty;
                last.Text = string.Empty;
            }

            txtTip.Text = selected.ToolTip;

        }

        #endregion

        #region editfunc

        #region editcollex

        private void EditTile_DeleteIPButton(IPButton but)
        {

            // Removes only the tile with this Id, so another tile with the same name stays.
            var buts = currentApp.Buttons.Where(val => val.Id != but.Id).ToList();
            // The collection is replaced rather than modified, then saved and rebound so the
            // groups drop the tile.
            currentApp.Buttons = new ObservableCollection<IPButton>(buts);
            currentApp.SaveButtons();
            BindButtons();
        }

        private void EditTile_EditIPButton(IPButton but)
        {
            // Toggling both flyouts hides the group list and opens the editor when the list starts
            // open and the editor closed; SetTile then loads the tile into the editor.
            ToggleButtonListFlyout();
            ToggleButtonEditFlyout(but);
            ucEditButton.SetTile(but);
        }
        #endregion

        #region header

        private void ucDefaultButtons_OnButtonHover(IPButton but)
        {



            // Same split as ListBoxItem_MouseEnter; without a placeholder mid and last are emptied.
            if (but.Route.IndexOf("{0}") > 0)
            {

                first.Text = but.Route.Substring(0, but.Route.IndexOf("{0}"));

                mid.Text = !string.IsNullOrEmpty(txtInput.Text) ? txtInput.Text : "{0}";

                last.Text = but.Route.Substring(but.Route.IndexOf("{0}") + 3);
            }
            else
            {
                first.Text = but.Route;
                mid.Text = string.Empty;
                last.Text = string.Empty;
            }

            // A default tile shows a fixed hint about Enter instead of its own ToolTip.
            if (but.DefaultButton)
            {
                txtTip.Text = string.Format("Your default tile is {0}. Press enter to automatically launch this tile.", but.Text);
            }
            else
            {
                txtTip.Text = but.ToolTip;
            }
        }

        private void ucDefaultButtons_OnButtonClick(IPButton but)
        {
            OpenBrowser(txtInput.Text, but);
        }


        #endregion

        #region appbuttons


        private void ToggleButtonListFlyout()
        {
            // flyout is the first item
            var flyout = flyoutsButtonList.Items[0] as MahApps.Metro.Controls.Flyout;
            // Returns without any change if the first item is not a Flyout.
            if (flyout == null)
            {
                return;
            }

            // IsOpen is toggled rather than set, so callers must pair their calls to keep the two
            // flyouts in step.
            flyout.IsOpen = !flyout.IsOpen;
        }

        private void ToggleButtonEditFlyout(IPButton but)
        {
            // DataContext is set before the null check, so the null passed from
            // ucEditButton_CloseIPButtonForm clears the editor's binding even when no flyout is
            // found.
            EditFlyout.DataContext = but;
            // flyout is the second item
            var flyout = flyoutsButtonList.Items[1] as MahApps.Metro.Controls.Flyout;
            if (flyout == null)
            {
                return;
            }

            flyout.IsOpen = !flyout.IsOpen;
        }



        private void UcButtonForm_CloseIPButtonForm()
        {
            ToggleButtonListFlyout();
        }

        private void ucDefaultButtons_OnSettingsClick(string grp, IEnumerable<IPButton> buttons)
        {
            // The edit list shows the group's tiles in ButtonOrder, and the header is titled with
            // the group name.
            lstButtonsEdit.ItemsSource = buttons.OrderBy(i => i.ButtonOrder);

            ButtonListFlyout.Header = string.Format("{0} Tiles", grp);
            ToggleButtonListFlyout();
        }

        private void ucEditButton_CloseIPButtonForm()
        {
            ToggleButtonEditFlyout(null);
            // Rebuilding the groups after the editor closes picks up any changes made to
            // currentApp.Buttons.
            BindButtons();
        }

        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            // A new tile goes into group "Your" with a sample route containing the "{0}"
            // placeholder; here it is only handed to the editor and not added to
            // currentApp.Buttons.
            var newButton = new IPButton
            {
                Text = "My tile",
                Route = "http://www.test.com/{0}",
                TileColor = "#000000",
                TileIcon = "appbar_add",
                Group = "Your",
                ToolTip = "Tip for using this tile."
            };


            ToggleButtonListFlyout();
            ToggleButtonEditFlyout(newButton);
            ucEditButton.SetTile(newButton);
        }

        #endregion



        #endregion
        #region load
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {


            var window = Window.GetWindow(this);

            // The toast rectangle uses the window's position, with its width reduced by 400.
            windowBounds = new Rect(window.Left, window.Top, window.Width - 400, window.Height);

            // CheckLicense is async void and is not awaited, so focus is set as soon as it reaches
            // its first await.
            CheckLicense();
            txtInput.Focus();
        }

        public void setTxtFocus()
        {
            txtInput.Focus();
        }

        private async void CheckLicense()
        {

            try
            {
                // Dots are removed from buildNum before the service is asked, e.g. "1.2.3" becomes
                // "123".
                var Alive = await currentApp.ServiceClient.Allowed(currentApp.buildNum.Replace(".", ""));

                if (Alive == false)
                {
                    // Setting Bricked makes OpenBrowser refuse every launch, while the input box
                    // is hidden and the expired panel is shown.
                    currentApp.Bricked = true;
                    grdExpired.Visibility = Visibility.Visible;
                    txtInput.Visibility = Visibility.Collapsed;
                    BuildNum.Content = string.Format("V:{0} | {1}", currentApp.buildNum, "Update Needed");
                }
                else
                {
                    BuildNum.Content = string.Format("V:{0}", currentApp.buildNum);
                    grdExpired.Visibility = Visibility.Collapsed;
                    txtInput.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // A failed check is only reported to telemetry, and Bricked and the panels keep
                // their earlier state.
                var et = new ExceptionTelemetry(ex);
                currentApp._t.TrackException(et);

            }

        }



        private void cmdUpdate_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.downloads.example");
        }
        #endregion
        #region admin

        private async void cmdHide_Click(object sender, RoutedEventArgs e)
        {

            // Unlike HideForm, hiding here keeps the text in txtInput.
            Hide();
        }
        #endregion

        #region catalog

        private void cmdUser_Click(object sender, RoutedEventArgs e)
        {
            var catalogPage = new InsertPlusNS.UserControls.CatalogPage
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = "Tile Catalog",
                Width = 480,
                Height = 550,
                WindowTitleBrush = currentApp.GetBrushFromHex("#FF82cd82"),
                TitleForeground = currentApp.GetBrushFromHex("#FF000000"),
            };

            // OnTilesRefresh lets the catalog rebuild this window's groups while the modal dialog
            // is still open.
            catalogPage.OnTilesRefresh += catalogPage_OnTilesRefresh;

            catalogPage.ShowDialog();

        }
        private void catalogPage_OnTilesRefresh()
        {
            BindButtons();
        }

        #endregion



        #region filter

        private void txtInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ShouldIFilter())
            {
                // Every "@" is removed, and the rest is matched case-insensitively as a substring
                // of each tile's Text, so "@" on its own matches every tile.
                var filter = txtInput.Text.Replace("@", "").ToLowerInvariant();
                filteredButtons = new ObservableCollection<IPButton>(
                    currentApp.Buttons
                    .Where(m => m.Text.ToLowerInvariant().IndexOf(filter) >= 0));
                // Only the groups that have a match are rebuilt. filteredButtons is replaced rather
                // than cleared, so a later BindButtons() restores the full list.
                BindButtons(filteredButtons);
            }

        }

        private bool ShouldIFilter()
        {
            // IndexOf(" ", 1) is -1 when no space follows the "@" and 1 when a space comes right
            // after it. So "@goo" and "@ goo" filter while "@goo bar" does not, which leaves the
            // last match set in place for launchFromEnter.
            if (txtInput.Text.StartsWith("@") && txtInput.Text.IndexOf(" ", 1) <= 1)
            {
                return true;
            }

            return false;
        }


        #endregion

    }
}
