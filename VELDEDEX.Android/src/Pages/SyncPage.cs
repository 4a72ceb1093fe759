/*
 * Gives the user three buttons to check, pull and push sync for this device. Each handler first
 * gets the device id from DeviceIdentityService, then calls one sync endpoint on the API client.
 * All three report through the one shared status label. They set it to the muted colour while
 * working, then to success or danger when done, and each catches its own exceptions and shows the
 * message. The check button also fills a details card through RenderStatus.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Sync;

namespace VELDEDEX.Android.Pages;

public sealed class SyncPage : ContentPage
{
    private readonly ICalleNexApiClient _api;
    private readonly DeviceIdentityService _device;
    /// <summary>
    /// Written by all three handlers and by RenderStatus, so when several requests overlap,
    /// whichever finishes last sets the text and colour.
    /// </summary>
    private readonly Label _status;
    /// <summary>
    /// Holds only the card built by RenderStatus and is emptied and refilled on each successful
    /// check.
    /// </summary>
    private readonly VerticalStackLayout _details;

    public SyncPage()
    {
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _device = ServiceHelper.GetRequiredService<DeviceIdentityService>();
        _status = Ui.MutedLabel("اضغط فحص المزامنة للتأكد من اتصال Android ببيانات Windows عبر API.");
        _details = new VerticalStackLayout { Spacing = 10 };

        FlowDirection = FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "المزامنة";

        var check = Ui.PrimaryButton("فحص حالة المزامنة");
        check.Clicked += OnCheckClicked;

        var pull = Ui.SecondaryButton("سحب التغييرات من Windows/API");
        pull.Clicked += OnPullClicked;

        var push = Ui.SecondaryButton("إرسال التغييرات المعلقة");
        push.Clicked += OnPushClicked;

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("مزامنة العميل"),
                    Ui.MutedLabel("Android هنا عميل خاص. المصدر الرئيسي للبيانات هو تطبيق Windows/API المركزي، والموبايل يعرض أو يرسل تغييرات عبر نقاط المزامنة فقط."),
                    new HorizontalStackLayout
                    {
                        Spacing = 10,
                        Children = { check, pull, push }
                    },
                    _status,
                    _details
                }
            }
        };
    }

    private async void OnCheckClicked(object? sender, EventArgs e)
    {
        try
        {
            _status.TextColor = Ui.Muted;
            _status.Text = "جاري فحص حالة المزامنة...";
            // The device id is requested again on every click rather than cached in the page.
            var id = await _device.GetDeviceIdAsync();
            var status = await _api.GetSyncStatusAsync(id);
            // RenderStatus sets the success text itself, so nothing follows it here; an exception
            // from building the card still lands in the catch below.
            RenderStatus(status);
        }
        catch (Exception ex)
        {
            _status.TextColor = Ui.Danger;
            _status.Text = "تعذر فحص المزامنة: " + ex.Message;
        }
    }

    private async void OnPullClicked(object? sender, EventArgs e)
    {
        try
        {
            _status.TextColor = Ui.Muted;
            _status.Text = "جاري سحب التغييرات...";
            var id = await _device.GetDeviceIdAsync();
            var result = await _api.PullChangesAsync(new PullChangesRequestDto(id, null, Array.Empty<string>()));
            _status.TextColor = Ui.Success;
            // Reports how many changes came back and the server time converted to local time in
            // the short "g" date-and-time format.
            _status.Text = $"تم السحب. عدد التغييرات: {result.Changes.Count} - وقت الخادم: {result.ServerTime.LocalDateTime:g}";
        }
        catch (Exception ex)
        {
            _status.TextColor = Ui.Danger;
            _status.Text = "تعذر سحب التغييرات: " + ex.Message;
        }
    }

    private async void OnPushClicked(object? sender, EventArgs e)
    {
        try
        {
            _status.TextColor = Ui.Muted;
            _status.Text = "جاري إرسال التغييرات المعلقة...";
            var id = await _device.GetDeviceIdAsync();
            var result = await _api.PushChangesAsync(new PushChangesRequestDto(id, DateTimeOffset.UtcNow, Array.Empty<SyncChangeDto>()));
            // Only the colour depends on Accepted, while the text is the server's Message
            // unchanged; a rejected push that does not throw is shown here rather than in the
            // catch.
            _status.TextColor = result.Accepted ? Ui.Success : Ui.Danger;
            _status.Text = result.Message;
        }
        catch (Exception ex)
        {
            _status.TextColor = Ui.Danger;
            _status.Text = "تعذر إرسال التغييرات: " + ex.Message;
        }
    }

    private void RenderStatus(SyncStatusDto status)
    {
        // Clearing first means repeated checks replace the card instead of stacking new cards
        // under old ones.
        _details.Children.Clear();
        _details.Children.Add(Ui.CardView(new VerticalStackLayout
        {
            Spacing = 6,
            Children =
            {
                Ui.Title("حالة الاتصال", 18),
                Ui.MutedLabel("DeviceId: " + status.DeviceId),
                Ui.MutedLabel("الحالة: " + status.Status),
                Ui.MutedLabel("آخر مزامنة: " + (status.LastSyncAt.HasValue ? status.LastSyncAt.Value.LocalDateTime.ToString("g") : "لم تتم بعد")),
                Ui.MutedLabel($"تغييرات معلقة: {status.PendingChanges}"),
                Ui.MutedLabel("آخر خطأ: " + (status.LastError ?? "لا يوجد"))
            }
        }));

        // Runs only after the card has been added, so the success colour and text follow a fully
        // built card.
        _status.TextColor = Ui.Success;
        _status.Text = "تم فحص حالة المزامنة بنجاح.";
    }
}
