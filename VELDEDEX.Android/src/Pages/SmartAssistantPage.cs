/*
 * Sends one typed question at a time to the API client's assistant call and shows the reply in a
 * label. The send handler gathers the access token, current user and device id from their
 * services, and builds a chat request from them and the editor text. It then writes either the
 * response message or the error into the reply label.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Assistant;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class SmartAssistantPage : ContentPage
{
    private readonly ICalleNexApiClient _api;
    private readonly MobileSessionService _session;
    private readonly DeviceIdentityService _device;
    private readonly Editor _message = new() { Placeholder = "اكتب سؤالك...", AutoSize = EditorAutoSizeOption.TextChanges, HeightRequest = 120 };
    private readonly Label _reply = Ui.MutedLabel("المساعد يعمل عبر API فقط ولا يحتوي تطبيق Android على مفاتيح ذكاء اصطناعي.");

    public SmartAssistantPage()
    {
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _session = ServiceHelper.GetRequiredService<MobileSessionService>();
        _device = ServiceHelper.GetRequiredService<DeviceIdentityService>();
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "المساعد الذكي";

        var send = Ui.PrimaryButton("إرسال");
        send.Clicked += OnSendClicked;
        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("المساعد الذكي", 26),
                    Ui.MutedLabel("دردشة نصية آمنة تمر عبر CALLENEX ERP API. لا يتم تخزين أي مفتاح AI داخل Android."),
                    Ui.CardView(new VerticalStackLayout { Spacing = 10, Children = { _message, send } }),
                    Ui.CardView(_reply)
                }
            }
        };
    }

    private async void OnSendClicked(object sender, EventArgs e)
    {
        // Shown before any await so the user sees progress; it keeps whatever colour the previous
        // send left until the result sets one.
        _reply.Text = "جاري الإرسال...";
        try
        {
            // A missing token is sent as an empty string rather than stopping the request, and a
            // missing user falls back to the fixed id "android-user" below.
            var token = await _session.GetAccessTokenAsync() ?? string.Empty;
            var user = await _session.GetCurrentUserAsync();
            var deviceId = await _device.GetDeviceIdAsync();
            var response = await _api.SendAssistantMessageAsync(token, new SmartAssistantChatRequestDto(
                "",
                _message.Text ?? string.Empty,
                user?.Id ?? "android-user",
                deviceId,
                "Android",
                null));

            // Reset to muted here because a previous failed send leaves the label in the danger
            // colour.
            _reply.TextColor = Ui.Muted;
            _reply.Text = response.Message;
        }
        catch (Exception ex)
        {
            _reply.TextColor = Ui.Danger;
            _reply.Text = "تعذر الاتصال بالمساعد: " + ex.Message;
        }
    }
}
