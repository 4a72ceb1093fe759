namespace VELDEDEX.Shared.Auth;

/// <summary>
/// Six account states numbered 0 to 5; an unset value reads as PendingVerification.
/// </summary>
public enum UserAccountStatus
{
    PendingVerification,
    PendingActivation,
    Active,
    Suspended,
    Rejected,
    Expired
}
