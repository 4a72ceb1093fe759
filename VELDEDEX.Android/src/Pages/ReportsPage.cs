/*
 * Static placeholder page for reports, built the same way as the other placeholder pages: Build
 * stacks the heading above a card with fixed text, and the constructor puts that stack inside a
 * ScrollView.
 */
using VELDEDEX.Android.Services;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class ReportsPage : ContentPage
{
    public ReportsPage()
    {
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "التقارير";
        Content = new ScrollView { Content = Build("التقارير", "تقارير مختصرة مناسبة للجوال. تصدير PDF والتقارير التفصيلية تبقى للمرحلة التالية بعد تثبيت Endpoints.") };
    }

    private static View Build(string title, string text)
        => new VerticalStackLayout
        {
            Padding = 22,
            Spacing = 16,
            Children = { Ui.Title(title, 26), Ui.CardView(Ui.MutedLabel(text)) }
        };
}
