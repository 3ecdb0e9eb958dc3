/*
 * A Metro window that hosts a UserActivator as its content and forwards that control's
 * OnTilesRefresh event to its own subscribers.
 */
using MahApps.Metro.Controls;

namespace InsertPlusNS.UserControls
{
    public class CatalogPage : MetroWindow
    {
        public delegate void NoParamEventSig();
        public event NoParamEventSig OnTilesRefresh;
        private WpfApplication1.App currentApp;
        public CatalogPage()
        {
            currentApp = System.Windows.Application.Current as WpfApplication1.App; 
            UserActivator u = new UserActivator();
            u.OnTilesRefresh += u_OnTilesRefresh;
            Content = u;
        }

        private void u_OnTilesRefresh()
        {
            OnTilesRefresh();
        }
    }
}
