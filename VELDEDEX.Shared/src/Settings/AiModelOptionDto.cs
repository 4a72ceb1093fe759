/*
 * Immutable record of a model option with id, display name, source, and cloud and selected flags.
 */
namespace VELDEDEX.Shared.Settings;

public sealed record AiModelOptionDto(
    string Id,
    string DisplayName,
    string Source,
    bool IsCloud,
    bool IsSelected);
