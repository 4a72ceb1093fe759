/*
 * Decides where the app starts. When the page appears it waits 700 ms, loads the base URL from the
 * connection settings and applies it to the API client. It then checks for a stored session by
 * asking the server for the current user. A valid session goes to HomePage. Everything else goes
 * to LoginPage, and an exception on the way also clears the session.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Auth;

namespace VELDEDEX.Android.Pages;

public sealed class SplashPage : ContentPage
{
    private readonly MobileSessionService _session;
    private readonly ICalleNexApiClient _api;
    private readonly ApiConnectionSettings _settings;
    private readonly Label _status;

    public SplashPage()
    {
        // The three services are resolved once here and kept for the page's lifetime, so the page
        // can be created with no arguments.
        _session = ServiceHelper.GetRequiredService<MobileSessionService>();
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _settings = ServiceHelper.GetRequiredService<ApiConnectionSettings>();
        // The status label is kept in a field so OnAppearing can rewrite its text after the layout
        // below is built.
        _status = Ui.MutedLabel("جاري فحص الجلسة والاتصال...");

        FlowDirection = FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Content = new Grid
        {
            Padding = 28,
            Children =
            {
                new VerticalStackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 320,
                    Spacing = 18,
                    Children =
                    {
                        new Image { Source = "callenex_login_brand.jpg", Aspect = Aspect.AspectFit, HeightRequest = 180 },
                        Ui.Title("CALLENEX ERP", 28),
                        Ui.MutedLabel("نظام إدارة الأعمال الذكي"),
                        new ActivityIndicator { IsRunning = true, Color = Ui.Gold },
                        _status
                    }
                }
            }
        };
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await Task.Delay(700);
        try
        {
            // If loading or applying the URL throws, the catch only changes the label, so the
            // client keeps whatever base URL it already had and the session check still runs.
            var baseUrl = await _settings.GetBaseUrlAsync();
            _api.SetBaseUrl(baseUrl);
            _status.Text = "تم ضبط الاتصال على: " + baseUrl;
        }
        catch
        {
            _status.Text = "تعذر تحميل إعدادات الاتصال، سيتم استخدام رابط الإنتاج الافتراضي.";
        }

        try
        {
            if (await _session.IsSignedInAsync())
            {
                var token = await _session.GetAccessTokenAsync();
                if (!string.IsNullOrWhiteSpace(token))
                {
                    // The returned user is discarded; the call only proves the token is accepted,
                    // and if it throws the catch clears the session and navigation falls through
                    // to LoginPage.
                    await _api.GetCurrentUserAsync(token);
                    await Shell.Current.GoToAsync("HomePage");
                    return;
                }
            }
        }
        catch
        {
            _session.Clear();
        }

        // Reached when not signed in, when the token is blank or whitespace, or after any
        // exception in the session check.
        await Shell.Current.GoToAsync("LoginPage");
    }
}
