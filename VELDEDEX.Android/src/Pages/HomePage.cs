/*
 * A dashboard page that pulls the API client and the mobile session from the static service
 * helper, then builds a fixed layout of navigation buttons, a status label and an empty card
 * container. Cards are filled only when the refresh button is pressed. Each time the page appears
 * it checks the session and sends the user to the login route if no sign-in is recorded. A refresh
 * reads the stored access token, fetches a summary, rebuilds the cards and writes the summary time
 * into the status label; any exception goes into that same label in the danger color instead.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Dashboard;

namespace VELDEDEX.Android.Pages;

public sealed class HomePage : ContentPage
{
    private readonly ICalleNexApiClient _api;
    private readonly MobileSessionService _session;
    /// <summary>
    /// Render empties and refills this container. It starts empty, so no cards show until the first
    /// successful refresh.
    /// </summary>
    private readonly VerticalStackLayout _cards = new() { Spacing = 10 };
    /// <summary>
    /// One label serves as the first hint, the progress text, the last-update time and the error
    /// message. Its color is reset to muted at the start of every refresh.
    /// </summary>
    private readonly Label _status = Ui.MutedLabel("اضغط تحديث لجلب البيانات من API المركزي.");

    public HomePage()
    {
        // The page has a parameterless constructor, so both services are resolved here from the
        // static helper rather than injected.
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _session = ServiceHelper.GetRequiredService<MobileSessionService>();
        FlowDirection = FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "لوحة التحكم";

        var refresh = Ui.PrimaryButton("تحديث الملخص");
        refresh.Clicked += OnRefreshClicked;
        var modules = Ui.SecondaryButton("الموديولات");
        // Each route is the target type's name, e.g. "ModulesPage", so Shell must know that page
        // under exactly that name.
        modules.Clicked += async (_, _) => await Shell.Current.GoToAsync(nameof(ModulesPage));
        var profile = Ui.SecondaryButton("الملف الشخصي");
        profile.Clicked += async (_, _) => await Shell.Current.GoToAsync(nameof(ProfilePage));
        var notifications = Ui.SecondaryButton("الإشعارات");
        notifications.Clicked += async (_, _) => await Shell.Current.GoToAsync(nameof(NotificationsPage));
        var sync = Ui.SecondaryButton("المزامنة");
        sync.Clicked += async (_, _) => await Shell.Current.GoToAsync(nameof(SyncPage));

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("مرحباً في CALLENEX ERP", 26),
                    Ui.MutedLabel("لوحة جوال مختصرة للعميل الخاص. البيانات تأتي من API المركزي المتصل ببيانات Windows، ولا يستخدم Android قاعدة بيانات منفصلة كمصدر أساسي."),
                    new HorizontalStackLayout
                    {
                        Spacing = 10,
                        Children = { refresh, modules, sync, profile, notifications }
                    },
                    _status,
                    _cards
                }
            }
        };
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // This runs on every appearance, not only the first, so coming back here after sign-out
        // redirects again. The route is a literal string, not nameof.
        if (!await _session.IsSignedInAsync())
            await Shell.Current.GoToAsync("LoginPage");
    }

    private async void OnRefreshClicked(object sender, EventArgs e)
    {
        _status.TextColor = Ui.Muted;
        _status.Text = "جاري جلب الملخص...";
        try
        {
            // A missing token becomes an empty string, so the request is still sent and whatever
            // the client throws ends up in the status label through the catch.
            var token = await _session.GetAccessTokenAsync() ?? string.Empty;
            var summary = await _api.GetDashboardSummaryAsync(token);
            // Cards are rebuilt before the timestamp is written, so if Render threw, the label
            // would show the error rather than a time.
            Render(summary);
            // GeneratedAt is shifted to device-local time and formatted with the culture's general
            // short pattern "g".
            _status.Text = $"آخر تحديث: {summary.GeneratedAt.LocalDateTime:g}";
        }
        catch (Exception exception)
        {
            _status.TextColor = Ui.Danger;
            _status.Text = "تعذر التحديث: " + exception.Message;
        }
    }

    private void Render(DashboardSummaryDto summary)
    {
        // Clearing first makes each refresh replace the previous seven cards instead of adding
        // another set below them.
        _cards.Children.Clear();
        _cards.Children.Add(Card("إجمالي المبيعات", summary.Revenue));
        _cards.Children.Add(Card("إجمالي المشتريات / المصروفات", summary.Expenses));
        _cards.Children.Add(Card("صافي الربح", summary.NetProfit));
        _cards.Children.Add(Card("النقد المتاح", summary.CashAvailable));
        // Counts use "n0", which gives group separators and no decimals, e.g. 12345 shows as
        // "12,345" under an English culture.
        _cards.Children.Add(TextCard("الفواتير غير المحصلة", summary.UncollectedInvoices.ToString("n0")));
        _cards.Children.Add(TextCard("الفواتير غير المسددة", summary.UnpaidInvoices.ToString("n0")));
        _cards.Children.Add(TextCard("تنبيهات المخزون", summary.LowStockItems.ToString("n0")));
    }

    /// <summary>
    /// Money values go through the same "n0" format, so fractions are rounded to whole units:
    /// 1234.56 shows as "1,235".
    /// </summary>
    private static View Card(string title, decimal value) => TextCard(title, value.ToString("n0"));

    private static View TextCard(string title, string value)
    {
        var row = new HorizontalStackLayout { Spacing = 12 };
        row.Children.Add(new Label { Text = "•", FontSize = 32, TextColor = Ui.Gold, VerticalOptions = LayoutOptions.Center });
        row.Children.Add(new VerticalStackLayout
        {
            WidthRequest = 240,
            Children = { Ui.MutedLabel(title), Ui.Title(value, 24) }
        });
        return Ui.CardView(row);
    }
}
