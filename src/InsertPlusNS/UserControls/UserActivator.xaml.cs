/*
 * A user control that takes the user through registration with the web service and then shows the
 * tile catalog. The state lives in currentApp.Token.RegistrationStatus: NotRequested shows the
 * email form, RequestCreated adds the pin form, and Approved shows the catalog and account
 * details. Each handler calls the service, updates the token, saves it through SaveLoadXml, and
 * calls RedrawBasedOnStatus to switch panels. Clicking a catalog tile adds it to the app's buttons
 * and raises OnTilesRefresh.
 */
using InsertPlusContracts.BusinessObjects;
using InsertPlusNS.Helpers;
using InsertPlusNS.Models;
using PeanutButter.Toast;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using InsertPlusNS.Helpers.Extensions;

namespace InsertPlusNS.UserControls
{
    /// <summary>
    /// Interaction logic for UserActivator.xaml
    /// </summary>
    public partial class UserActivator : UserControl
    {
        public delegate void NoParamEventSig();
        public event NoParamEventSig OnTilesRefresh;
        private WpfApplication1.App currentApp;
        /// <summary>
        /// The area passed to every toast, set from the host window when the control loads.
        /// </summary>
        public Rect windowBounds;
        public UserActivator()
        {  
            InitializeComponent();
        } 
 
        /// <summary>
        /// Switches panels by status; a status other than the three listed leaves the panels as
        /// they are. RequestCreated fills the email box from the token and locks it, because
        /// Activate sends the stored address rather than the box's text.
        /// </summary>
        private async void RedrawBasedOnStatus()
        {
            switch (currentApp.Token.RegistrationStatus)
            {
                case UserRegistrationStatus.NotRequested:
                    lblInstructions.Visibility = Visibility.Visible;
                    txtEmail.IsReadOnly = false;
                    cmdSubmitEmail.IsEnabled = true;
                    stackSubmitEmail.Visibility = Visibility.Visible;
                    stackActivatePin.Visibility = Visibility.Collapsed;
                    stackCatalog.Visibility = Visibility.Collapsed;
                    stackLoggedIn.Visibility = Visibility.Collapsed;
                    break;
                case UserRegistrationStatus.RequestCreated:
                    txtEmail.Text = currentApp.Token.Email;
                    txtEmail.IsReadOnly = true;
                    cmdSubmitEmail.IsEnabled = false;
                    stackSubmitEmail.Visibility = Visibility.Visible;
                    stackActivatePin.Visibility = Visibility.Visible;
                    stackCatalog.Visibility = Visibility.Collapsed;
                    stackLoggedIn.Visibility = Visibility.Collapsed;
                    break;
                case UserRegistrationStatus.Approved:
                    lblInstructions.Visibility = Visibility.Collapsed;
                    stackSubmitEmail.Visibility = Visibility.Collapsed;
                    stackActivatePin.Visibility = Visibility.Collapsed;
                    stackCatalog.Visibility = Visibility.Visible;
                    stackLoggedIn.Visibility = Visibility.Visible;
                   
                    // Each redraw in the Approved state loads the catalog again, in place of the
                    // group controls shown before.
                    await LoadCatalog();
                    break;
            }
        }
        private async void cmdSubmitEmail_Click(object sender, RoutedEventArgs e)
        {
            progStatSend.Visibility = Visibility.Visible;
            System.Net.Http.HttpResponseMessage results = null;
            try
            {
                results = await currentApp.ServiceClient.SignUp(txtEmail.Text.Trim());
            }
            catch (Exception)
            {
                // SignUp throws on any status but 201 Created; results stays null.
            }
            // Only 201 Created moves the token on. The cid header, when present, becomes the
            // ClientId that Activate and TilesCatalog send later. On failure the status stays
            // NotRequested, and the redraw shows the same form with no message.
            if (results != null && results.StatusCode == HttpStatusCode.Created)
            {
                System.Collections.Generic.IEnumerable<string> CID;
                if (results.Headers.TryGetValues("cid", out CID))
                {
                    currentApp.Token.ClientId = CID.First();
                }
                currentApp.Token.RegistrationStatus = UserRegistrationStatus.RequestCreated;
                currentApp.Token.Email = txtEmail.Text.Trim();
                SaveLoadXml.SaveUser(currentApp.Token);
            }
            progStatSend.Visibility = Visibility.Collapsed;
            RedrawBasedOnStatus();
        }
        private async void cmdSubmitActivate_Click(object sender, RoutedEventArgs e)
        {
            progStatAct.Visibility = Visibility.Visible;
            System.Net.Http.HttpResponseMessage results = null;
            try
            {
                results = await currentApp.ServiceClient.Activate(currentApp.Token.Email, currentApp.Token.ClientId, txtActivationPin.Text);
            }
            catch (Exception)
            {
                // An unreachable server leaves results null.
            }
            // Only 201 Created approves; every other status, or no answer, is reported as a bad pin.
            if (results != null && results.StatusCode == HttpStatusCode.Created)
            {
                currentApp.Token.RegistrationStatus = UserRegistrationStatus.Approved;
                System.Collections.Generic.IEnumerable<string> CompanyName;
                // The companyname header is optional; without it CompanyName keeps its previous
                // value.
                if (results.Headers.TryGetValues("companyname", out CompanyName))
                {
                    currentApp.Token.CompanyName = CompanyName.First();
                }
                SaveLoadXml.SaveUser(currentApp.Token);
                currentApp._Toaster.Show("Success!", "Your email has been verified.", ToastTypes.Done, windowBounds);
            }
            else
            {
                currentApp._Toaster.Show("Invalid Pin", "Check your email for your pin.", ToastTypes.Error, windowBounds);
            }
            progStatAct.Visibility = Visibility.Collapsed;
            RedrawBasedOnStatus();
        }
        /// <summary>
        /// Fetches the catalog for the stored email and ClientId and builds one CatalogCollection
        /// for each group name from GetUniqueButtonGroups. Each control gets its ButtonGroupName
        /// and handlers before LoadButtons receives the full collection. Old group controls are
        /// cleared only after the fetch returns, so they stay visible while it runs. Always returns
        /// true.
        /// </summary>
        private async Task<Boolean> LoadCatalog()
        {
            progCatalog.Visibility = Visibility.Visible;
            var tiles = await currentApp.ServiceClient.TilesCatalog(currentApp.Token.Email, currentApp.Token.ClientId);
            ObservableCollection<IPButton> obs = new ObservableCollection<IPButton>(tiles);
            stackCatalog.Children.Clear();

            foreach (var buttonGrp in obs.GetUniqueButtonGroups())
            {
                CatalogCollection col = new CatalogCollection();
                col.ButtonGroupName = buttonGrp;
                col.OnButtonHover += col_OnButtonHover;
                col.OnTileClick += col_OnTileClick;
                col.LoadButtons(obs);
                stackCatalog.Children.Add(col);
            }
            progCatalog.Visibility = Visibility.Collapsed;
            return true;
        }

        /// <summary>
        /// The clicked catalog tile is added to the app's buttons and saved. OnTilesRefresh then
        /// reaches CatalogPage, which raises its own event.
        /// </summary>
        private void col_OnTileClick(IPButton but)
        {
            currentApp.SaveButtons(but);
            OnTilesRefresh();
        }

        private void col_OnButtonHover(IPButton but)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // currentApp is set only here, not in the constructor, so the redraw and every click
            // handler depend on Loaded having run first.
            currentApp = System.Windows.Application.Current as WpfApplication1.App;
            Window w = Window.GetWindow(this);
            // Taken from the window's position and size at load time, with the width reduced by
            // 400, and not updated if the window later moves or resizes.
            windowBounds = new Rect(w.Left, w.Top, w.Width - 400, w.Height);
            lblCompany.DataContext = currentApp.Token;
            
            lblEmail.DataContext = currentApp.Token;
            RedrawBasedOnStatus();
        }

        /// <summary>
        /// Signing out clears the email and ClientId, returns the status to NotRequested and saves
        /// at once, so the next start also shows the email form.
        /// </summary>
        private void cmdDeleteUser_Click(object sender, RoutedEventArgs e)
        {
            currentApp.Token.Email = null;
            currentApp.Token.ClientId = null;
            currentApp.Token.RegistrationStatus = UserRegistrationStatus.NotRequested;
            SaveLoadXml.SaveUser(currentApp.Token);
            RedrawBasedOnStatus();
        }
    }
}
