/*
 * Builds a right-to-left, two-step form that collects account, company and contact details and
 * submits them as one activation request. The constructor resolves services, creates the input
 * controls, fills the pickers, builds the layout and only then calls ApplyStep(1), because
 * ApplyStep writes to the step layouts and buttons that BuildPage assigns. _currentStep is the
 * shared state both footer buttons read: the primary button moves from step 1 to step 2 and then
 * sends, and the back button returns to step 1 or leaves the page. On send, the picker selections
 * are parsed into a dial code, a country name and a notes line, then combined with the device info
 * into a DTO whose response message is shown in _message.
 */
using VELDEDEX.ApiClient;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Auth;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;

namespace VELDEDEX.Android.Pages;

/// <summary>
/// Dependencies come from ServiceHelper inside the constructor rather than through parameters, so
/// the page keeps a parameterless constructor.
/// </summary>
public sealed class ActivationPage : ContentPage
{
    private readonly ICalleNexApiClient _api;
    private readonly DeviceIdentityService _deviceIdentity;
    private readonly OfficialLinks _links;

    /// <summary>
    /// The input controls are created once in the constructor and read only when the request is
    /// sent. Every read of Text in SendActivationRequest falls back to an empty string, so a null
    /// Text never reaches the DTO.
    /// </summary>
    private readonly Entry _fullName;
    private readonly Entry _company;
    private readonly Entry _email;
    private readonly Entry _location;
    private readonly Entry _password;
    private readonly Entry _confirmPassword;
    private readonly Entry _business;
    private readonly Editor _notes;
    /// <summary>
    /// Each item follows the format flag, name, dial code, separated by single spaces.
    /// BuildPhoneNumber and ExtractCountryName both parse that format, so changing the item text
    /// changes what gets sent.
    /// </summary>
    private readonly Picker _countryCode;
    private readonly Entry _phone;
    private readonly Picker _verificationMethod;
    private readonly Label _message;
    private readonly Label _stepLabel;

    /// <summary>
    /// These are assigned in BuildPage rather than at construction, hence the null! initializers.
    /// ApplyStep dereferences all four, so BuildPage must run before ApplyStep.
    /// </summary>
    private VerticalStackLayout _stepOne = null!;
    private VerticalStackLayout _stepTwo = null!;
    private Button _primaryAction = null!;
    private Button _backAction = null!;
    /// <summary>
    /// Holds 1 or 2. Only ApplyStep writes it, and both click handlers branch on it.
    /// </summary>
    private int _currentStep = 1;

    public ActivationPage()
    {
        _api = ServiceHelper.GetRequiredService<ICalleNexApiClient>();
        _deviceIdentity = ServiceHelper.GetRequiredService<DeviceIdentityService>();
        _links = ServiceHelper.GetRequiredService<OfficialLinks>();

        // Sets the page-wide direction. The language selector overrides it locally.
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "طلب التفعيل";

        _fullName = CreateInput("ادخل اسمك الكامل", Keyboard.Text);
        _company = CreateInput("ادخل اسم الشركة", Keyboard.Text);
        _email = CreateInput("example@company.com", Keyboard.Email);
        _location = CreateInput("اختر الدولة والمدينة", Keyboard.Text);
        _password = CreateInput("أدخل كلمة المرور (8 أحرف على الأقل)", Keyboard.Text, true);
        _confirmPassword = CreateInput("أعد إدخال كلمة المرور", Keyboard.Text, true);
        _business = CreateInput("أدخل اسم النشاط", Keyboard.Text);
        _notes = new Editor
        {
            Placeholder = "اكتب ملاحظات إضافية إن وجدت",
            AutoSize = EditorAutoSizeOption.TextChanges,
            MinimumHeightRequest = 86,
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#101828"),
            PlaceholderColor = Color.FromArgb("#98A2B3")
        };

        _countryCode = new Picker
        {
            Title = "الدولة",
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#101828"),
            TitleColor = Ui.Muted
        };
        _phone = CreateInput("7XXXXXXXX", Keyboard.Telephone);

        _verificationMethod = new Picker
        {
            Title = "اختر طريقة استلام رمز التحقق",
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#101828"),
            TitleColor = Ui.Muted
        };

        _message = Ui.MutedLabel(string.Empty, 13);
        _stepLabel = new Label
        {
            FontSize = 13,
            FontAttributes = FontAttributes.Bold,
            TextColor = Color.FromArgb("#1D2939"),
            HorizontalTextAlignment = TextAlignment.Center
        };

        // ConfigurePickers runs first so both pickers already hold items and a selection when they
        // are placed in the layout. ApplyStep(1) must come after BuildPage, because before that
        // the step fields are still null.
        ConfigurePickers();
        Content = BuildPage();
        ApplyStep(1);
    }

    private ScrollView BuildPage()
    {
        // Both step layouts are built once and stay in the visual tree. ApplyStep only toggles
        // their IsVisible, so values typed in one step survive moving back and forth.
        _stepOne = new VerticalStackLayout
        {
            Spacing = 14,
            Children =
            {
                BuildLanguageSelector(),
                FieldBlock("الاسم الكامل", _fullName, true),
                FieldBlock("اسم الشركة", _company, true),
                FieldBlock("البريد الإلكتروني", _email, true),
                FieldBlock("الدولة / المدينة", _location, true),
                FieldBlock("كلمة المرور", _password, true),
                FieldBlock("تأكيد كلمة المرور", _confirmPassword, true)
            }
        };

        _stepTwo = new VerticalStackLayout
        {
            Spacing = 14,
            Children =
            {
                FieldBlock("اسم النشاط", _business, true),
                FieldBlock("ملاحظات اختيارية", WrapInInputShell(_notes), false),
                SectionDivider("بيانات الاتصال"),
                FieldBlock("الدولة ورقم الجوال", BuildPhoneRow(), true),
                FieldBlock("طريقة استلام رمز التحقق", WrapInInputShell(_verificationMethod), true),
                BuildInfoPanel()
            }
        };

        _primaryAction = PrimaryActionButton("التالي");
        // Both handlers are subscribed once here, and every later step change only relabels these
        // same two buttons.
        _primaryAction.Clicked += OnPrimaryActionClicked;

        _backAction = SecondaryActionButton("رجوع إلى البداية");
        _backAction.Clicked += OnBackActionClicked;

        // Inside the card, the step label sits above both step layouts (one of them hidden),
        // followed by the shared message label, the footer buttons and the links. The message
        // therefore stays in the same place on either step.
        var card = new Border
        {
            BackgroundColor = Colors.White,
            Stroke = Ui.Border,
            StrokeThickness = 1,
            StrokeShape = new RoundRectangle { CornerRadius = 26 },
            Margin = new Thickness(0, 8, 0, 18),
            Shadow = new Shadow
            {
                Brush = Brush.Black,
                Opacity = 0.08f,
                Radius = 18,
                Offset = new Point(0, 8)
            },
            Content = new VerticalStackLayout
            {
                Spacing = 0,
                Children =
                {
                    BuildBrandHeader(),
                    new VerticalStackLayout
                    {
                        Padding = new Thickness(18, 18, 18, 12),
                        Spacing = 16,
                        Children =
                        {
                            _stepLabel,
                            _stepOne,
                            _stepTwo,
                            _message,
                            BuildFooterActions(),
                            BuildPublicLinks()
                        }
                    }
                }
            }
        };

        return new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(18, 28, 18, 18),
                Spacing = 0,
                Children =
                {
                    card,
                    BuildCopyright()
                }
            }
        };
    }

    private View BuildBrandHeader()
    {
        var logoCard = new Border
        {
            BackgroundColor = Ui.Navy,
            Stroke = Color.FromArgb("#23324A"),
            StrokeThickness = 1,
            StrokeShape = new RoundRectangle { CornerRadius = 18 },
            Padding = new Thickness(8),
            HorizontalOptions = LayoutOptions.Center,
            Content = new Image
            {
                Source = "callenex_login_brand.jpg",
                Aspect = Aspect.AspectFit,
                HeightRequest = 94,
                WidthRequest = 210
            }
        };

        // The top corners use radius 26 to match the card's corner radius, and the bottom corners
        // are square so the header meets the form area without a gap.
        return new Border
        {
            BackgroundColor = Ui.Navy,
            StrokeThickness = 0,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(26, 26, 0, 0) },
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(18, 18, 18, 20),
                Spacing = 12,
                Children =
                {
                    logoCard,
                    new Label
                    {
                        Text = "CALLENEX ERP",
                        TextColor = Colors.White,
                        FontSize = 18,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center,
                        CharacterSpacing = 1
                    },
                    new Label
                    {
                        Text = "طلب إنشاء حساب / تفعيل التطبيق",
                        TextColor = Colors.White,
                        FontSize = 22,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center,
                        LineBreakMode = LineBreakMode.WordWrap
                    },
                    new Label
                    {
                        Text = "سيتم إرسال رمز تحقق عبر قناة الاتصال التي تختارها للتحقق من بياناتك وتفعيل التطبيق.",
                        TextColor = Color.FromArgb("#D7DEE9"),
                        FontSize = 12,
                        LineBreakMode = LineBreakMode.WordWrap,
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                }
            }
        };
    }

    private View BuildLanguageSelector()
    {
        // The Arabic button uses the filled navy style and the English button the light style.
        // These colors are fixed here and do not change anywhere in the page.
        var arButton = new Button
        {
            Text = "العربية",
            FontSize = 12,
            FontAttributes = FontAttributes.Bold,
            CornerRadius = 18,
            HeightRequest = 38,
            Padding = new Thickness(16, 4),
            BackgroundColor = Ui.Navy,
            TextColor = Colors.White
        };

        var enButton = new Button
        {
            Text = "English",
            FontSize = 12,
            FontAttributes = FontAttributes.Bold,
            CornerRadius = 18,
            HeightRequest = 38,
            Padding = new Thickness(16, 4),
            BackgroundColor = Color.FromArgb("#F2F4F7"),
            TextColor = Color.FromArgb("#344054")
        };

        // Forcing left-to-right keeps the two buttons in their declared order starting from the
        // left, instead of following the page's right-to-left direction.
        return new HorizontalStackLayout
        {
            FlowDirection = Microsoft.Maui.FlowDirection.LeftToRight,
            Spacing = 8,
            HorizontalOptions = LayoutOptions.Center,
            Children = { arButton, enButton }
        };
    }

    private View BuildPhoneRow()
    {
        // The first column is fixed at 136 units for the country picker, and the phone entry takes
        // all remaining width through the star column.
        var row = new Grid
        {
            ColumnSpacing = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(136) },
                new ColumnDefinition { Width = GridLength.Star }
            }
        };

        row.Add(WrapInInputShell(_countryCode), 0, 0);
        row.Add(WrapInInputShell(_phone), 1, 0);
        return row;
    }

    private View BuildInfoPanel()
    {
        return new Border
        {
            BackgroundColor = Color.FromArgb("#F2F6FF"),
            Stroke = Color.FromArgb("#D7E2FF"),
            StrokeThickness = 1,
            StrokeShape = new RoundRectangle { CornerRadius = 12 },
            Padding = new Thickness(12, 10),
            Content = new Label
            {
                Text = "سيتم إرسال رمز التحقق عبر رقم الجوال أو البريد الإلكتروني أو قناة Business API حسب إعدادات الشركة. يمكن تفعيل QR Code لاحقاً إذا كان مفعلاً في النظام.",
                TextColor = Color.FromArgb("#475467"),
                FontSize = 12,
                LineBreakMode = LineBreakMode.WordWrap
            }
        };
    }

    private View BuildFooterActions()
    {
        // Two equal star columns give both footer buttons the same width, with the back button in
        // column 0 and the primary button in column 1.
        var grid = new Grid
        {
            ColumnSpacing = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star }
            }
        };

        grid.Add(_backAction, 0, 0);
        grid.Add(_primaryAction, 1, 0);
        return grid;
    }

    private View BuildPublicLinks()
    {
        // The URLs are read from OfficialLinks once, when the page is built, and each one is
        // captured by its own button.
        return new HorizontalStackLayout
        {
            Spacing = 14,
            HorizontalOptions = LayoutOptions.Center,
            Padding = new Thickness(0, 8, 0, 0),
            Children =
            {
                LinkButton("سياسة الخصوصية", _links.PrivacyPolicyUrl),
                LinkButton("شروط الاستخدام", _links.TermsOfUseUrl),
                LinkButton("الدعم الفني", _links.SupportUrl)
            }
        };
    }

    private static Label BuildCopyright()
    {
        return new Label
        {
            Text = "2026 CALLENEX © جميع الحقوق محفوظة",
            FontSize = 11,
            TextColor = Color.FromArgb("#98A2B3"),
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 0, 0, 18)
        };
    }

    /// <summary>
    /// Builds a bold caption over the input. A required field gets two spaces and an asterisk
    /// appended, so a title T becomes "T  *". An Entry is wrapped in the shared input border here,
    /// while any other view is expected to arrive already wrapped or composed.
    /// </summary>
    private View FieldBlock(string title, View input, bool required)
    {
        return new VerticalStackLayout
        {
            Spacing = 6,
            Children =
            {
                new Label
                {
                    Text = required ? $"{title}  *" : title,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromArgb("#344054"),
                    HorizontalTextAlignment = TextAlignment.End
                },
                input is Entry entry ? WrapInInputShell(entry) : input
            }
        };
    }

    private static View SectionDivider(string title)
    {
        // The Star/Auto/Star columns size the label to its text and split the remaining width
        // equally between the two rule lines, which keeps the title centred.
        var grid = new Grid
        {
            Padding = new Thickness(0, 4),
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star }
            }
        };

        var left = new BoxView { HeightRequest = 1, Color = Color.FromArgb("#EAECF0"), VerticalOptions = LayoutOptions.Center };
        var center = new Label { Text = title, TextColor = Color.FromArgb("#344054"), FontSize = 13, FontAttributes = FontAttributes.Bold, Margin = new Thickness(10, 0), VerticalOptions = LayoutOptions.Center };
        var right = new BoxView { HeightRequest = 1, Color = Color.FromArgb("#EAECF0"), VerticalOptions = LayoutOptions.Center };

        grid.Add(left, 0, 0);
        grid.Add(center, 1, 0);
        grid.Add(right, 2, 0);
        return grid;
    }

    /// <summary>
    /// Provides the common rounded white border with a minimum height of 44. It is used by
    /// FieldBlock for entries and called directly for the editor, both pickers and the phone row.
    /// </summary>
    private static Border WrapInInputShell(View content)
    {
        return new Border
        {
            BackgroundColor = Colors.White,
            Stroke = Color.FromArgb("#E4E7EC"),
            StrokeThickness = 1,
            StrokeShape = new RoundRectangle { CornerRadius = 10 },
            Padding = new Thickness(10, 2),
            MinimumHeightRequest = 44,
            Content = content
        };
    }

    /// <summary>
    /// With isPassword true the entry masks its text. That is the only difference between the
    /// password boxes and the other text inputs.
    /// </summary>
    private static Entry CreateInput(string placeholder, Keyboard keyboard, bool isPassword = false)
    {
        return new Entry
        {
            Placeholder = placeholder,
            Keyboard = keyboard,
            IsPassword = isPassword,
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#101828"),
            PlaceholderColor = Color.FromArgb("#98A2B3"),
            HeightRequest = 40,
            ClearButtonVisibility = ClearButtonVisibility.WhileEditing
        };
    }

    private static Button PrimaryActionButton(string text)
    {
        return new Button
        {
            Text = text,
            BackgroundColor = Ui.Navy,
            TextColor = Colors.White,
            CornerRadius = 22,
            HeightRequest = 46,
            FontSize = 13,
            FontAttributes = FontAttributes.Bold,
            Padding = new Thickness(16, 8)
        };
    }

    private static Button SecondaryActionButton(string text)
    {
        return new Button
        {
            Text = text,
            BackgroundColor = Colors.White,
            TextColor = Color.FromArgb("#344054"),
            BorderColor = Color.FromArgb("#D0D5DD"),
            BorderWidth = 1,
            CornerRadius = 22,
            HeightRequest = 46,
            FontSize = 13,
            Padding = new Thickness(16, 8)
        };
    }

    private Button LinkButton(string text, string url)
    {
        var button = new Button
        {
            Text = text,
            BackgroundColor = Colors.Transparent,
            TextColor = Color.FromArgb("#475467"),
            Padding = new Thickness(4),
            FontSize = 11
        };

        // The handler opens the captured URL through the platform Launcher each time the button is
        // clicked.
        button.Clicked += async (_, _) =>
        {
            await Launcher.Default.OpenAsync(url);
        };

        return button;
    }

    private void ConfigurePickers()
    {
        // Each name is a single word between the flag and the "+" code. ExtractCountryName returns
        // the second space-separated token and BuildPhoneNumber the token starting with "+", so a
        // name containing a space would be cut to its first word.
        _countryCode.Items.Add("🇾🇪 اليمن +967");
        _countryCode.Items.Add("🇸🇦 السعودية +966");
        _countryCode.Items.Add("🇦🇪 الإمارات +971");
        _countryCode.Items.Add("🇶🇦 قطر +974");
        _countryCode.Items.Add("🇴🇲 عمان +968");
        _countryCode.Items.Add("🇰🇼 الكويت +965");
        _countryCode.Items.Add("🇧🇭 البحرين +973");
        // Preselecting index 0 means SelectedItem is set from the start. The parsing helpers still
        // handle a null selection.
        _countryCode.SelectedIndex = 0;

        // The chosen method has no field of its own in the DTO. BuildNotes appends it to the notes
        // text instead.
        _verificationMethod.Items.Add("WhatsApp Business");
        _verificationMethod.Items.Add("SMS");
        _verificationMethod.Items.Add("البريد الإلكتروني");
        _verificationMethod.SelectedIndex = 0;
    }

    /// <summary>
    /// On step 1 this clears any earlier message and shows step 2. On step 2 it starts the async
    /// void send without awaiting it, so the handler returns at once while the request runs.
    /// </summary>
    private void OnPrimaryActionClicked(object? sender, EventArgs e)
    {
        if (_currentStep == 1)
        {
            _message.Text = string.Empty;
            ApplyStep(2);
            return;
        }

        SendActivationRequest();
    }

    /// <summary>
    /// On step 2 this only returns to step 1. On step 1 it navigates one level up in the Shell
    /// stack using "..".
    /// </summary>
    private async void OnBackActionClicked(object? sender, EventArgs e)
    {
        if (_currentStep == 2)
        {
            _message.Text = string.Empty;
            ApplyStep(1);
            return;
        }

        await Shell.Current.GoToAsync("..");
    }

    /// <summary>
    /// This is the single place that keeps _currentStep, the step visibility, the step caption and
    /// the button captions consistent. Only 1 and 2 make a step visible; any other value hides both
    /// layouts and uses the step-2 captions.
    /// </summary>
    private void ApplyStep(int step)
    {
        _currentStep = step;
        _stepOne.IsVisible = step == 1;
        _stepTwo.IsVisible = step == 2;
        _stepLabel.Text = step == 1 ? "الخطوة 1 من 2 — بيانات الحساب والشركة" : "الخطوة 2 من 2 — بيانات الاتصال والتحقق";
        _primaryAction.Text = step == 1 ? "التالي" : "متابعة وإرسال رمز التحقق";
        _backAction.Text = step == 1 ? "رجوع إلى البداية" : "رجوع";
    }

    /// <summary>
    /// This is async void because it is started from a click handler. Exceptions from the device
    /// lookup or the API call must be caught here, since nothing awaits this method. The send button
    /// is disabled while it runs, so repeated taps do not send duplicate requests.
    /// </summary>
    private async void SendActivationRequest()
    {
        // The progress text is set before the password check, so a mismatch replaces it with the
        // error in the danger color.
        _message.TextColor = Ui.Muted;
        _message.Text = "جاري إرسال الطلب...";

        // The match check runs only when at least one password box has content, and the comparison
        // is ordinal and case-sensitive. When both are blank the request goes ahead with an empty
        // password.
        if (!string.IsNullOrWhiteSpace(_password.Text) || !string.IsNullOrWhiteSpace(_confirmPassword.Text))
        {
            if (!string.Equals(_password.Text, _confirmPassword.Text, StringComparison.Ordinal))
            {
                _message.TextColor = Ui.Danger;
                _message.Text = "كلمتا المرور غير متطابقتين.";
                return;
            }
        }

        // Disabling happens only after the password check passes, so the early return on a
        // mismatch never leaves the button disabled. The finally block re-enables the button after
        // both success and failure.
        _primaryAction.IsEnabled = false;
        try
        {
            // The device lookup runs first. If it throws, the API is never called and the catch
            // block reports the error.
            var safeDevice = await _deviceIdentity.GetSafeDeviceInfoAsync();
            // The arguments are positional, in this order: company, full name, email, phone,
            // country, location, business, notes, device info, platform and password. Swapping two
            // strings would still compile but would send values in the wrong fields.
            var dto = new ActivationRequestCreateDto(
                _company.Text ?? string.Empty,
                _fullName.Text ?? string.Empty,
                _email.Text ?? string.Empty,
                BuildPhoneNumber(),
                ExtractCountryName(),
                _location.Text ?? string.Empty,
                _business.Text ?? string.Empty,
                BuildNotes(),
                safeDevice,
                "Android",
                _password.Text ?? string.Empty);

            var response = await _api.SubmitActivationRequestAsync(dto);
            // Succeeded only chooses the color. The response's own message is shown in both cases.
            _message.TextColor = response.Succeeded ? Ui.Success : Ui.Danger;
            _message.Text = response.Message;
        }
        catch (Exception ex)
        {
            _message.TextColor = Ui.Danger;
            // The exception's message is appended to a fixed prefix, so the user sees the raw
            // error text.
            _message.Text = "تعذر إرسال طلب التفعيل: " + ex.Message;
        }
        finally
        {
            _primaryAction.IsEnabled = true;
        }
    }

    /// <summary>
    /// Worked example: with the default item "🇾🇪 اليمن +967" and phone "712345678", the split
    /// yields three tokens, dial becomes "+967", and the result is "+967 712345678". An empty phone
    /// gives "+967 " trimmed to "+967". If no token starts with "+", the phone text is returned
    /// alone.
    /// </summary>
    private string BuildPhoneNumber()
    {
        var dial = (_countryCode.SelectedItem?.ToString() ?? string.Empty)
            .Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .FirstOrDefault(part => part.StartsWith("+", StringComparison.Ordinal)) ?? string.Empty;
        var phone = _phone.Text ?? string.Empty;
        return string.IsNullOrWhiteSpace(dial) ? phone : $"{dial} {phone}".Trim();
    }

    /// <summary>
    /// With "🇾🇪 اليمن +967" the tokens are the flag, the name and the code, and parts[1] returns
    /// the name. An item with fewer than two tokens is returned whole, and a missing selection
    /// returns an empty string.
    /// </summary>
    private string ExtractCountryName()
    {
        var raw = _countryCode.SelectedItem?.ToString() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(raw))
        {
            return string.Empty;
        }

        var parts = raw.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return parts.Length >= 2 ? parts[1] : raw;
    }

    /// <summary>
    /// Merges the free-text notes with a line naming the chosen verification method. With notes "x"
    /// and method "SMS" the result is "x", then Environment.NewLine, then the labelled method line.
    /// Blank notes return just the method line, a blank method returns the notes unchanged, and
    /// both blank return an empty string.
    /// </summary>
    private string BuildNotes()
    {
        var method = _verificationMethod.SelectedItem?.ToString();
        var notes = _notes.Text;
        var methodNote = string.IsNullOrWhiteSpace(method) ? string.Empty : $"طريقة استلام رمز التحقق: {method}";
        if (string.IsNullOrWhiteSpace(notes))
        {
            return methodNote;
        }

        return string.IsNullOrWhiteSpace(methodNote) ? notes : $"{notes}{Environment.NewLine}{methodNote}";
    }
}
