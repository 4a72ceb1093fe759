// Stand-ins for the phone's device services, which Microsoft.Maui.Essentials only provides on a
// real platform. They are installed through Essentials' internal setters.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace VELDEDEX.Stubs.AndroidHost;

public static class DeviceStandIns
{
    public static void Install(string storeFile, TextWriter output)
    {
        SetDefault(typeof(SecureStorage), "SetDefault", new FileSecureStorage(storeFile));
        SetDefault(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        SetDefault(typeof(AppInfo), "SetCurrent", new HostAppInfo());
        SetDefault(typeof(Launcher), "SetDefault", new PrintingLauncher(output));
    }

    private static void SetDefault(Type type, string setter, object value) =>
        type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [value]);
}

/// <summary>
/// Keeps the values in a JSON file, so they outlive the run as a phone's secure storage does.
/// </summary>
public sealed class FileSecureStorage(string path) : ISecureStorage
{
    public Task<string?> GetAsync(string key) => Task.FromResult(Load().GetValueOrDefault(key));

    public Task SetAsync(string key, string value)
    {
        var values = Load();
        values[key] = value;
        Save(values);
        return Task.CompletedTask;
    }

    public bool Remove(string key)
    {
        var values = Load();
        var removed = values.Remove(key);
        Save(values);
        return removed;
    }

    public void RemoveAll() => Save([]);

    private Dictionary<string, string> Load() =>
        File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? [] : [];

    private void Save(Dictionary<string, string> values)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        File.WriteAllText(path, JsonSerializer.Serialize(values));
    }
}

public sealed class HostDeviceInfo : IDeviceInfo
{
    public string Model => "AndroidHost";
    public string Manufacturer => "Stand-in";
    public string Name => "AndroidHost";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

public sealed class HostAppInfo : IAppInfo
{
    public string PackageName => "com.callenex.erp";
    public string Name => "CALLENEX ERP";
    public string VersionString => "1.0.0";
    public Version Version => new(1, 0, 0);
    public string BuildString => "1";
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    /// <summary>
    /// Fixed to right-to-left in this stub, whereas Essentials reports the device's own layout
    /// direction.
    /// </summary>
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.RightToLeft;

    /// <summary>
    /// Throws in this stub, whereas Essentials opens the app's page in the system settings.
    /// </summary>
    public void ShowSettingsUI() => throw new NotSupportedException();
}

/// <summary>
/// Prints the address it is asked to open, where a phone would hand it to the browser.
/// </summary>
public sealed class PrintingLauncher(TextWriter output) : ILauncher
{
    /// <summary>
    /// Always true in this stub, whereas Essentials asks the platform whether some app can handle
    /// the address.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri)
    {
        output.WriteLine("launcher: " + uri);
        return Task.FromResult(true);
    }

    /// <summary>
    /// Throws in this stub, whereas Essentials hands the file to another app to open.
    /// </summary>
    public Task<bool> OpenAsync(OpenFileRequest request) => throw new NotSupportedException();

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}
