/*
 * A static page that shows a title and one explanatory card inside a scroll view; it makes no API
 * calls and keeps no state.
 */
using VELDEDEX.Android.Services;

namespace VELDEDEX.Android.Pages;

public sealed class InventoryPage : ContentPage
{
    public InventoryPage()
    {
        FlowDirection = FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "المخزون";
        Content = new ScrollView { Content = Build("المخزون", "عرض الأصناف والكميات وتنبيهات المخزون من API. البحث بالباركود يضاف لاحقاً عند جاهزية Endpoint الخاص به.") };
    }

    private static View Build(string title, string text) => new VerticalStackLayout
    {
        Padding = 22,
        Spacing = 16,
        Children = { Ui.Title(title, 26), Ui.CardView(Ui.MutedLabel(text)) }
    };
}
