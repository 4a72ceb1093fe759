/*
 * Derives a stable identity for this installation from a GUID kept in secure storage. From it come
 * a short device ID and a device-info record that includes platform and app version details.
 */
using VELDEDEX.Shared.Auth;
namespace VELDEDEX.Android.Services;

public sealed class DeviceIdentityService
{
    private const string InstallationIdKey = "CALLENEX_INSTALLATION_ID";

    public async Task<string> GetInstallationIdAsync()
    {
        var id = await SecureStorage.Default.GetAsync(InstallationIdKey);
        if (!string.IsNullOrWhiteSpace(id)) return id;

        // The ID is created on first use. The "N" format gives 32 hex digits with no hyphens, and
        // the stored value is reused on later launches.
        id = Guid.NewGuid().ToString("N");
        await SecureStorage.Default.SetAsync(InstallationIdKey, id);
        return id;
    }

    public async Task<string> GetDeviceIdAsync()
    {
        var installationId = await GetInstallationIdAsync();
        // Takes the first 12 characters, so a 32-digit ID gives something like
        // "android-3f2a9c01b7e4". A stored ID shorter than 12 characters would throw here.
        return "android-" + installationId[..12];
    }

    public async Task<SafeDeviceInfoDto> GetSafeDeviceInfoAsync()
    {
        var installationId = await GetInstallationIdAsync();
        return new SafeDeviceInfoDto(
            DeviceId: await GetDeviceIdAsync(),
            InstallationId: installationId,
            Manufacturer: DeviceInfo.Current.Manufacturer ?? "Unknown",
            Model: DeviceInfo.Current.Model ?? "Unknown",
            OsVersion: DeviceInfo.Current.VersionString ?? "Unknown",
            Platform: DeviceInfo.Current.Platform.ToString(),
            AppVersion: AppInfo.Current.VersionString,
            BuildVersion: AppInfo.Current.BuildString,
            DeviceType: DeviceInfo.Current.Idiom.ToString(),
            Timestamp: DateTimeOffset.UtcNow);
    }
}
