/*
 * Immutable record of a connection status, its check time, and optional message, API base URL and
 * version, which default to null.
 */
using VELDEDEX.Shared.Common;

namespace VELDEDEX.Shared.Health;

public sealed record ClientConnectionStatusDto(ConnectionStatus Status, DateTimeOffset CheckedAt, string? Message = null, string? ApiBaseUrl = null, string? ApiVersion = null);
