/*
 * Immutable records that carry login, token refresh, logout, device registration and activation
 * status data, using account status and permission types from the shared security namespace.
 */
using VELDEDEX.Shared.Security;

namespace VELDEDEX.Shared.Auth;

public sealed record LoginRequestDto(
    string Identifier,
    string Password,
    string DeviceId,
    string Platform
);

/// <summary>
/// Outcome is reported through Succeeded and Message rather than by exception; User is nullable, so
/// check it before reading profile data.
/// </summary>
public sealed record LoginResponseDto(
    bool Succeeded,
    string Message,
    UserAccountStatus Status,
    string AccessToken,
    string RefreshToken,
    AuthUserDto? User
);

public sealed record RefreshTokenRequestDto(
    string RefreshToken,
    string DeviceId,
    string Platform
);

public sealed record RefreshTokenResponseDto(
    bool Succeeded,
    string Message,
    string AccessToken,
    string RefreshToken
);

public sealed record LogoutRequestDto(
    string DeviceId,
    string Platform
);

/// <summary>
/// Roles are plain strings, while Permissions use typed PermissionCode values.
/// </summary>
public sealed record AuthUserDto(
    string Id,
    string FullName,
    string CompanyName,
    string Email,
    UserAccountStatus Status,
    IReadOnlyList<string> Roles,
    IReadOnlyList<PermissionCode> Permissions,
    string TenantId,
    bool IsSystemOwner,
    bool IsTenantOwner
);

public sealed record DeviceRegistrationDto(
    string DeviceId,
    string Platform,
    string AppVersion,
    string PushToken
);

/// <summary>
/// ActivationRequestId and CompanyName are nullable and may be absent.
/// </summary>
public sealed record ActivationStatusDto(
    UserAccountStatus Status,
    string Message,
    string? ActivationRequestId,
    string? CompanyName
);
