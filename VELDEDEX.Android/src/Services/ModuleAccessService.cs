/*
 * Filters a fixed catalogue of mobile modules down to the ones the user may open, and each module
 * carries its Shell route for navigation.
 */
using VELDEDEX.Shared.Auth;
using VELDEDEX.Shared.Security;

namespace VELDEDEX.Android.Services;

/// <summary>
/// Describes a single module and cannot be changed after construction. A null Permission means
/// every active user may open it.
/// </summary>
public sealed class MobileModuleDefinition
{
    public MobileModuleDefinition(string key, string title, string description, string route, PermissionCode? permission)
    {
        Key = key;
        Title = title;
        Description = description;
        Route = route;
        Permission = permission;
    }

    public string Key { get; }
    public string Title { get; }
    public string Description { get; }
    public string Route { get; }
    public PermissionCode? Permission { get; }
}

public sealed class ModuleAccessService
{
    /// <summary>
    /// Results follow this order. Sync is gated by the dashboard permission, and Settings has no
    /// permission, so it is always included.
    /// </summary>
    private static readonly IReadOnlyList<MobileModuleDefinition> AllModules =
    [
        new("Dashboard", "لوحة التحكم", "مؤشرات مختصرة مناسبة للجوال.", "HomePage", PermissionCode.CanViewDashboard),
        new("Sales", "المبيعات", "العملاء والفواتير للقراءة والمتابعة.", "SalesPage", PermissionCode.CanViewSales),
        new("Purchases", "المشتريات", "الموردون وفواتير الشراء غير المسددة.", "PurchasesPage", PermissionCode.CanViewPurchases),
        new("Inventory", "المخزون", "الأصناف والكميات والتنبيهات.", "InventoryPage", PermissionCode.CanViewInventory),
        new("Sync", "المزامنة", "فحص اتصال Android مع بيانات Windows عبر API.", "SyncPage", PermissionCode.CanViewDashboard),
        new("Reports", "التقارير", "تقارير مختصرة من API المركزي.", "ReportsPage", PermissionCode.CanViewReports),
        new("SmartAssistant", "المساعد الذكي", "دردشة نصية تمر عبر API فقط.", "SmartAssistantPage", PermissionCode.CanUseSmartAssistant),
        new("Settings", "الإعدادات", "تفضيلات المستخدم وروابط الدعم.", "SettingsPage", null)
    ];

    public IReadOnlyList<MobileModuleDefinition> GetAllowedModules(AuthUserDto? user)
    {
        // A null or non-Active user gets an empty list, whatever the owner flag or permissions
        // say.
        if (user is null || user.Status != UserAccountStatus.Active)
            return [];

        // System owners get every module.
        if (user.IsSystemOwner)
            return AllModules;

        // Modules without a permission always pass and the catalogue order is kept. For example,
        // an active user holding only CanViewSales gets Sales and Settings.
        return AllModules.Where(module => module.Permission is null || user.Permissions.Contains(module.Permission.Value)).ToArray();
    }
}
