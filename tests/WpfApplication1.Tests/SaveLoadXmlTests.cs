/*
 * Drives SaveLoadXml's two XML stores, the tile list and the user token. Each test checks that the
 * first read creates the file beside the program with default content, and that a later save reads
 * back unchanged. xUnit builds a new instance for each test, so the constructor and Dispose wrap
 * every test. A last test checks GetUniqueButtonGroups on an in-memory collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using InsertPlusContracts.BusinessObjects;
using InsertPlusNS.Helpers;
using InsertPlusNS.Helpers.Extensions;
using InsertPlusNS.Models;
using Xunit;

namespace WpfApplication1.Tests
{
    /// <summary>
    /// The stores keep their files beside the program; each test starts with none there and runs
    /// in another working folder, as a program started from a shortcut does.
    /// </summary>
    public class SaveLoadXmlTests : IDisposable
    {
        /// <summary>
        /// The working folder is process-wide, so it is saved here and restored in Dispose.
        /// </summary>
        private readonly string previousFolder = Environment.CurrentDirectory;
        /// <summary>
        /// A random name gives each test instance its own empty folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string tileFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "b.meta.set.xml");
        private readonly string userFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "u.meta.set.xml");

        public SaveLoadXmlTests()
        {
            // File.Delete does not throw when the file is absent, so a clean start is fine.
            File.Delete(tileFile);
            File.Delete(userFile);
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            // The working folder is restored first, since Windows will not delete a directory that
            // is the current one.
            Environment.CurrentDirectory = previousFolder;
            Directory.Delete(folder, true);
            File.Delete(tileFile);
            File.Delete(userFile);
        }

        [Fact]
        public void FirstStartSeedsDefaultTilesAndSavedChangesReadBack()
        {
            var buttons = SaveLoadXml.GetButtons();

            Assert.True(File.Exists(tileFile));
            // The working folder stays empty, which shows the store does not use relative paths.
            Assert.Empty(Directory.GetFiles(folder));
            // The seeded order is checked as well, not just the names.
            Assert.Equal(new[] { "Amazon", "Google", "Bing", "Facebook" }, buttons.Select(b => b.Text));
            Assert.Equal("Google", buttons.Single(b => b.DefaultButton).Text);

            buttons.Remove(buttons.Single(b => b.Text == "Bing"));
            // Amazon is now a default while Google still is. The list becomes Amazon and Google as
            // defaults, then Facebook, then Wiki, and the save must keep both flags and this
            // order.
            buttons[0].DefaultButton = true;
            buttons.Add(new IPButton { Id = Guid.NewGuid(), Text = "Wiki", Route = "https://en.wikipedia.org/wiki/{0}", Group = "Work", ButtonOrder = 7, FromCatalog = true });
            SaveLoadXml.SaveButtons(buttons);

            var read = SaveLoadXml.GetButtons();
            // Anonymous types compare by value, so each listed field must match in order. ToolTip,
            // TileColor and TileIcon are not checked.
            Assert.Equal(
                buttons.Select(b => new { b.Id, b.Text, b.Route, b.Group, b.DefaultButton, b.ButtonOrder, b.FromCatalog }),
                read.Select(b => new { b.Id, b.Text, b.Route, b.Group, b.DefaultButton, b.ButtonOrder, b.FromCatalog }));
        }

        [Fact]
        public void FirstUserIsNotRequestedAndSavedTokenReadsBack()
        {
            // With the file deleted in the constructor, this first read has to create it with a
            // NotRequested token.
            Assert.Equal(UserRegistrationStatus.NotRequested, SaveLoadXml.GetUser().RegistrationStatus);
            Assert.True(File.Exists(userFile));
            Assert.Empty(Directory.GetFiles(folder));

            // CompanyName is left null, so the round trip must accept a missing value.
            SaveLoadXml.SaveUser(new UserToken { Email = "ann@example.com", ClientId = "c-1", RegistrationStatus = UserRegistrationStatus.RequestCreated });

            var read = SaveLoadXml.GetUser();
            Assert.Equal("ann@example.com", read.Email);
            Assert.Equal("c-1", read.ClientId);
            Assert.Equal(UserRegistrationStatus.RequestCreated, read.RegistrationStatus);
        }

        [Fact]
        public void UniqueButtonGroupsAreSortedAndListedOnce()
        {
            var buttons = new ObservableCollection<IPButton>(
                new[] { "Your", "Dev", "Your", "Art" }.Select(g => new IPButton { Group = g }));

            // Input Your, Dev, Your, Art gives Art, Dev, Your: the duplicate Your is dropped and
            // the rest sorted.
            Assert.Equal(new[] { "Art", "Dev", "Your" }, buttons.GetUniqueButtonGroups());
        }
    }
}
