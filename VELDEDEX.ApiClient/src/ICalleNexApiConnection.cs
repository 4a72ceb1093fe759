using System.Threading;
using System.Threading.Tasks;
using VELDEDEX.Shared.Health;

namespace VELDEDEX.ApiClient
{
    /// <summary>
    /// Manages the configurable API connection.
    /// </summary>
    public interface ICalleNexApiConnection
    {
        /// <summary>
        /// Current API base URL.
        /// </summary>
        string BaseUrl { get; }

        /// <summary>
        /// Replaces the API base URL used by all requests.
        /// </summary>
        void SetBaseUrl(string baseUrl);

        /// <summary>
        /// Tests connectivity to the API.
        /// </summary>
        Task<ClientConnectionStatusDto> TestConnectionAsync(CancellationToken cancellationToken = default);
    }
}
