/*
 * Four action levels take implicit values 0 to 3; an unset field reads as ReadOnly.
 */
namespace VELDEDEX.Shared.Assistant;

public enum AssistantActionSensitivity
{
    ReadOnly,
    NeedsReview,
    NeedsManagerApproval,
    InternalNotificationOnly
}
