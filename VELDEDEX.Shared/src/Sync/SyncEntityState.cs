/*
 * Three change states numbered 0 to 2; the default value is Added.
 */
namespace VELDEDEX.Shared.Sync;

public enum SyncEntityState
{
    Added,
    Modified,
    Deleted
}
