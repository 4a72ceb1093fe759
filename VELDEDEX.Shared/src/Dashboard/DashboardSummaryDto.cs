/*
 * Immutable record of the dashboard's money totals, three counts and the time the summary was
 * generated.
 */
namespace VELDEDEX.Shared.Dashboard;

public sealed record DashboardSummaryDto(
    decimal Revenue,
    decimal Expenses,
    decimal NetProfit,
    decimal CashAvailable,
    int UncollectedInvoices,
    int UnpaidInvoices,
    int LowStockItems,
    DateTimeOffset GeneratedAt);
