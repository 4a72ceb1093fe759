// Stand-in for the central CALLENEX ERP API server, which can't be had here. It serves exactly the
// endpoints that CalleNexApiClient calls, from the seed file data.json beside it; state made at run
// time (tokens, activation requests, device sync times, pushed changes) stays in memory.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Text.Json.Serialization;
using VELDEDEX.Shared.Assistant;
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Dashboard;
using VELDEDEX.Shared.Health;
using VELDEDEX.Shared.Security;
using VELDEDEX.Shared.Sync;
using VELDEDEX.Shared.Versioning;

namespace VELDEDEX.Stubs.ErpApi;

public static class ErpApiServer
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var seedOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };
        var data = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), seedOptions)!;

        var accessTokens = new ConcurrentDictionary<string, SeedUser>();
        var refreshTokens = new ConcurrentDictionary<string, SeedUser>();
        var activationRequests = new ConcurrentDictionary<string, ActivationRequestCreateDto>();
        var lastSync = new ConcurrentDictionary<string, DateTimeOffset>();
        var changes = new List<SyncChangeDto>(data.Changes);

        (string Access, string Refresh) IssueTokens(SeedUser user)
        {
            var pair = (NewToken(), NewToken());
            accessTokens[pair.Item1] = user;
            refreshTokens[pair.Item2] = user;
            return pair;
        }

        SeedUser? Caller(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.Ordinal) && accessTokens.TryGetValue(header["Bearer ".Length..], out var user) ? user : null;
        }

        List<SyncChangeDto> ChangesSince(DateTimeOffset? since, IReadOnlyList<string>? entityNames = null)
        {
            lock (changes)
                return changes.Where(c => (since is null || c.ChangedAt > since) && (entityNames is not { Count: > 0 } || entityNames.Contains(c.EntityName))).ToList();
        }

        app.MapGet("/api/health", () => new HealthCheckDto("CALLENEX ERP API (stand-in)", "Healthy", DateTimeOffset.UtcNow, app.Environment.EnvironmentName, data.Version.ApiVersion));

        app.MapGet("/api/version", () => data.Version);

        app.MapPost("/api/auth/login", (LoginRequestDto request) =>
        {
            var identifier = request.Identifier.Trim();
            var user = data.Users.FirstOrDefault(u => string.Equals(u.Email, identifier, StringComparison.OrdinalIgnoreCase) || u.Phone == identifier);
            // An account asked for through an activation request waits for activation.
            if (user is null && activationRequests.Values.Any(r => string.Equals(r.Email, identifier, StringComparison.OrdinalIgnoreCase) && r.Password == request.Password))
                return new LoginResponseDto(false, $"The account is {UserAccountStatus.PendingActivation}.", UserAccountStatus.PendingActivation, "", "", null);
            if (user is null || user.Password != request.Password)
                return new LoginResponseDto(false, "Unknown user or wrong password.", default, "", "", null);
            if (user.Status != UserAccountStatus.Active)
                return new LoginResponseDto(false, $"The account is {user.Status}.", user.Status, "", "", null);

            var (access, refresh) = IssueTokens(user);
            return new LoginResponseDto(true, $"Welcome, {user.FullName}.", UserAccountStatus.Active, access, refresh, user.ToDto());
        });

        app.MapPost("/api/auth/refresh", (RefreshTokenRequestDto request) =>
        {
            if (!refreshTokens.TryRemove(request.RefreshToken, out var user))
                return new RefreshTokenResponseDto(false, "Unknown refresh token.", "", "");

            var (access, refresh) = IssueTokens(user);
            return new RefreshTokenResponseDto(true, "Token refreshed.", access, refresh);
        });

        app.MapGet("/api/auth/me", (HttpRequest http) => Caller(http) is { } user ? Results.Ok(user.ToDto()) : Results.Unauthorized());

        app.MapPost("/api/activation/request", (ActivationRequestCreateDto request) =>
        {
            var fields = new (string Name, string? Value)[]
            {
                (nameof(request.CompanyName), request.CompanyName), (nameof(request.ContactName), request.ContactName),
                (nameof(request.Email), request.Email), (nameof(request.Phone), Regex.Replace(request.Phone ?? "", @"^\s*\+\d+", "")),
                (nameof(request.Country), request.Country), (nameof(request.City), request.City)
            };
            var missing = fields.Where(f => string.IsNullOrWhiteSpace(f.Value)).Select(f => f.Name).ToList();
            if (missing.Count > 0)
                return new ActivationRequestResponseDto(false, "Missing required fields: " + string.Join(", ", missing), null, UserAccountStatus.PendingVerification);

            var id = Guid.NewGuid().ToString("N");
            activationRequests[id] = request;
            return new ActivationRequestResponseDto(true, $"Activation request {id} received for {request.CompanyName}.", id, UserAccountStatus.PendingActivation);
        });

        app.MapGet("/api/dashboard/summary", (HttpRequest http) =>
        {
            if (Caller(http) is not { } user) return Results.Unauthorized();
            var tenant = data.Tenants.First(t => t.Id == user.TenantId);
            var revenue = tenant.SalesInvoices.Sum(i => i.Total);
            var expenses = tenant.PurchaseInvoices.Sum(i => i.Total);
            return Results.Ok(new DashboardSummaryDto(
                revenue,
                expenses,
                revenue - expenses,
                tenant.SalesInvoices.Where(i => i.Paid).Sum(i => i.Total) - tenant.PurchaseInvoices.Where(i => i.Paid).Sum(i => i.Total),
                tenant.SalesInvoices.Count(i => !i.Paid),
                tenant.PurchaseInvoices.Count(i => !i.Paid),
                tenant.StockItems.Count(i => i.Quantity <= i.ReorderLevel),
                DateTimeOffset.UtcNow));
        });

        app.MapPost("/api/smart-assistant/chat", (HttpRequest http, SmartAssistantChatRequestDto request) =>
        {
            if (Caller(http) is not { } user) return Results.Unauthorized();
            if (string.IsNullOrWhiteSpace(request.Message)) return Results.BadRequest();
            // No AI model stands behind this server: the answer only repeats the question.
            return Results.Ok(new SmartAssistantChatResponseDto(
                string.IsNullOrEmpty(request.ConversationId) ? Guid.NewGuid().ToString("N") : request.ConversationId,
                $"{user.FullName}, you asked: \"{request.Message.Trim()}\". The stand-in server has no assistant model.",
                AssistantActionSensitivity.ReadOnly,
                false,
                []));
        });

        app.MapGet("/api/sync/status/{deviceId}", (string deviceId) =>
        {
            DateTimeOffset? last = lastSync.TryGetValue(deviceId, out var at) ? at : null;
            var pending = ChangesSince(last).Count;
            return new SyncStatusDto(deviceId, last, last is null ? "NeverSynced" : pending == 0 ? "UpToDate" : "ChangesPending", pending, null);
        });

        app.MapPost("/api/sync/pull", (PullChangesRequestDto request) =>
        {
            var now = DateTimeOffset.UtcNow;
            var result = ChangesSince(request.LastSyncAt, request.EntityNames);
            lastSync[request.DeviceId] = now;
            return new PullChangesResponseDto(now, result, null);
        });

        app.MapPost("/api/sync/push", (PushChangesRequestDto request) =>
        {
            lock (changes) changes.AddRange(request.Changes);
            return new PushChangesResponseDto(true, DateTimeOffset.UtcNow, [], $"{request.Changes.Count} changes received.");
        });

        return app;
    }

    private static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
}

public sealed record SeedUser(
    string Id,
    string Email,
    string Phone,
    string Password,
    string FullName,
    string CompanyName,
    string TenantId,
    UserAccountStatus Status,
    IReadOnlyList<string> Roles,
    IReadOnlyList<PermissionCode> Permissions,
    bool IsSystemOwner,
    bool IsTenantOwner)
{
    public AuthUserDto ToDto() => new(Id, FullName, CompanyName, Email, Status, Roles, Permissions, TenantId, IsSystemOwner, IsTenantOwner);
}

public sealed record SeedInvoice(string Number, decimal Total, bool Paid);

public sealed record SeedStockItem(string Name, decimal Quantity, decimal ReorderLevel);

public sealed record SeedTenant(string Id, IReadOnlyList<SeedInvoice> SalesInvoices, IReadOnlyList<SeedInvoice> PurchaseInvoices, IReadOnlyList<SeedStockItem> StockItems);

public sealed record SeedData(VersionInfoDto Version, IReadOnlyList<SeedUser> Users, IReadOnlyList<SeedTenant> Tenants, IReadOnlyList<SyncChangeDto> Changes);
