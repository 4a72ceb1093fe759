/*
 * Four task states numbered 0 to 3 in order; the default value is Active.
 */
namespace VELDEDEX.Shared.Assistant;

public enum AssistantTaskStatus
{
    Active,
    Paused,
    NeedsApproval,
    LastRunFailed
}
