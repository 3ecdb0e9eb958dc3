using System.Drawing;
using System.IO;
using System.Resources;
using Xunit;

namespace WpfApplication1.Tests
{
    public class StartResourcesTests
    {
        [Fact]
        public void ResxBesideTheProgramHoldsTheTrayIcon()
        {
            // App.OnStartup reads the favicon from this resx, which the build puts beside the program.
            var path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "InsertPlusResources.resx");
            using (ResXResourceSet resx = new ResXResourceSet(path))
            {
                Assert.IsType<Icon>(resx.GetObject("FAVICON", true));
            }
        }
    }
}
