/*
 * Immutable records for a device pushing a batch of changes, the reply with any conflicts, and a
 * device's sync status.
 */
namespace VELDEDEX.Shared.Sync;

public sealed record PushChangesRequestDto(
    string DeviceId,
    DateTimeOffset ClientTime,
    IReadOnlyList<SyncChangeDto> Changes);

/// <summary>
/// Holds the server and client versions as JSON strings side by side, plus a suggested resolution.
/// </summary>
public sealed record SyncConflictDto(
    string EntityName,
    string EntityId,
    string ServerPayloadJson,
    string ClientPayloadJson,
    SyncConflictResolution SuggestedResolution);

public sealed record PushChangesResponseDto(
    bool Accepted,
    DateTimeOffset ServerTime,
    IReadOnlyList<SyncConflictDto> Conflicts,
    string? Message);

public sealed record SyncStatusDto(
    string DeviceId,
    DateTimeOffset? LastSyncAt,
    string Status,
    int PendingChanges,
    string? LastError);
