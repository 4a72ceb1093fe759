namespace VELDEDEX.Shared.Security;

/// <summary>
/// Values are implicit, 0 to 15 in declaration order; add codes only at the end so stored numbers
/// keep their meaning.
/// </summary>
public enum PermissionCode
{
    CanViewDashboard,
    CanUseSmartAssistant,
    CanViewSales,
    CanCreateSalesInvoice,
    CanViewPurchases,
    CanApprovePurchaseOrder,
    CanViewAccounting,
    CanPostJournalEntry,
    CanViewInventory,
    CanManageInventoryMovements,
    CanViewPayroll,
    CanManageUsers,
    CanManageRoles,
    CanViewAuditLog,
    CanManageSettings,
    CanViewReports
}
