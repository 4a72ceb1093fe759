/*
 * Immutable activation-request outcome with a success flag, message and status, and an
 * ActivationRequestId that may be null.
 */
namespace VELDEDEX.Shared.Auth;

public sealed record ActivationRequestResponseDto(
    bool Succeeded,
    string Message,
    string? ActivationRequestId,
    UserAccountStatus Status);
