/*
 * Immutable record carrying one assistant chat message; only ConversationId may be null.
 */
namespace VELDEDEX.Shared.Assistant;

public sealed record SmartAssistantChatRequestDto(
    string? ConversationId,
    string Message,
    string UserId,
    string DeviceId,
    string Platform,
    string Model);
