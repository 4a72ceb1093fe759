/*
 * Holds fixed public website, legal, support and Android download addresses together in one
 * injectable singleton.
 */
namespace VELDEDEX.Android.Services;

public sealed class OfficialLinks
{
    public string WebsiteUrl { get; } = "https://erpvendor.example";
    public string PrivacyPolicyUrl { get; } = "https://erpvendor.example/privacy";
    public string TermsOfUseUrl { get; } = "https://erpvendor.example/terms";
    public string SupportUrl { get; } = "https://erpvendor.example/support";
    public string DownloadsUrl { get; } = "https://erpvendor.example/downloads";
    public string AndroidDownloadUrl { get; } = "https://erpvendor.example/downloads/android/";
    public string AndroidLatestApkUrl { get; } = "https://erpvendor.example/downloads/android/erp-client-latest.apk";
    public string AndroidLatestManifestUrl { get; } = "https://erpvendor.example/downloads/android/latest.json";
    /// <summary>
    /// Has the same value as ApiConnectionSettings.DefaultBaseUrl but is a separate literal, so
    /// changing one does not update the other.
    /// </summary>
    public string ApiProductionUrl { get; } = "https://api.erpvendor.example";
}
