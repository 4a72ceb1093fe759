/*
 * Gives static access to the app's service provider, and lookups throw InvalidOperationException
 * until MauiProgram assigns Services.
 */
namespace VELDEDEX.Android;

public static class ServiceHelper
{
    public static IServiceProvider? Services { get; set; }

    public static T GetRequiredService<T>() where T : notnull
    {
        var services = Services ?? throw new InvalidOperationException("CALLENEX Android services are not ready.");
        return services.GetRequiredService<T>();
    }
}
