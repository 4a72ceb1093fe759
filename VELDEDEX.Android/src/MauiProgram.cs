/*
 * Builds the MAUI app. It registers the connection settings, the API client and the app services
 * as singletons and each page as transient, then publishes the built provider through
 * ServiceHelper for static lookup.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Pages;
using VELDEDEX.Android.Services;
using Microsoft.Extensions.Logging;

namespace VELDEDEX.Android;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.Services.AddSingleton<ApiConnectionSettings>();
        builder.Services.AddSingleton(sp =>
        {
            _ = sp.GetRequiredService<ApiConnectionSettings>();
            // The shared client's BaseAddress is always DefaultBaseUrl, set once when the
            // singleton is first resolved, and its timeout is 30 seconds.
            return new HttpClient { BaseAddress = new Uri(ApiConnectionSettings.DefaultBaseUrl), Timeout = TimeSpan.FromSeconds(30) };
        });
        builder.Services.AddSingleton<ICalleNexApiClient, CalleNexApiClient>();
        builder.Services.AddSingleton<MobileSessionService>();
        builder.Services.AddSingleton<DeviceIdentityService>();
        builder.Services.AddSingleton<ModuleAccessService>();
        builder.Services.AddSingleton<OfficialLinks>();

        // Pages are transient, so each resolve gives a fresh page instance, while every page
        // shares the singleton services above.
        builder.Services.AddTransient<SplashPage>();
        builder.Services.AddTransient<LoginPage>();
        builder.Services.AddTransient<ActivationPage>();
        builder.Services.AddTransient<HomePage>();
        builder.Services.AddTransient<ModulesPage>();
        builder.Services.AddTransient<ProfilePage>();
        builder.Services.AddTransient<NotificationsPage>();
        builder.Services.AddTransient<SyncPage>();
        builder.Services.AddTransient<SettingsPage>();
        builder.Services.AddTransient<SmartAssistantPage>();
        builder.Services.AddTransient<SalesPage>();
        builder.Services.AddTransient<PurchasesPage>();
        builder.Services.AddTransient<InventoryPage>();
        builder.Services.AddTransient<ReportsPage>();

        var app = builder.Build();
        // This must run before any ServiceHelper lookup, because those lookups throw until
        // Services is set.
        ServiceHelper.Services = app.Services;
        return app;
    }
}
