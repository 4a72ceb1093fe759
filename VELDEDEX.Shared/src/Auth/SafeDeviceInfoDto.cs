/*
 * Immutable device description of identifiers, hardware, OS and app build, plus an offset-aware
 * timestamp; no field is nullable.
 */
namespace VELDEDEX.Shared.Auth;

public sealed record SafeDeviceInfoDto(
    string DeviceId,
    string InstallationId,
    string Manufacturer,
    string Model,
    string OsVersion,
    string Platform,
    string AppVersion,
    string BuildVersion,
    string DeviceType,
    DateTimeOffset Timestamp);
