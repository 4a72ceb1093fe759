using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.Controls;
using VELDEDEX.Android.Services;
using VELDEDEX.Stubs.AndroidHost;
using VELDEDEX.Stubs.ErpApi;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELDEDEX.Tests;

/// <summary>
/// Starts the app on the stand-in host against the stand-in server that this test run starts, and
/// drives its pages through the host's own commands.
/// </summary>
public sealed class AppDriver
{
    /// <summary>
    /// Lazy, so the server starts on first use and only once per run; port 0 lets the system choose
    /// a free port, which is read back from app.Urls.
    /// </summary>
    private static readonly Lazy<string> Server = new(() =>
    {
        var app = ErpApiServer.Build(["--urls", "https://127.0.0.1:0", "--Logging:LogLevel:Default=Warning"]);
        app.StartAsync().GetAwaiter().GetResult();
        return "https://localhost:" + new Uri(app.Urls.First()).Port;
    });

    public static string ServerUrl => Server.Value;

    public AppDriver(string? store = null)
    {
        Store = store ?? NewStoreFile();
        Host = new DeviceHost(Store, Output);
        // A driver given an existing store reuses the session and API address already saved there,
        // so only a fresh store gets the test server's address written into it.
        if (store is null) Host.SetApiAddress(ServerUrl);
        Host.Start();
    }

    public string Store { get; }
    public DeviceHost Host { get; }
    public StringWriter Output { get; } = new();
    public string Page => Host.CurrentPage.GetType().Name;
    public IEnumerable<Label> Labels => Host.Controls().OfType<Label>();
    public IEnumerable<string?> Texts => Labels.Select(label => label.Text);

    public static AppDriver SignedIn(string identifier, string password)
    {
        var app = new AppDriver();
        app.SignIn(identifier, password);
        Assert.Equal("HomePage", app.Page);
        return app;
    }

    public void SignIn(string identifier, string password)
    {
        Type("البريد الإلكتروني أو رقم الجوال", identifier);
        Type("كلمة المرور", password);
        Tap("تسجيل الدخول");
    }

    public static string NewStoreFile() => Path.Combine(Path.GetTempPath(), "veldedex-tests", Guid.NewGuid().ToString("N") + ".json");

    // The host's own secure storage completes at once, so its tasks are read without awaiting.
    public string? Stored(string key) => new FileSecureStorage(Store).GetAsync(key).GetAwaiter().GetResult();

    public void SetStored(string key, string value) => new FileSecureStorage(Store).SetAsync(key, value).GetAwaiter().GetResult();

    public void Tap(string text, int occurrence = 0) => Run("tap", c => c is Button b && b.Text == text, occurrence);

    /// <summary>
    /// With empty text the command is "type N " with a trailing space, which the host trims to two
    /// parts and treats as setting the field to an empty string.
    /// </summary>
    public void Type(string placeholder, string text) =>
        Run("type", c => c is Entry e && e.Placeholder == placeholder || c is Editor ed && ed.Placeholder == placeholder, 0, " " + text);

    public void Back() => Assert.True(Host.Run("back"));

    public Label Label(string startsWith) => Labels.Single(label => label.Text?.StartsWith(startsWith, StringComparison.Ordinal) == true);

    public static bool IsError(Label label) => Ui.Danger.Equals(label.TextColor);

    public static bool IsOk(Label label) => Ui.Success.Equals(label.TextColor);

    private void Run(string command, Func<View, bool> match, int occurrence, string rest = "")
    {
        var controls = Host.Controls();
        // Positions are counted over all controls but only matching ones are chosen: if the second
        // "فتح" button is the seventh control on screen, occurrence 1 gives "tap 7", one-based as
        // the screen prints it.
        var number = controls.Select((control, index) => (control, index)).Where(c => match(c.control)).ElementAt(occurrence).index + 1;
        Assert.True(Host.Run($"{command} {number}{rest}"));
    }
}
