/*
 * Immutable record describing a role by id, name, display name and read-only permission-code list.
 */
namespace VELDEDEX.Shared.Security;

public sealed record RoleDto(
    string Id,
    string Name,
    string DisplayName,
    IReadOnlyList<PermissionCode> Permissions);
