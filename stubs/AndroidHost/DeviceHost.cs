// Stand-in for the Android device and the MAUI platform: starts the app through
// MauiProgram.CreateMauiApp() as the platform does, shows its screen as text and takes typed
// commands in place of touches.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using VELDEDEX.Android;
using VELDEDEX.Android.Services;

namespace VELDEDEX.Stubs.AndroidHost;

public sealed class DeviceHost
{
    private static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(60);
    private readonly UiThread _uiThread = new();

    public DeviceHost(string storeFile, TextWriter output)
    {
        Output = output;
        DeviceStandIns.Install(storeFile, output);
    }

    public TextWriter Output { get; }

    public Page CurrentPage => Shell.Current.CurrentPage;

    /// <summary>
    /// Stores the API address under the app's own setting, as SettingsPage would have saved it.
    /// </summary>
    public void SetApiAddress(string url) => Wait(new ApiConnectionSettings().SetBaseUrlAsync(url));

    public void Start()
    {
        var services = MauiProgram.CreateMauiApp().Services;
        var application = services.GetRequiredService<IApplication>();
        var context = new MauiContext(services);
        var window = application.CreateWindow(new ActivationState(context));
        // Shell builds its content templates through the MauiContext it finds on the window.
        var handler = new WindowHandlerStandIn();
        handler.SetMauiContext(context);
        window.Handler = handler;
        window.Created();
        window.Activated();

        var shell = (Shell)((Window)window).Page!;
        ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        PrintScreen();
        _uiThread.RunUntilIdle(IdleTimeout);
    }

    /// <summary>
    /// The visible controls of the current page in visual-tree order, as the screen numbers them.
    /// </summary>
    public IReadOnlyList<View> Controls() =>
        CurrentPage.GetVisualTreeDescendants().OfType<View>()
            .Where(view => view is Label or Entry or Editor or Picker or Button && IsShown(view))
            .ToList();

    public void PrintScreen()
    {
        Output.WriteLine($"== {CurrentPage.GetType().Name}: {CurrentPage.Title}");
        var controls = Controls();
        for (var i = 0; i < controls.Count; i++)
            Output.WriteLine($"{i + 1,3}. {Describe(controls[i])}");
    }

    /// <summary>
    /// Runs one command (type N TEXT, pick N INDEX, tap N, back) and waits until the app is idle.
    /// Returns false for quit.
    /// </summary>
    public bool Run(string command)
    {
        var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.FirstOrDefault() == "quit") return false;
        try
        {
            Execute(parts);
        }
        catch (Exception exception) when (exception is InvalidCastException or ArgumentOutOfRangeException or FormatException)
        {
            Output.WriteLine("no such control for: " + command);
            return true;
        }

        _uiThread.RunUntilIdle(IdleTimeout);
        return true;
    }

    private void Execute(string[] parts)
    {
        switch (parts.FirstOrDefault())
        {
            case "back":
                _ = Shell.Current.GoToAsync("..");
                break;
            case "tap" when parts.Length == 2:
                ((Button)Control(parts[1])).SendClicked();
                break;
            case "type" when parts.Length >= 2:
                var text = parts.Length == 3 ? parts[2] : string.Empty;
                var field = Control(parts[1]);
                if (field is Entry entry) entry.Text = text;
                else ((Editor)field).Text = text;
                break;
            case "pick" when parts.Length == 3:
                ((Picker)Control(parts[1])).SelectedIndex = int.Parse(parts[2]);
                break;
            default:
                Output.WriteLine("commands: type N TEXT | pick N INDEX | tap N | back | quit");
                break;
        }
    }

    private View Control(string number) => Controls()[int.Parse(number) - 1];

    private void Wait(Task task)
    {
        _uiThread.RunUntilIdle(IdleTimeout);
        task.GetAwaiter().GetResult();
    }

    private static bool IsShown(Element element)
    {
        for (var current = element; current is not null; current = current.Parent)
            if (current is VisualElement { IsVisible: false }) return false;
        return true;
    }

    private static string Describe(View view) => view switch
    {
        Label label => $"label{Mark(label.TextColor)}: {label.Text}",
        Entry entry => $"entry [{entry.Placeholder}]: {(entry.IsPassword ? new string('•', entry.Text?.Length ?? 0) : entry.Text)}",
        Editor editor => $"editor [{editor.Placeholder}]: {editor.Text}",
        Picker picker => $"picker [{picker.Title}]: {picker.SelectedItem}",
        Button button => $"button: {button.Text}",
        _ => view.GetType().Name
    };

    private static string Mark(Color? color) =>
        Ui.Success.Equals(color) ? " (ok)" : Ui.Danger.Equals(color) ? " (error)" : string.Empty;

    /// <summary>
    /// A window handler with no platform view behind it; it only carries the MauiContext.
    /// </summary>
    private sealed class WindowHandlerStandIn() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowHandlerStandIn>())
    {
        protected override object CreatePlatformElement() => new();
    }
}
