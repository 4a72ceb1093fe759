/*
 * Immutable record linking a user id to read-only lists of role names and permission codes.
 */
namespace VELDEDEX.Shared.Security;

public sealed record UserPermissionDto(
    string UserId,
    IReadOnlyList<string> Roles,
    IReadOnlyList<PermissionCode> Permissions);
