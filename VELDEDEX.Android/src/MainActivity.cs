/*
 * The launcher activity that hosts the MAUI app. It handles rotation, size, density and UI-mode
 * changes without restarting, and it reuses its instance when it is already on top.
 */
using Android.App;
using Android.Content.PM;

namespace VELDEDEX.Android;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, LaunchMode = LaunchMode.SingleTop, Exported = true)]
public class MainActivity : MauiAppCompatActivity;
