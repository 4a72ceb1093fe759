/*
 * Creates the application, following the system theme, with AppShell as its main page.
 */
namespace VELDEDEX.Android;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        UserAppTheme = AppTheme.Unspecified;
        MainPage = new AppShell();
    }
}
