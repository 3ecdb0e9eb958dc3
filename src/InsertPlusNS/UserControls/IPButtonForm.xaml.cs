/*
 * A form for creating or editing one tile. SetTile puts the button in DataContext, and the save
 * handler reads it back from there. When the edited button is marked default, saving clears the
 * flag on every other button in the app's collection. The handler then persists through the app
 * and raises CloseIPButtonForm.
 */
using InsertPlusNS.Models;
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace InsertPlusNS.UserControls
{
    /// <summary>
    /// Interaction logic for IPButtonForm.xaml
    /// </summary>
    public partial class IPButtonForm : UserControl
    {
        public delegate void NoParamEventSig();
        public event NoParamEventSig CloseIPButtonForm;
        public static readonly DependencyProperty CurrentEditButtonProperty = DependencyProperty.Register("CurrentEditButton", typeof(IPButton), typeof(IPButtonForm));
        public IEnumerable TileIcons { get; set; }
        private WpfApplication1.App currentApp;
        public IPButton CurrentEditButton
        {
            get { return (IPButton)GetValue(CurrentEditButtonProperty); }
            set { SetValue(CurrentEditButtonProperty, value); }
        }
        public IPButtonForm()
        {
            currentApp = System.Windows.Application.Current as WpfApplication1.App;
            InitializeComponent();
            // The icon combo box binds to this control rather than to the edited button, so it can
            // list the TileIcons taken from the app.
            cboTileIcon.DataContext = this;
            TileIcons = currentApp.TileIconStrings;
        }

        private void cmdSaveButton_Click(object sender, RoutedEventArgs e)
        {
            IPButton but = (IPButton)DataContext;
            // The flag is captured before the loop because the edited button may itself be in
            // currentApp.Buttons and get cleared there. Setting it back leaves it as the only
            // default.
            var def = but.DefaultButton;
            if (but.DefaultButton){
                foreach (var thebut in currentApp.Buttons.Where(z => z.DefaultButton))
                {
                    thebut.DefaultButton = false;
                }
            }
            but.DefaultButton = def;
            // An empty Id marks a new button: it gets a fresh Guid and is passed to SaveButtons. A
            // button with an Id is saved through the parameterless overload.
            if (but.Id == Guid.Empty)
            {
                but.Id = Guid.NewGuid();
                currentApp.SaveButtons(but);
            }
            else {
                currentApp.SaveButtons();
            }
            CloseIPButtonForm();
        }

        public void SetTile(IPButton but) {
            CurrentEditButton = but;
            DataContext = but;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://modernuiicons.com/");
        }
    }
}
