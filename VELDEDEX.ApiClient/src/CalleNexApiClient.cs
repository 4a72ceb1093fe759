/*
 * Wraps one HttpClient to call a server's JSON endpoints for health, version, login, token
 * refresh, activation, current user, dashboard, assistant chat and sync. Public methods pick a
 * relative path and hand off to three private helpers: GetAsync for plain GETs, PostAsync for
 * plain JSON POSTs, and SendAsync for requests built by CreateAuthorizedRequest with a bearer
 * token. Paths resolve against the client's BaseAddress, which SetBaseUrl changes by replacing the
 * HttpClient itself. Each helper turns a null deserialized body into InvalidOperationException,
 * and TestConnectionAsync converts any failure of the health call into an offline status.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using VELDEDEX.Shared.Assistant;
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Common;
using VELDEDEX.Shared.Dashboard;
using VELDEDEX.Shared.Health;
using VELDEDEX.Shared.Sync;
using VELDEDEX.Shared.Versioning;

namespace VELDEDEX.ApiClient;

public sealed class CalleNexApiClient : ICalleNexApiClient, ICalleNexApiConnection
{
    /// <summary>
    /// Not readonly because SetBaseUrl swaps in a new instance; calls made afterwards use the new
    /// client.
    /// </summary>
    private HttpClient _httpClient;

    public CalleNexApiClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public string BaseUrl => _httpClient.BaseAddress?.ToString().TrimEnd('/')!;

    public void SetBaseUrl(string baseUrl)
    {
        if (!Uri.TryCreate(baseUrl.TrimEnd('/'), UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            throw new ArgumentException("API Base URL must be a valid HTTP/HTTPS URL.", nameof(baseUrl));
        }

        // BaseAddress can't change once a request has been sent, so a new client takes the address.
        _httpClient = new HttpClient { BaseAddress = uri, Timeout = _httpClient.Timeout };
    }

    /// <summary>
    /// Never throws: any exception from the health call, including cancellation, becomes an Offline
    /// status carrying the exception message and a null version.
    /// </summary>
    public async Task<ClientConnectionStatusDto> TestConnectionAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var health = await GetHealthAsync(cancellationToken);
            // Online status reuses the server's own health status text and version alongside the
            // local time of the check.
            return new ClientConnectionStatusDto(ConnectionStatus.Online, DateTimeOffset.Now, health.Status, BaseUrl, health.Version);
        }
        catch (Exception exception)
        {
            return new ClientConnectionStatusDto(ConnectionStatus.Offline, DateTimeOffset.Now, exception.Message, BaseUrl, null);
        }
    }

    public Task<HealthCheckDto> GetHealthAsync(CancellationToken cancellationToken = default) =>
        GetAsync<HealthCheckDto>("/api/health", cancellationToken);

    public Task<VersionInfoDto> GetVersionAsync(CancellationToken cancellationToken = default) =>
        GetAsync<VersionInfoDto>("/api/version", cancellationToken);

    public Task<LoginResponseDto> LoginAsync(LoginRequestDto request, CancellationToken cancellationToken = default) =>
        PostAsync<LoginRequestDto, LoginResponseDto>("/api/auth/login", request, cancellationToken);

    public Task<RefreshTokenResponseDto> RefreshTokenAsync(RefreshTokenRequestDto request, CancellationToken cancellationToken = default) =>
        PostAsync<RefreshTokenRequestDto, RefreshTokenResponseDto>("/api/auth/refresh", request, cancellationToken);

    public Task<ActivationRequestResponseDto> SubmitActivationRequestAsync(ActivationRequestCreateDto request, CancellationToken cancellationToken = default) =>
        PostAsync<ActivationRequestCreateDto, ActivationRequestResponseDto>("/api/activation/request", request, cancellationToken);

    /// <summary>
    /// Token-bearing calls build a fresh request each time and dispose it once the response has
    /// been read.
    /// </summary>
    public async Task<AuthUserDto> GetCurrentUserAsync(string accessToken, CancellationToken cancellationToken = default)
    {
        using var request = CreateAuthorizedRequest(HttpMethod.Get, "/api/auth/me", accessToken);
        return await SendAsync<AuthUserDto>(request, cancellationToken);
    }

    public async Task<DashboardSummaryDto> GetDashboardSummaryAsync(string accessToken, CancellationToken cancellationToken = default)
    {
        using var request = CreateAuthorizedRequest(HttpMethod.Get, "/api/dashboard/summary", accessToken);
        return await SendAsync<DashboardSummaryDto>(request, cancellationToken);
    }

    public async Task<SmartAssistantChatResponseDto> SendAssistantMessageAsync(string accessToken, SmartAssistantChatRequestDto request, CancellationToken cancellationToken = default)
    {
        using var httpRequest = CreateAuthorizedRequest(HttpMethod.Post, "/api/smart-assistant/chat", accessToken);
        // The body is attached after the authorized request is built, since
        // CreateAuthorizedRequest sets only the method, path and header.
        httpRequest.Content = JsonContent.Create(request);
        return await SendAsync<SmartAssistantChatResponseDto>(httpRequest, cancellationToken);
    }

    public Task<SyncStatusDto> GetSyncStatusAsync(string deviceId, CancellationToken cancellationToken = default) =>
        GetAsync<SyncStatusDto>($"/api/sync/status/{Uri.EscapeDataString(deviceId)}", cancellationToken);

    public Task<PullChangesResponseDto> PullChangesAsync(PullChangesRequestDto request, CancellationToken cancellationToken = default) =>
        PostAsync<PullChangesRequestDto, PullChangesResponseDto>("/api/sync/pull", request, cancellationToken);

    public Task<PushChangesResponseDto> PushChangesAsync(PushChangesRequestDto request, CancellationToken cancellationToken = default) =>
        PostAsync<PushChangesRequestDto, PushChangesResponseDto>("/api/sync/push", request, cancellationToken);

    /// <summary>
    /// The token goes on the individual request, not the client's default headers, so different
    /// tokens never leak between calls and still apply after SetBaseUrl replaces the client.
    /// </summary>
    private HttpRequestMessage CreateAuthorizedRequest(HttpMethod method, string path, string accessToken) =>
        new(method, path) { Headers = { Authorization = new AuthenticationHeaderValue("Bearer", accessToken) } };

    private async Task<TResponse> GetAsync<TResponse>(string path, CancellationToken cancellationToken)
    {
        // GetFromJsonAsync throws HttpRequestException on a non-success status; a body of literal
        // JSON null deserializes to null and is turned into InvalidOperationException.
        var response = await _httpClient.GetFromJsonAsync<TResponse>(path, cancellationToken);
        return response ?? throw new InvalidOperationException("CALLENEX ERP API returned an empty response.");
    }

    private async Task<TResponse> PostAsync<TRequest, TResponse>(string path, TRequest request, CancellationToken cancellationToken)
    {
        using var response = await _httpClient.PostAsJsonAsync(path, request, cancellationToken);
        // Checking the status first means an error body is never deserialized as TResponse; a
        // failure surfaces as HttpRequestException instead.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<TResponse>(cancellationToken) ?? throw new InvalidOperationException("CALLENEX ERP API returned an empty response.");
    }

    private async Task<TResponse> SendAsync<TResponse>(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // Same pattern as PostAsync, but the caller owns the request message and its headers.
        using var response = await _httpClient.SendAsync(request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<TResponse>(cancellationToken) ?? throw new InvalidOperationException("CALLENEX ERP API returned an empty response.");
    }
}
