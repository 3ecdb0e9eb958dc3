using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using InsertPlusNS.Helpers.Extensions;
using InsertPlusNS.Models;
using Newtonsoft.Json;
using TilesApi;
using TilesServices;
using Xunit;

namespace WpfApplication1.Tests
{
    /// <summary>
    /// Starts the Tiles API stand-in on a free loopback port and points the client at it before
    /// the client is first used.
    /// </summary>
    public class TilesApiFixture : IDisposable
    {
        public StringWriter Mail = new StringWriter();
        public TilesApiServer Server;

        public TilesApiFixture()
        {
            // Binding port 0 lets the OS pick a free loopback port. The probe is then stopped so
            // the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The client URL has no trailing slash, while the listener prefix below needs one,
            // since HttpListener rejects prefixes that do not end in "/".
            Environment.SetEnvironmentVariable("TILES_API_URL", string.Format("http://127.0.0.1:{0}", port));
            Server = new TilesApiServer(string.Format("http://127.0.0.1:{0}/", port), Mail);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class JsonNetDealServiceTests : IClassFixture<TilesApiFixture>
    {
        private readonly TilesApiFixture api;
        private readonly JsonNetDealService client = new JsonNetDealService();

        public JsonNetDealServiceTests(TilesApiFixture api)
        {
            this.api = api;
        }

        private async Task<string> SignUp(string email)
        {
            var signUp = await client.SignUp(email);
            Assert.Equal(HttpStatusCode.Created, signUp.StatusCode);
            return signUp.Headers.GetValues("cid").Single();
        }

        private string MailedPin(string email)
        {
            return api.Mail.ToString().Split('\n').Last(l => l.StartsWith(email + " ")).Trim().Split(' ').Last();
        }

        [Fact]
        public async Task LicenceCheckIsRefused()
        {
            Assert.False(await client.Allowed("1000"));
        }

        [Fact]
        public async Task OnlyTheMailedPinActivates()
        {
            var clientId = await SignUp("ann@acme.example");

            var wrong = await client.Activate("ann@acme.example", clientId, "wrong");
            Assert.NotEqual(HttpStatusCode.Created, wrong.StatusCode);
            Assert.Empty(await client.TilesCatalog("ann@acme.example", clientId));

            var right = await client.Activate("ann@acme.example", clientId, MailedPin("ann@acme.example"));
            Assert.Equal(HttpStatusCode.Created, right.StatusCode);
            // The company name is whatever follows '@' in the email.
            Assert.Equal("acme.example", right.Headers.GetValues("companyname").Single());
        }

        [Fact]
        public async Task ApprovedUserGetsTheCatalogByGroup()
        {
            var clientId = await SignUp("bob@acme.example");
            await client.Activate("bob@acme.example", clientId, MailedPin("bob@acme.example"));

            var tiles = new ObservableCollection<IPButton>(await client.TilesCatalog("bob@acme.example", clientId));

            var catalog = JsonConvert.DeserializeObject<IPButton[]>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.json")));
            // Sequence equality also checks order, so the tiles must come back in catalog.json's
            // order.
            Assert.Equal(catalog.Select(t => t.Id), tiles.Select(t => t.Id));
            Assert.True(tiles.All(t => t.FromCatalog));
            // Expected groups are catalog.json's groups, distinct and sorted.
            Assert.Equal(catalog.Select(t => t.Group).Distinct().OrderBy(g => g), tiles.GetUniqueButtonGroups());
        }
    }
}
