/*
 * Three resolution choices numbered 0 to 2; an unset value means ServerWins.
 */
namespace VELDEDEX.Shared.Sync;

public enum SyncConflictResolution
{
    ServerWins,
    ClientWins,
    ManualReviewRequired
}
