/*
 * A sign-in page that collects an identifier and password and sends them to the API with a device
 * identifier and the fixed platform name "Android". It stores the session only for a successful,
 * active response that includes a user. The constructor creates the two entries and the message
 * label before any layout builder runs, because BuildLoginCard places those same instances into
 * the card. The layout helpers build a white rounded card with a navy brand header, bordered input
 * shells, the two buttons, the message label and a row of external links. After the session is
 * saved the page navigates to the home page; a failure or rejection keeps the user here with the
 * message in the danger color.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Auth;

namespace VELDEDEX.Android.Pages;

public sealed class LoginPage : ContentPage
{
    private readonly ICalleNexApiClient _api;
    private readonly MobileSessionService _session;
    private readonly DeviceIdentityService _deviceIdentity;
    private readonly OfficialLinks _links;
    /// <summary>
    /// Text on these entries can be null until the user types, which is why OnLoginClicked maps
    /// null to an empty string.
    /// </summary>
    private readonly Entry _identifier;
    private readonly Entry _password;
    private readonly Label _message;

    public LoginPage()
    {
        _identifier = CreateInput("البريد الإلكتروني أو رقم الجوال", Keyboard.Email);
        _password = CreateInput("كلمة المرور", Keyboard.Text, isPassword: true);
        _message = Ui.MutedLabel(string.Empty);
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _session = ServiceHelper.GetRequiredService<MobileSessionService>();
        _deviceIdentity = ServiceHelper.GetRequiredService<DeviceIdentityService>();
        // This must be assigned before Content is built below, because BuildLinksRow reads the
        // three URLs from it during layout.
        _links = ServiceHelper.GetRequiredService<OfficialLinks>();
        FlowDirection = FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "تسجيل الدخول";

        var login = Ui.PrimaryButton("تسجيل الدخول");
        login.Clicked += OnLoginClicked;

        var requestActivation = Ui.SecondaryButton("طلب التفعيل");
        // Like the home page buttons, this routes by the target type's name.
        requestActivation.Clicked += async (_, _) => await Shell.Current.GoToAsync(nameof(ActivationPage));

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(22, 36, 22, 18),
                Spacing = 12,
                Children = { BuildLoginCard(login, requestActivation) }
            }
        };
    }

    /// <summary>
    /// The two passed-in buttons are resized in place. The outer stack uses zero spacing so the
    /// header sits flush against the form inside the 28-radius outline.
    /// </summary>
    private View BuildLoginCard(Button loginButton, Button activationButton)
    {
        loginButton.HeightRequest = 50;
        activationButton.HeightRequest = 48;

        return new Border
        {
            BackgroundColor = Colors.White,
            Stroke = Ui.Border,
            StrokeThickness = 1,
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 28 },
            Shadow = new Shadow
            {
                Brush = Brush.Black,
                Opacity = 0.08f,
                Radius = 18,
                Offset = new Microsoft.Maui.Graphics.Point(0, 8)
            },
            Content = new VerticalStackLayout
            {
                Spacing = 0,
                Children =
                {
                    BuildBrandHeader(),
                    new VerticalStackLayout
                    {
                        Padding = new Thickness(22, 20, 22, 18),
                        Spacing = 14,
                        Children =
                        {
                            new Label
                            {
                                Text = "تسجيل الدخول",
                                FontSize = 24,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.FromArgb("#101828"),
                                HorizontalTextAlignment = TextAlignment.Center
                            },
                            new Label
                            {
                                Text = "دخول موحد بنفس حساب Windows ونفس صلاحيات الشركة والترخيص.",
                                FontSize = 13,
                                TextColor = Ui.Muted,
                                LineBreakMode = LineBreakMode.WordWrap,
                                HorizontalTextAlignment = TextAlignment.Center
                            },
                            FieldShell(_identifier),
                            FieldShell(_password),
                            loginButton,
                            activationButton,
                            _message,
                            BuildLinksRow()
                        }
                    }
                }
            }
        };
    }

    private static View BuildBrandHeader()
    {
        var logoPanel = new Border
        {
            BackgroundColor = Ui.Navy,
            Stroke = Color.FromArgb("#23324A"),
            StrokeThickness = 1,
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 18 },
            Padding = 8,
            HorizontalOptions = LayoutOptions.Center,
            Content = new Image
            {
                Source = "callenex_login_brand.jpg",
                Aspect = Aspect.AspectFit,
                HeightRequest = 122,
                WidthRequest = 230
            }
        };

        // Only the top two corners are rounded (28, 28, 0, 0), matching the outer card's radius
        // and leaving a straight edge where the form begins.
        return new Border
        {
            BackgroundColor = Ui.Navy,
            StrokeThickness = 0,
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new Microsoft.Maui.CornerRadius(28, 28, 0, 0) },
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(18, 18, 18, 20),
                Spacing = 12,
                Children =
                {
                    logoPanel,
                    new Label
                    {
                        Text = "CALLENEX ERP",
                        FontSize = 22,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Colors.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        CharacterSpacing = 1.2
                    },
                    new Label
                    {
                        Text = "منصة ذكاء الأعمال للمؤسسات",
                        FontSize = 12,
                        TextColor = Ui.GoldLight,
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                }
            }
        };
    }

    /// <summary>
    /// The shell supplies the white fill, outline and rounding. The wrapped entry's background is
    /// transparent so the shell shows through.
    /// </summary>
    private static Border FieldShell(Entry entry) => new()
    {
        BackgroundColor = Colors.White,
        Stroke = Color.FromArgb("#D9E0EA"),
        StrokeThickness = 1,
        StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 16 },
        Padding = new Thickness(12, 3),
        MinimumHeightRequest = 50,
        Content = entry
    };

    private HorizontalStackLayout BuildLinksRow()
    {
        // Each URL string is read once here and captured by its button, so changes to the link
        // settings after the page is built are not picked up.
        var privacy = LinkButton("الخصوصية", _links.PrivacyPolicyUrl);
        var terms = LinkButton("الشروط", _links.TermsOfUseUrl);
        var support = LinkButton("الدعم", _links.SupportUrl);

        return new HorizontalStackLayout
        {
            Spacing = 14,
            HorizontalOptions = LayoutOptions.Center,
            FlowDirection = FlowDirection.RightToLeft,
            Children = { privacy, terms, support }
        };
    }

    private Button LinkButton(string text, string url)
    {
        var button = new Button
        {
            Text = text,
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#7A520F"),
            Padding = new Thickness(4),
            FontSize = 12
        };
        // Launcher.Default.OpenAsync hands the URL string to the system, which chooses the app
        // that opens it, typically a browser.
        button.Clicked += async (_, _) => await Microsoft.Maui.ApplicationModel.Launcher.Default.OpenAsync(url);
        return button;
    }

    /// <summary>
    /// Shared defaults make both inputs look the same; only the password entry masks its text. End
    /// alignment is relative to the page's right-to-left flow direction.
    /// </summary>
    private static Entry CreateInput(
        string placeholder,
        Keyboard keyboard,
        bool isPassword = false) => new()
        {
            Placeholder = placeholder,
            Keyboard = keyboard,
            IsPassword = isPassword,
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#101828"),
            PlaceholderColor = Color.FromArgb("#98A2B3"),
            HeightRequest = 44,
            ClearButtonVisibility = ClearButtonVisibility.WhileEditing,
            HorizontalTextAlignment = TextAlignment.End
        };

    private async void OnLoginClicked(object sender, EventArgs e)
    {
        _message.TextColor = Ui.Muted;
        _message.Text = "جاري تسجيل الدخول...";
        try
        {
            // The device identifier is fetched first because the request record needs it alongside
            // the credentials and platform name.
            var deviceId = await _deviceIdentity.GetDeviceIdAsync();
            var request = new LoginRequestDto(_identifier.Text ?? string.Empty, _password.Text ?? string.Empty, deviceId, "Android");
            var response = await _api.LoginAsync(request);
            // The server's message is shown whether the login is accepted or not; on failure only
            // its color changes.
            _message.Text = response.Message;
            // All three conditions must hold: Succeeded is true, Status is Active and User is
            // present. For example, a succeeded response whose status is not Active still stays on
            // this page with the message in red.
            if (!response.Succeeded || response.Status != UserAccountStatus.Active || response.User is null)
            {
                _message.TextColor = Ui.Danger;
                return;
            }

            // The session is saved before navigating, so HomePage.OnAppearing finds a signed-in
            // session instead of sending the user straight back to login.
            await _session.SaveLoginAsync(response);
            await Shell.Current.GoToAsync(nameof(HomePage));
        }
        catch (Exception exception)
        {
            // An exception from the device identity, the API call, the session save or the
            // navigation all lands here, with its message appended to a fixed prefix.
            _message.TextColor = Ui.Danger;
            _message.Text = "تعذر الاتصال بـ CALLENEX ERP API: " + exception.Message;
        }
    }
}
