using InsertPlusNS.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TilesServices
{
    /// <summary>
    /// All calls are async; failures are reported through the returned task, except that
    /// TilesCatalog then returns no tiles.
    /// </summary>
    public interface ITilesService
    {
        Task<bool> Allowed (string partition);
        Task<HttpResponseMessage> SignUp(string email);
        /// <summary>
        /// The raw response is returned, so callers must check its status code themselves.
        /// </summary>
        Task<HttpResponseMessage> Activate(string email, string clientid, string key);
        Task<IEnumerable<IPButton>> TilesCatalog(string email, string clientid);
    }
}
