/*
 * Declares immutable data records for assistant chat replies, scheduled task definitions and
 * per-run task logs.
 */
using System;
using System.Collections.Generic;

namespace VELDEDEX.Shared.Assistant;

/// <summary>
/// RequiresApproval is a separate flag beside Sensitivity; nothing here derives one from the other.
/// </summary>
public sealed record SmartAssistantChatResponseDto(
    string ConversationId,
    string Message,
    AssistantActionSensitivity Sensitivity,
    bool RequiresApproval,
    IReadOnlyList<string> SuggestedActions);

/// <summary>
/// ProjectId and all date or time fields may be null, while Recurrence, Scope and DeliveryMethod
/// are plain strings.
/// </summary>
public sealed record ScheduledTaskDto(
    string Id,
    string Title,
    string Instructions,
    string Scope,
    string? ProjectId,
    string Recurrence,
    TimeOnly? Time,
    DateOnly? StartsOn,
    DateOnly? EndsOn,
    string Model,
    string TaskType,
    AssistantActionSensitivity Sensitivity,
    IReadOnlyList<string> Recipients,
    string DeliveryMethod,
    AssistantTaskStatus Status,
    DateTimeOffset? LastRunAt,
    DateTimeOffset? NextRunAt);

/// <summary>
/// Error is nullable; each entry keeps TaskTitle beside TaskId.
/// </summary>
public sealed record ScheduledTaskRunLogDto(
    string TaskId,
    string TaskTitle,
    DateTimeOffset RunAt,
    string Result,
    bool NotificationSent,
    bool RequiredApproval,
    string? Error);
