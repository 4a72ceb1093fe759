/*
 * Builds a right-to-left page that lists, as cards, the modules ModuleAccessService allows for the
 * current session user, each with a button that navigates to that module's route. Both services
 * are resolved once in the constructor. The list is rebuilt every time the page appears, and a
 * single explanatory card replaces it when no module is allowed.
 */
using VELDEDEX.Android.Services;
using VELDEDEX.Shared.Auth;
using Microsoft.Maui.Controls;

namespace VELDEDEX.Android.Pages;

public sealed class ModulesPage : ContentPage
{
    private readonly MobileSessionService _session;
    private readonly ModuleAccessService _modules;
    /// <summary>
    /// Only this stack is rebuilt on each appearance; the heading and description above it are
    /// fixed at construction.
    /// </summary>
    private readonly VerticalStackLayout _list = new() { Spacing = 10 };

    public ModulesPage()
    {
        _session = ServiceHelper.GetRequiredService<MobileSessionService>();
        _modules = ServiceHelper.GetRequiredService<ModuleAccessService>();

        FlowDirection = Microsoft.Maui.FlowDirection.RightToLeft;
        BackgroundColor = Ui.Surface;
        Title = "الموديولات";
        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 22,
                Spacing = 16,
                Children =
                {
                    Ui.Title("الموديولات المسموحة", 26),
                    Ui.MutedLabel("يعرض Android الموديولات المفعلة حسب اشتراك العميل وصلاحيات API. في نسخة العميل الخاصة تظهر الموديولات الأساسية أيضاً إذا كان الحساب نشطاً ولم تصل صلاحياته بعد."),
                    _list
                }
            }
        };
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        var user = await _session.GetCurrentUserAsync();
        // Cleared after the await and then refilled with no further await, so each visit swaps the
        // whole list in one step and the previous rows stay visible while the user loads.
        _list.Children.Clear();

        foreach (var module in _modules.GetAllowedModules(user))
        {
            var open = Ui.SecondaryButton("فتح");
            // Each foreach iteration has its own module variable, so every button navigates to the
            // route of its own card.
            open.Clicked += async (_, _) => await Shell.Current.GoToAsync(module.Route);

            _list.Children.Add(Ui.CardView(new HorizontalStackLayout
            {
                Spacing = 12,
                Children =
                {
                    new VerticalStackLayout
                    {
                        WidthRequest = 230,
                        Children =
                        {
                            Ui.Title(module.Title, 18),
                            Ui.MutedLabel(module.Description, 13)
                        }
                    },
                    open
                }
            }));
        }

        // Count is zero only when GetAllowedModules returned nothing, since the loop adds one card
        // per module.
        if (_list.Children.Count == 0)
        {
            _list.Children.Add(Ui.CardView(Ui.MutedLabel("لا توجد موديولات متاحة لهذا الحساب حالياً. تأكد أن الحساب Active وأن إعدادات اشتراك العميل تحتوي على صلاحيات الموديولات.")));
        }
    }
}
