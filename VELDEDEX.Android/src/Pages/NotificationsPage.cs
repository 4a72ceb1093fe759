/*
 * Shows a fixed right-to-left notifications page: a heading and one card with an empty-state title
 * and note. It holds no services or state and loads nothing, so its content is the same on every
 * visit.
 */
using VELDEDEX.Android.Services;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class NotificationsPage : ContentPage
{
    public NotificationsPage()
    {
        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "الإشعارات";
        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("الإشعارات", 26),
                    Ui.CardView(new VerticalStackLayout
                    {
                        Children =
                        {
                            Ui.Title("لا توجد إشعارات حالياً", 18),
                            Ui.MutedLabel("سيتم عرض إشعارات التفعيل، التحديث، والتنبيهات المهمة من API هنا في المراحل التالية.")
                        }
                    })
                }
            }
        };
    }
}
