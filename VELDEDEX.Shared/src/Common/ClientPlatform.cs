/*
 * Five platforms numbered 0 to 4; the default value is Windows.
 */
namespace VELDEDEX.Shared.Common;

public enum ClientPlatform
{
    Windows,
    Web,
    Android,
    Api,
    Database
}
