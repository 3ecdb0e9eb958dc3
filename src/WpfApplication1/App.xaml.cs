/*
 * Runs as a tray-resident WPF application. At startup it records the file version, creates the
 * service client, registers the Insert key as a system hotkey, shows a tray icon loaded from a
 * resx file beside the executable, and loads the saved buttons and user token. Each hotkey press
 * shows the single MainWindow, creating it when none is open. Buttons is the shared list that
 * SaveButtons adds to and persists through SaveLoadXml, and other code reaches ServiceClient,
 * TileIconStrings and GetBrushFromHex through the App instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using CodeProject.SystemHotkey;
using InsertPlusContracts.BusinessObjects;
using InsertPlusNS.Helpers;
using InsertPlusNS.Models;
using Microsoft.ApplicationInsights;
using PeanutButter.Toast;
using TilesServices;

namespace WpfApplication1
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        #region Private Members

        private SystemHotkey hotkeyLoad;
        /// <summary>
        /// Container that both the tray icon and the hotkey component are created in.
        /// </summary>
        private IContainer components;
        private NotifyIcon notify;
        private MainWindow mainWindow;
        public TelemetryClient _t = new TelemetryClient();
        public Toaster _Toaster = new Toaster();
        #endregion

        #region Properties

        public IEnumerable TileIconStrings { get; set; }
        public string buildNum { get; set; }
        public ObservableCollection<IPButton> Buttons { get; set; }
        public JsonNetDealService ServiceClient { get; set; }
        public bool Bricked { get; set; }
        public UserToken Token { get; set; }
        #endregion

        #region overrides

        protected override async void OnStartup(StartupEventArgs e)
        {


            base.OnStartup(e);
            Bricked = false;

            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.buildNum = fvi.FileVersion;
            _t.InstrumentationKey = "YOUR_INSTRUMENTATION_KEY";
            this.ServiceClient = new JsonNetDealService();
            components = new Container();
            notify = new NotifyIcon(components);
            hotkeyLoad = new SystemHotkey(components);
            // Shortcut.Ins is the plain Insert key with no modifier keys.
            this.hotkeyLoad.Shortcut = Shortcut.Ins;
            this.hotkeyLoad.Pressed += this.hotkeyLoad_Pressed;
            using (ResXResourceSet resx = new ResXResourceSet(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InsertPlusResources.resx")))
            {
                // The second argument makes the "favicon" lookup ignore case.
                this.notify.Icon = (Icon)resx.GetObject("favicon",true);
                this.notify.Text = "TilesApp";
                this.notify.Visible = true;
                
            }
            PopulateTileIconStrings();

            this.notify.ContextMenu = NotifyMenu.GetContextMenu();

            Buttons = SaveLoadXml.GetButtons();
            Token = SaveLoadXml.GetUser();
            
            this._t.TrackEvent(string.Format("{0} - App Loaded ", Environment.MachineName));
            
        }

        /// <summary>
        /// A button is added only if no existing button has the same Id, but the list is saved in
        /// every case, including a null or duplicate button. For example, with Ids [1,2] and a new
        /// button of Id 2, nothing is added and [1,2] is written again.
        /// </summary>
        public void SaveButtons(IPButton newButton)
        {
            if (newButton != null)
            {
                //dedup
                if (this.Buttons.Where(x=>x.Id == newButton.Id).FirstOrDefault() == null)
                {
                    this.Buttons.Add(newButton);
                }
            }
            this.SaveButtons();
        }

        public void SaveButtons()
        {
            SaveLoadXml.SaveButtons(this.Buttons);
        }
        #endregion

        #region Private Methods

        private void PopulateTileIconStrings()
        {
            // Depends on the fifth merged dictionary in the application resources holding the tile
            // icons; every key there must be a string, or the cast in the loop below throws.
            var tileIconKeys = this.Resources.MergedDictionaries[4].Keys;
            var strings = new List<string>();
            foreach (string key in tileIconKeys)
            {
                strings.Add(key);
            }

            // The default string comparer sorts with culture-sensitive rules.
            strings.Sort();
            this.TileIconStrings = strings;
        }

        /// <summary>
        /// Changes main in place and returns that same collection. For each button in other, only
        /// the first button in main with the same Id is removed; when none matches, Remove(null)
        /// removes nothing. For example, main Ids [1,2,2,3] with other Ids [2] gives [1,2,3].
        /// </summary>
        public ObservableCollection<IPButton> DedupButtons(ObservableCollection<IPButton> main, ObservableCollection<IPButton> other)
        {
           
            foreach (var btn in other)
            {
                var itemToRemove = main.Where(m => m.Id == btn.Id).FirstOrDefault();
                main.Remove(itemToRemove);
                
                
            }

            return main;    
        }

        public System.Windows.Media.Brush GetBrushFromHex(string hexcode)
        {
            BrushConverter bc = new BrushConverter();
            // Accepts forms such as "#FF0000" or "#80FF0000" and named colors; text the converter
            // cannot parse throws.
            return (System.Windows.Media.Brush)bc.ConvertFromString(hexcode);
        }
        #endregion

        #region Event Handlers

        private void hotkeyLoad_Pressed(object sender, System.EventArgs e)
        {
            if (mainWindow == null)
            {
                mainWindow = new MainWindow();
                // A closed WPF window cannot be shown again, so the field is cleared and the next
                // hotkey press builds a new window.
                mainWindow.Closed += (a, b) => { mainWindow = null; };
                mainWindow.Show();

                mainWindow.setTxtFocus();
                
            }else{
                // An existing window is shown again, whether it was hidden or already visible, and
                // the text box gets focus.
                mainWindow.Show();
                mainWindow.setTxtFocus();
            }
        }

        #endregion
    }
}
