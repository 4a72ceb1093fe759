/*
 * Shows the signed-in user's account fields and this device's identity as caption/value cards, and
 * offers a logout button. Both services are resolved in the constructor. Each appearance reloads
 * user and device info and rebuilds the card stack, while logout clears the session and routes to
 * the login page.
 */
using VELDEDEX.Android.Services;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class ProfilePage : ContentPage
{
    private readonly MobileSessionService _session;
    private readonly DeviceIdentityService _device;
    private readonly VerticalStackLayout _content = new() { Spacing = 10 };

    public ProfilePage()
    {
        _session = ServiceHelper.GetRequiredService<MobileSessionService>();
        _device = ServiceHelper.GetRequiredService<DeviceIdentityService>();
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "الملف الشخصي";

        var logout = Ui.SecondaryButton("تسجيل الخروج");
        logout.Clicked += async (_, _) =>
        {
            // The session is cleared first and only then is navigation awaited, so the session is
            // already cleared even if the route change throws.
            _session.Clear();
            await Shell.Current.GoToAsync("LoginPage");
        };

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("الملف الشخصي", 26),
                    _content,
                    logout
                }
            }
        };
    }

    /// <summary>
    /// Content is cleared before the awaits, so stale rows are not shown while the user and device
    /// info load, and again after them, so a visit that overlaps this one does not add its rows too.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        _content.Children.Clear();

        var user = await _session.GetCurrentUserAsync();
        var info = await _device.GetSafeDeviceInfoAsync();
        _content.Children.Clear();

        // Device info is fetched even when there is no user, but then only the no-session card is
        // shown and the return skips every row.
        if (user is null)
        {
            _content.Children.Add(Ui.CardView(Ui.MutedLabel("لا توجد جلسة نشطة.")));
            return;
        }

        _content.Children.Add(Row("الاسم", user.FullName));
        _content.Children.Add(Row("الشركة", user.CompanyName));
        _content.Children.Add(Row("البريد", user.Email));
        _content.Children.Add(Row("حالة الترخيص", user.Status.ToString()));
        // A null tenant shows a fixed not-specified text instead of an empty value.
        _content.Children.Add(Row("Tenant", user.TenantId ?? "غير محدد"));
        _content.Children.Add(Row("DeviceId", info.DeviceId));
        _content.Children.Add(Row("الجهاز", $"{info.Manufacturer} {info.Model}"));
    }

    /// <summary>
    /// Wraps a muted caption above its value in one card, giving every field the same layout.
    /// </summary>
    private static View Row(string title, string value)
        => Ui.CardView(new VerticalStackLayout
        {
            Children = { Ui.MutedLabel(title), Ui.Title(value, 16) }
        });
}
