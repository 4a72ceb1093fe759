/*
 * Immutable records with value equality, carrying API connection settings and one selectable AI
 * provider option.
 */
namespace VELDEDEX.Shared.Settings;

public sealed record ApiConnectionSettingsDto(
    string BaseUrl,
    string EnvironmentName,
    bool UseHttpsInProduction,
    DateTimeOffset UpdatedAt);

public sealed record AiProviderOptionDto(
    string Id,
    string DisplayName,
    bool IsEnabled,
    bool IsLocal,
    bool IsSelected);
