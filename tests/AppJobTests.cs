using VELDEDEX.Android.Services;
using VELDEDEX.ApiClient;
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Common;

namespace VELDEDEX.Tests;

/// <summary>
/// One test a job, through the app as the stand-in host starts it.
/// </summary>
public class AppJobTests
{
    private const string SalesUser = "sales@alofoq.example";
    private const string SalesPassword = "Sales@123";
    private const string AccessTokenKey = "CALLENEX_ACCESS_TOKEN";

    [Fact]
    public void StartRoutesBySavedSession()
    {
        // A fresh store holds no token, so the splash screen hands over to login.
        var first = new AppDriver();
        Assert.Contains("== SplashPage", first.Output.ToString());
        Assert.Equal("LoginPage", first.Page);

        first.SignIn(SalesUser, SalesPassword);
        // A second driver on the same store starts with the saved session and skips login.
        Assert.Equal("HomePage", new AppDriver(first.Store).Page);

        // A token the server never issued is refused at start, so the app falls back to login and
        // clears the stored token.
        first.SetStored(AccessTokenKey, "revoked");
        var refused = new AppDriver(first.Store);
        Assert.Equal("LoginPage", refused.Page);
        Assert.Null(refused.Stored(AccessTokenKey));
    }

    [Fact]
    public void SignInSavesTheSessionOrShowsTheRefusal()
    {
        var app = new AppDriver();
        app.SignIn(SalesUser, "wrong");
        Assert.Equal("LoginPage", app.Page);
        // The server's refusal is shown in the danger colour, and nothing is saved.
        Assert.True(AppDriver.IsError(app.Label("Unknown user or wrong password.")));
        Assert.Null(app.Stored(AccessTokenKey));

        // The phone number also identifies the user, because the server matches the identifier
        // against either email or phone.
        app.SignIn("+967700000002", SalesPassword);
        Assert.Equal("HomePage", app.Page);
        Assert.False(string.IsNullOrEmpty(app.Stored(AccessTokenKey)));
        Assert.Contains("\"u-sales\"", app.Stored("CALLENEX_CURRENT_USER"));
    }

    [Fact]
    public void DashboardShowsTheServersFigures()
    {
        var app = AppDriver.SignedIn(SalesUser, SalesPassword);
        app.Tap("تحديث الملخص");

        // Bullet labels are dropped; everything after the last-update line must match these label
        // and value pairs exactly, in screen order.
        var texts = app.Texts.Where(text => text != "•").ToList();
        var status = texts.FindIndex(text => text!.StartsWith("آخر تحديث: "));
        string[] figures = ["إجمالي المبيعات", "6,431", "إجمالي المشتريات / المصروفات", "2,450", "صافي الربح", "3,980", "النقد المتاح", "680", "الفواتير غير المحصلة", "2", "الفواتير غير المسددة", "1", "تنبيهات المخزون", "2"];
        Assert.Equal(figures, texts.Skip(status + 1));
    }

    [Fact]
    public void ModulesFollowPermissionsAndOpenTheirPages()
    {
        var sales = AppDriver.SignedIn(SalesUser, SalesPassword);
        sales.Tap("الموديولات");
        // Module titles are picked out by their font size of 18.
        Assert.Equal(["لوحة التحكم", "المبيعات", "المزامنة", "المساعد الذكي", "الإعدادات"], sales.Labels.Where(l => l.FontSize == 18).Select(l => l.Text));

        var owner = AppDriver.SignedIn("owner@callenex.example", "Owner@123");
        owner.Tap("الموديولات");
        // Each "فتح" button, taken by position, must open the page at the same index, and Back
        // returns to the list before the next tap.
        string[] pages = ["HomePage", "SalesPage", "PurchasesPage", "InventoryPage", "SyncPage", "ReportsPage", "SmartAssistantPage", "SettingsPage"];
        for (var i = 0; i < pages.Length; i++)
        {
            owner.Tap("فتح", i);
            Assert.Equal(pages[i], owner.Page);
            owner.Back();
        }
    }

    [Fact]
    public void ProfileShowsUserAndDeviceAndLogoutEndsTheSession()
    {
        var app = AppDriver.SignedIn(SalesUser, SalesPassword);
        app.Tap("الملف الشخصي");
        var texts = app.Texts.ToList();
        Assert.Contains("منى الحداد", texts);
        Assert.Contains("شركة الأفق للتجارة", texts);
        // The device id is shown as "android-" followed by twelve more characters, twenty in all.
        Assert.Contains(texts, text => text!.StartsWith("android-") && text.Length == 20);

        app.Tap("تسجيل الخروج");
        Assert.Equal("LoginPage", app.Page);
        // Logout removes both the token and the saved user.
        Assert.Null(app.Stored(AccessTokenKey));
        Assert.Null(app.Stored("CALLENEX_CURRENT_USER"));
    }

    [Fact]
    public void SyncShowsTheServersAnswers()
    {
        var app = AppDriver.SignedIn(SalesUser, SalesPassword);
        app.Tap("المزامنة");
        app.Tap("فحص حالة المزامنة");
        Assert.True(AppDriver.IsOk(app.Label("تم فحص حالة المزامنة بنجاح.")));
        // The device has never pulled, so the server counts every seed change as pending, which is
        // three.
        Assert.Equal("الحالة: NeverSynced", app.Label("الحالة").Text);
        Assert.Equal("تغييرات معلقة: 3", app.Label("تغييرات معلقة").Text);

        app.Tap("سحب التغييرات من Windows/API");
        Assert.StartsWith("تم السحب. عدد التغييرات: 3 - ", app.Label("تم السحب").Text);

        app.Tap("إرسال التغييرات المعلقة");
        Assert.True(AppDriver.IsOk(app.Label("0 changes received.")));

        app.Tap("فحص حالة المزامنة");
        // The pull stored a sync time later than every seed change, and the push added none, so
        // nothing is pending.
        Assert.Equal("تغييرات معلقة: 0", app.Label("تغييرات معلقة").Text);
    }

    [Fact]
    public void SettingsSavesAndTestsHttpsAndRefusesHttp()
    {
        var app = AppDriver.SignedIn(SalesUser, SalesPassword);
        app.Tap("الموديولات");
        app.Tap("فتح", 4);
        Assert.Equal("SettingsPage", app.Page);

        app.Type("https://api.erp-cloud.example", AppDriver.ServerUrl.Replace("https://", "http://"));
        app.Tap("حفظ واختبار API");
        Assert.True(AppDriver.IsError(app.Label("تعذر حفظ الإعداد: رابط API غير مسموح.")));
        Assert.Equal(AppDriver.ServerUrl, app.Stored("CALLENEX_API_BASE_URL"));

        // A trailing slash is accepted, and the address is stored without it.
        app.Type("https://api.erp-cloud.example", AppDriver.ServerUrl + "/");
        app.Tap("حفظ واختبار API");
        Assert.True(AppDriver.IsOk(app.Label("Online: Healthy")));
        Assert.Equal(AppDriver.ServerUrl, app.Stored("CALLENEX_API_BASE_URL"));
    }

    [Fact]
    public void AssistantAnswersAQuestionAndReportsAnEmptyOne()
    {
        var app = AppDriver.SignedIn(SalesUser, SalesPassword);
        app.Tap("الموديولات");
        app.Tap("فتح", 3);
        app.Type("اكتب سؤالك...", "كم المبيعات؟");
        app.Tap("إرسال");
        Assert.Contains("\"كم المبيعات؟\"", app.Label("منى الحداد").Text);

        app.Type("اكتب سؤالك...", "");
        app.Tap("إرسال");
        Assert.True(AppDriver.IsError(app.Label("تعذر الاتصال بالمساعد: ")));
    }

    [Fact]
    public void ActivationGoesThroughBothStepsToTheServer()
    {
        var app = new AppDriver();
        app.Tap("طلب التفعيل");
        app.Tap("التالي");
        app.Tap("متابعة وإرسال رمز التحقق");
        // With every field empty, Phone is still listed because the server strips a leading "+"
        // and digits before checking; Country is absent, so the form sends a non-empty country
        // even when left untouched.
        Assert.True(AppDriver.IsError(app.Label("Missing required fields: CompanyName, ContactName, Email, Phone, City")));

        app.Tap("رجوع");
        app.Type("ادخل اسمك الكامل", "أحمد سعيد");
        app.Type("ادخل اسم الشركة", "مؤسسة النور");
        app.Type("example@company.com", "ahmad@alnoor.example");
        app.Type("اختر الدولة والمدينة", "صنعاء");
        app.Type("أدخل كلمة المرور (8 أحرف على الأقل)", "Secret@123");
        app.Type("أعد إدخال كلمة المرور", "Secret@124");
        app.Tap("التالي");
        Assert.Equal("الخطوة 2 من 2 — بيانات الاتصال والتحقق", app.Label("الخطوة").Text);
        app.Type("أدخل اسم النشاط", "تجارة");
        app.Type("7XXXXXXXX", "771234567");
        app.Tap("متابعة وإرسال رمز التحقق");
        // The mismatched confirmation is reported only when the second step is submitted, with the
        // app's own message.
        Assert.True(AppDriver.IsError(app.Label("كلمتا المرور غير متطابقتين.")));

        app.Tap("رجوع");
        app.Type("أعد إدخال كلمة المرور", "Secret@123");
        app.Tap("التالي");
        app.Tap("متابعة وإرسال رمز التحقق");
        Assert.True(AppDriver.IsOk(app.Label("Activation request ")));

        app.Tap("رجوع");
        app.Tap("رجوع إلى البداية");
        app.SignIn("ahmad@alnoor.example", "Secret@123");
        // The server finds the stored activation request for this email and password, so it
        // reports a pending account rather than an unknown user.
        Assert.True(AppDriver.IsError(app.Label("The account is PendingActivation.")));
    }

    [Fact]
    public void LinksReachTheLauncher()
    {
        var links = new OfficialLinks();
        var app = new AppDriver();
        app.Tap("الخصوصية");
        app.Tap("الشروط");
        app.Tap("الدعم");
        Assert.Equal(
            $"launcher: {links.PrivacyPolicyUrl}\nlauncher: {links.TermsOfUseUrl}\nlauncher: {links.SupportUrl}\n",
            string.Concat(app.Output.ToString().Split('\n').Where(line => line.StartsWith("launcher: ")).Select(line => line + "\n")));
    }

    [Fact]
    public async Task ApiClientRefreshesTokensReportsOfflineAndThrowsOnRefusal()
    {
        var api = new CalleNexApiClient(new HttpClient());
        api.SetBaseUrl(AppDriver.ServerUrl);
        var login = await api.LoginAsync(new LoginRequestDto(SalesUser, SalesPassword, "client-test", "Api"));
        var refreshed = await api.RefreshTokenAsync(new RefreshTokenRequestDto(login.RefreshToken, "client-test", "Api"));
        Assert.True(refreshed.Succeeded);
        Assert.NotEqual(login.AccessToken, refreshed.AccessToken);
        Assert.NotEqual(login.RefreshToken, refreshed.RefreshToken);
        // A refresh token works only once, because the server removes it when it is used.
        Assert.False((await api.RefreshTokenAsync(new RefreshTokenRequestDto(login.RefreshToken, "client-test", "Api"))).Succeeded);
        // An unknown access token gets a 401 reply, which surfaces from the client as
        // HttpRequestException.
        await Assert.ThrowsAsync<HttpRequestException>(() => api.GetCurrentUserAsync("unknown-token"));

        var closed = new CalleNexApiClient(new HttpClient());
        // Nothing listens on this port here, and the client reports Offline rather than throwing.
        closed.SetBaseUrl("https://127.0.0.1:1");
        Assert.Equal(ConnectionStatus.Offline, (await closed.TestConnectionAsync()).Status);
    }
}
