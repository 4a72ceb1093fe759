using System.Threading;
using System.Threading.Tasks;
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Dashboard;
using VELDEDEX.Shared.Assistant;
using VELDEDEX.Shared.Health;
using VELDEDEX.Shared.Sync;
using VELDEDEX.Shared.Versioning;

namespace VELDEDEX.ApiClient
{
    /// <summary>
    /// Typed HTTP client for the VeldeDex server API.
    /// </summary>
    public interface ICalleNexApiClient : ICalleNexApiConnection
    {
        /// <summary>
        /// Calls the API version endpoint.
        /// </summary>
        Task<VersionInfoDto> GetVersionAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Calls the API health endpoint.
        /// </summary>
        Task<HealthCheckDto> GetHealthAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Logs in an ERP user.
        /// </summary>
        Task<LoginResponseDto> LoginAsync(LoginRequestDto request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Refreshes an access token.
        /// </summary>
        Task<RefreshTokenResponseDto> RefreshTokenAsync(RefreshTokenRequestDto request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Submits an activation request.
        /// </summary>
        Task<ActivationRequestResponseDto> SubmitActivationRequestAsync(ActivationRequestCreateDto request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the authenticated current user.
        /// </summary>
        Task<AuthUserDto> GetCurrentUserAsync(string accessToken, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets authenticated dashboard summary.
        /// </summary>
        Task<DashboardSummaryDto> GetDashboardSummaryAsync(string accessToken, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a Smart Assistant message.
        /// </summary>
        Task<SmartAssistantChatResponseDto> SendAssistantMessageAsync(
            string accessToken,
            SmartAssistantChatRequestDto request,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the sync status for a device.
        /// </summary>
        Task<SyncStatusDto> GetSyncStatusAsync(string deviceId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Pulls server changes for a device.
        /// </summary>
        Task<PullChangesResponseDto> PullChangesAsync(PullChangesRequestDto request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Pushes local changes to the server.
        /// </summary>
        Task<PushChangesResponseDto> PushChangesAsync(PushChangesRequestDto request, CancellationToken cancellationToken = default);
    }
}
