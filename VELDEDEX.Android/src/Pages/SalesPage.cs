/*
 * Static placeholder page for sales that loads nothing: the static Build method places the title
 * above a card holding a fixed description, and the constructor wraps the result in a ScrollView.
 */
using VELDEDEX.Android.Services;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class SalesPage : ContentPage
{
    public SalesPage()
    {
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "المبيعات";
        Content = new ScrollView { Content = Build("المبيعات", "عرض العملاء والفواتير وملخص الفواتير غير المحصلة من API المركزي. المرحلة الأولى قراءة ومتابعة فقط.") };
    }

    private static View Build(string title, string text)
        => new VerticalStackLayout
        {
            Padding = 22,
            Spacing = 16,
            Children = { Ui.Title(title, 26), Ui.CardView(Ui.MutedLabel(text)) }
        };
}
