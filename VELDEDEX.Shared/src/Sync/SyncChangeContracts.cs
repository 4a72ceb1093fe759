/*
 * Immutable records carry a device's pull request for named entities and the server's reply
 * listing changes.
 */
using System;
using System.Collections.Generic;

namespace VELDEDEX.Shared.Sync;

/// <summary>
/// One entity change, with the entity's data carried as a JSON string in PayloadJson.
/// </summary>
public sealed record SyncChangeDto(
    string EntityName,
    string EntityId,
    SyncEntityState State,
    DateTimeOffset ChangedAt,
    string PayloadJson,
    string RowVersion);

public sealed record PullChangesRequestDto(
    string DeviceId,
    DateTimeOffset? LastSyncAt,
    IReadOnlyList<string> EntityNames);

public sealed record PullChangesResponseDto(
    DateTimeOffset ServerTime,
    IReadOnlyList<SyncChangeDto> Changes,
    string? ContinuationToken);
