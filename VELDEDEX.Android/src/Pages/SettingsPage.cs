/*
 * Lets the user edit and check the API base URL, and opens the app's external links. On each
 * appearance the stored URL is loaded into the entry. Saving persists the entered text, points the
 * API client at it, then runs a connection test whose status and message are shown below the
 * button. Four link buttons hand their URLs from OfficialLinks to the system launcher, and a card
 * shows the app version read once at construction.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class SettingsPage : ContentPage
{
    private readonly ICalleNexApiClient _api;
    private readonly ApiConnectionSettings _settings;
    private readonly OfficialLinks _links;
    private readonly Entry _baseUrl = new() { Placeholder = "https://api.erp-cloud.example" };
    /// <summary>
    /// Starts blank; only the save handler sets its text and colour, so the last result stays
    /// visible until the next save.
    /// </summary>
    private readonly Label _message = Ui.MutedLabel(string.Empty);

    public SettingsPage()
    {
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _settings = ServiceHelper.GetRequiredService<ApiConnectionSettings>();
        _links = ServiceHelper.GetRequiredService<OfficialLinks>();
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "الإعدادات";

        var save = Ui.PrimaryButton("حفظ واختبار API");
        save.Clicked += OnSaveClicked;
        var privacy = Ui.SecondaryButton("سياسة الخصوصية");
        privacy.Clicked += async (_, _) => await Launcher.Default.OpenAsync(_links.PrivacyPolicyUrl);
        var terms = Ui.SecondaryButton("شروط الاستخدام");
        terms.Clicked += async (_, _) => await Launcher.Default.OpenAsync(_links.TermsOfUseUrl);
        var support = Ui.SecondaryButton("الدعم الفني");
        support.Clicked += async (_, _) => await Launcher.Default.OpenAsync(_links.SupportUrl);
        var download = Ui.SecondaryButton("تحميل أحدث نسخة Android خاصة");
        download.Clicked += async (_, _) => await Launcher.Default.OpenAsync(_links.AndroidDownloadUrl);

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("الإعدادات", 26),
                    Ui.MutedLabel("إعدادات المستخدم والاتصال. هذا تطبيق Android خاص للعميل ويتزامن مع تطبيق Windows عبر CALLENEX ERP API، ولا يحتوي على قاعدة بيانات مستقلة أو مفاتيح سرية."),
                    Ui.CardView(new VerticalStackLayout { Spacing = 10, Children = { Ui.Title("API Base URL"), _baseUrl, save, _message } }),
                    Ui.CardView(new VerticalStackLayout { Spacing = 10, Children = { Ui.Title("الروابط الرسمية"), download, privacy, terms, support } }),
                    Ui.CardView(Ui.MutedLabel($"الإصدار: {AppInfo.Current.VersionString} ({AppInfo.Current.BuildString})\nPackage: com.callenex.erp"))
                }
            }
        };
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, so an edited but unsaved URL is replaced by the stored one
        // when the user returns to the page.
        _baseUrl.Text = await _settings.GetBaseUrlAsync();
    }

    private async void OnSaveClicked(object sender, EventArgs e)
    {
        try
        {
            // Only null text falls back to the default; an empty string is saved and applied as it
            // is. The URL is stored before the client is changed or tested, so a failed test still
            // leaves it saved.
            await _settings.SetBaseUrlAsync(_baseUrl.Text ?? "https://api.erp-cloud.example");
            _api.SetBaseUrl(_baseUrl.Text ?? "https://api.erp-cloud.example");
            var result = await _api.TestConnectionAsync();
            // Green only for Online; every other status is shown in the danger colour.
            _message.TextColor = result.Status == VELDEDEX.Shared.Common.ConnectionStatus.Online ? Ui.Success : Ui.Danger;
            _message.Text = $"{result.Status}: {result.Message}";
        }
        catch (Exception ex)
        {
            _message.TextColor = Ui.Danger;
            _message.Text = "تعذر حفظ الإعداد: " + ex.Message;
        }
    }
}
