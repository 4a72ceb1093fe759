/*
 * Immutable record pairing a permission code with its display name, module and description.
 */
namespace VELDEDEX.Shared.Security;

public sealed record PermissionDto(
    PermissionCode Code,
    string DisplayName,
    string Module,
    string Description);
