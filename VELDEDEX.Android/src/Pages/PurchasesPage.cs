/*
 * Static placeholder page for purchases: a right-to-left heading and one card holding a fixed
 * description. Nothing is loaded; Build is static and only assembles the padded stack that becomes
 * the ScrollView's content.
 */
using VELDEDEX.Android.Services;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class PurchasesPage : ContentPage
{
    public PurchasesPage()
    {
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "المشتريات";
        Content = new ScrollView { Content = Build("المشتريات", "عرض الموردين وفواتير الشراء والفواتير غير المسددة من API المركزي. لا توجد قاعدة بيانات مستقلة داخل Android.") };
    }

    private static View Build(string title, string text)
        => new VerticalStackLayout
        {
            Padding = 22,
            Spacing = 16,
            Children = { Ui.Title(title, 26), Ui.CardView(Ui.MutedLabel(text)) }
        };
}
