/*
 * Four connection states numbered 0 to 3; an unset value reads as Offline.
 */
namespace VELDEDEX.Shared.Common;

public enum ConnectionStatus
{
    Offline,
    Online,
    SyncPending,
    SyncError
}
