/*
 * Keeps the API base address in secure storage and falls back to the built-in default when nothing
 * is stored. Setting a new address runs Normalize, then IsAllowedUrl, and writes the value only if
 * it passes both.
 */
namespace VELDEDEX.Android;

public sealed class ApiConnectionSettings
{
    private const string Key = "CALLENEX_API_BASE_URL";
    public const string DefaultBaseUrl = "https://api.erpvendor.example";

    public const string ProductionBaseUrl = DefaultBaseUrl;
    public const string LocalHttpsUrl = "https://10.0.2.2:5001";

    public async Task<string> GetBaseUrlAsync()
    {
        return await SecureStorage.Default.GetAsync(Key) ?? DefaultBaseUrl;
    }

    public async Task SetBaseUrlAsync(string baseUrl)
    {
        var normalized = Normalize(baseUrl);
        if (!IsAllowedUrl(normalized)) throw new InvalidOperationException("رابط API غير مسموح. استخدم HTTPS في الإنتاج، أو عنوان تطوير محلي فقط أثناء الاختبار.");
        await SecureStorage.Default.SetAsync(Key, normalized);
    }

    public static string Normalize(string value) => (value ?? string.Empty).Trim().TrimEnd('/');

    public static bool IsAllowedUrl(string value)
    {
        // Empty or relative input fails here, and then only an https scheme is accepted.
        if (!Uri.TryCreate(value, UriKind.Absolute, out var uri)) return false;
        if (uri.Scheme == Uri.UriSchemeHttps) return true;

        return false;
    }
}
