/*
 * Registers each page type as a named Shell route so that navigation can push it by name.
 */
using VELDEDEX.Android.Pages;

namespace VELDEDEX.Android;

public partial class AppShell : Shell
{
    /// <summary>
    /// The splash shell content is the only visual root; every other page is reached by pushing one
    /// of these routes.
    /// </summary>
    public AppShell()
    {
        InitializeComponent();

        // Because of nameof, each route string equals its class name, which the Route values in
        // ModuleAccessService depend on, such as "SalesPage". Renaming a page class therefore
        // changes its route, and those strings must change with it.
        Routing.RegisterRoute(nameof(LoginPage), typeof(LoginPage));
        Routing.RegisterRoute(nameof(ActivationPage), typeof(ActivationPage));
        Routing.RegisterRoute(nameof(HomePage), typeof(HomePage));
        Routing.RegisterRoute(nameof(ModulesPage), typeof(ModulesPage));
        Routing.RegisterRoute(nameof(ProfilePage), typeof(ProfilePage));
        Routing.RegisterRoute(nameof(NotificationsPage), typeof(NotificationsPage));
        Routing.RegisterRoute(nameof(SyncPage), typeof(SyncPage));
        Routing.RegisterRoute(nameof(SettingsPage), typeof(SettingsPage));
        Routing.RegisterRoute(nameof(SmartAssistantPage), typeof(SmartAssistantPage));
        Routing.RegisterRoute(nameof(SalesPage), typeof(SalesPage));
        Routing.RegisterRoute(nameof(PurchasesPage), typeof(PurchasesPage));
        Routing.RegisterRoute(nameof(InventoryPage), typeof(InventoryPage));
        Routing.RegisterRoute(nameof(ReportsPage), typeof(ReportsPage));
    }
}
