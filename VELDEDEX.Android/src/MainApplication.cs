/*
 * Android application class whose only job is to build the app through MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;

namespace VELDEDEX.Android;

[Application]
public class MainApplication(IntPtr handle, JniHandleOwnership ownership) : MauiApplication(handle, ownership)
{
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
