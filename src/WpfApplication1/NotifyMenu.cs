/*
 * Builds the tray icon's context menu with About and Shutdown items, whose handlers reach the
 * running application through Application.Current.
 */
using System.Windows.Forms;

namespace WpfApplication1
{
    public static class NotifyMenu
    {
        public static ContextMenu GetContextMenu()
        {
            // Both items are inserted at index 0, so the second insert pushes About down and the
            // menu shows Shutdown first, then About.
            return new ContextMenu
            {
                MenuItems =
                   {
                       {0,new MenuItem("About TilesApp", aboutInsertPlus)},
                       {0,new MenuItem("Shutdown TilesApp", closeInsertPlus)}
                   }
            };
        }

        private static void closeInsertPlus(object sender, System.EventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private static void aboutInsertPlus(object sender, System.EventArgs e)
        {
            var app = (App)System.Windows.Application.Current;
            MessageBox.Show(string.Format("TilesApp V:{0}", app.buildNum), "About TilesApp");
        }
    }
}
