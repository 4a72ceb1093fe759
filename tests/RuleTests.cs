using VELDEDEX.Android;
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Security;

namespace VELDEDEX.Tests;

public class RuleTests
{
    private static AuthUserDto User(UserAccountStatus status, bool owner, params PermissionCode[] permissions) =>
        new("u1", "User", "Company", "u@example.com", status, [], permissions, "t1", owner, false);

    [Fact]
    public void ModulesFollowStatusOwnerAndPermissions()
    {
        var service = new ModuleAccessService();

        Assert.Empty(service.GetAllowedModules(null));
        Assert.Empty(service.GetAllowedModules(User(UserAccountStatus.Suspended, true)));
        Assert.Equal(8, service.GetAllowedModules(User(UserAccountStatus.Active, false)).Count);
        Assert.Equal(8, service.GetAllowedModules(User(UserAccountStatus.Active, true, PermissionCode.CanViewSales)).Count);
        Assert.Equal(["Sales", "Settings"], service.GetAllowedModules(User(UserAccountStatus.Active, false, PermissionCode.CanViewSales)).Select(m => m.Key));
    }

    [Fact]
    public void OnlyAbsoluteHttpsAddressesAreAllowed()
    {
        Assert.Equal("https://erp.example", ApiConnectionSettings.Normalize(" https://erp.example/ "));
        Assert.True(ApiConnectionSettings.IsAllowedUrl(ApiConnectionSettings.Normalize("https://erp.example/")));
        Assert.False(ApiConnectionSettings.IsAllowedUrl("http://erp.example"));
        Assert.False(ApiConnectionSettings.IsAllowedUrl("/api"));
    }
}
