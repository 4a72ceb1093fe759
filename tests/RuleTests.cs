using VELDEDEX.Android;
using VELDEDEX.Android.Services;
using VELDEDEX.ApiClient;
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Security;
using VELDEDEX.Stubs.AndroidHost;

namespace VELDEDEX.Tests;

public class RuleTests
{
    /// <summary>
    /// Builds a user with id "u1" whose status, owner flag and permissions vary per case, with the
    /// other fields fixed.
    /// </summary>
    private static AuthUserDto User(UserAccountStatus status, bool owner, params PermissionCode[] permissions) =>
        new("u1", "User", "Company", "u@example.com", status, [], permissions, "t1", owner, false);

    [Fact]
    public void ModulesFollowStatusOwnerAndPermissions()
    {
        var service = new ModuleAccessService();

        Assert.Empty(service.GetAllowedModules(null));
        // A suspended owner still gets nothing, so account status is checked before ownership.
        Assert.Empty(service.GetAllowedModules(User(UserAccountStatus.Suspended, true)));
        Assert.Equal(["Settings"], service.GetAllowedModules(User(UserAccountStatus.Active, false)).Select(m => m.Key));
        // Here an active owner gets eight modules while holding only CanViewSales.
        Assert.Equal(8, service.GetAllowedModules(User(UserAccountStatus.Active, true, PermissionCode.CanViewSales)).Count);
        Assert.Equal(["Sales", "Settings"], service.GetAllowedModules(User(UserAccountStatus.Active, false, PermissionCode.CanViewSales)).Select(m => m.Key));
    }

    [Fact]
    public void OnlyAbsoluteHttpsAddressesAreAllowed()
    {
        // Normalize trims the surrounding spaces and the trailing slash.
        Assert.Equal("https://erp.example", ApiConnectionSettings.Normalize(" https://erp.example/ "));
        Assert.True(ApiConnectionSettings.IsAllowedUrl(ApiConnectionSettings.Normalize("https://erp.example/")));
        Assert.False(ApiConnectionSettings.IsAllowedUrl("http://erp.example"));
        Assert.False(ApiConnectionSettings.IsAllowedUrl("/api"));
    }

    [Fact]
    public async Task SessionNeedsATokenAndAnActiveUserAndKeepsTokensOnBlankOnes()
    {
        DeviceStandIns.Install(AppDriver.NewStoreFile(), TextWriter.Null);
        var session = new MobileSessionService();
        Assert.False(await session.IsSignedInAsync());

        // The response status is Active, but the saved user is suspended, so the session still
        // counts as signed out.
        await session.SaveLoginAsync(new LoginResponseDto(true, "", UserAccountStatus.Active, "access", "refresh", User(UserAccountStatus.Suspended, false)));
        Assert.False(await session.IsSignedInAsync());

        // The blank access and refresh tokens do not overwrite the earlier ones, as the next two
        // asserts show.
        await session.SaveLoginAsync(new LoginResponseDto(true, "", UserAccountStatus.Active, " ", "", User(UserAccountStatus.Active, false)));
        Assert.True(await session.IsSignedInAsync());
        Assert.Equal("access", await session.GetAccessTokenAsync());
        Assert.Equal("refresh", await session.GetRefreshTokenAsync());

        // After Clear, both the user and the signed-in state are gone.
        session.Clear();
        Assert.Null(await session.GetCurrentUserAsync());
        Assert.False(await session.IsSignedInAsync());
    }

    [Fact]
    public async Task DeviceIdIsKeptAndComesFromTheInstallationId()
    {
        DeviceStandIns.Install(AppDriver.NewStoreFile(), TextWriter.Null);
        var device = new DeviceIdentityService();
        var id = await device.GetDeviceIdAsync();
        Assert.Equal(id, await device.GetDeviceIdAsync());
        // The device id is "android-" plus the first 12 characters of the installation id.
        Assert.Equal("android-" + (await device.GetInstallationIdAsync())[..12], id);
        Assert.Equal(id, (await device.GetSafeDeviceInfoAsync()).DeviceId);
    }

    [Fact]
    public void ClientRefusesAddressesThatAreNotHttp()
    {
        var api = new CalleNexApiClient(new HttpClient());
        // Both an ftp scheme and an address with no scheme raise ArgumentException.
        Assert.Throws<ArgumentException>(() => api.SetBaseUrl("ftp://erp.example"));
        Assert.Throws<ArgumentException>(() => api.SetBaseUrl("erp.example"));
    }
}
