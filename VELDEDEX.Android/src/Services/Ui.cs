using Microsoft.Maui.Graphics;
namespace VELDEDEX.Android.Services;
/// <summary>
/// Every member builds a new object on each access, so callers can change the returned controls and
/// colours without affecting other screens.
/// </summary>
public static class Ui
{
    // Premium dark navy + gold palette based on logo
    public static Color Navy => Color.FromArgb("#020814"); // Deepest navy background
    public static Color DeepNavy => Color.FromArgb("#06111F"); // Secondary navy for cards/accents
    public static Color Gold => Color.FromArgb("#D4A63A"); // Primary gold accent
    public static Color GoldLight => Color.FromArgb("#F3C65A"); // Bright gold for highlights
    public static Color Surface => Color.FromArgb("#F4F6F8"); // Light surface for readability
    public static Color Card => Colors.White; // Pure white cards
    public static Color Muted => Color.FromArgb("#667085"); // Muted text
    public static Color Border => Color.FromArgb("#E3E8F2"); // Light borders
    /// <summary>
    /// Primary points to Gold, so changing Gold also recolours primary buttons.
    /// </summary>
    public static Color Primary => Gold; // Use gold as primary
    public static Color Success => Color.FromArgb("#047857"); // Deep green success
    public static Color Danger => Color.FromArgb("#B42318"); // Deep red danger
    
    /// <summary>
    /// The title colour is fixed, so on the navy background it needs an override or it will be hard
    /// to read.
    /// </summary>
    public static Microsoft.Maui.Controls.Label Title(string text, double size=24) => new()
    {
        Text=text,
        FontSize=size,
        FontAttributes=Microsoft.Maui.Controls.FontAttributes.Bold,
        TextColor=Color.FromArgb("#101828")
    };
    
    /// <summary>
    /// Word wrap lets long secondary text flow onto new lines instead of being cut off.
    /// </summary>
    public static Microsoft.Maui.Controls.Label MutedLabel(string text, double size=13) => new()
    {
        Text=text,
        FontSize=size,
        TextColor=Muted,
        LineBreakMode=Microsoft.Maui.LineBreakMode.WordWrap
    };
    
    /// <summary>
    /// The one-pixel border and 24-unit rounded corners match the 22-unit button corners, and the
    /// vertical margin of 8 leaves 16 units between stacked cards.
    /// </summary>
    public static Microsoft.Maui.Controls.Border CardView(Microsoft.Maui.Controls.View content) => new()
    {
        Stroke=Border,
        StrokeThickness=1,
        BackgroundColor=Card,
        Padding=16,
        Margin = new Microsoft.Maui.Thickness(0,8),
        StrokeShape=new Microsoft.Maui.Controls.Shapes.RoundRectangle{CornerRadius=24},
        Content=content
    };
    
    /// <summary>
    /// A gold fill with navy text keeps the main action readable against the navy background.
    /// </summary>
    public static Microsoft.Maui.Controls.Button PrimaryButton(string text) => new()
    {
        Text=text,
        BackgroundColor=Primary,  // Gold button
        TextColor=Navy,           // Navy text for contrast
        CornerRadius=22,
        Padding = new Microsoft.Maui.Thickness(14,12),
        FontAttributes=Microsoft.Maui.Controls.FontAttributes.Bold
    };

    public static Microsoft.Maui.Controls.Button SecondaryButton(string text) => new()
    {
        Text=text,
        BackgroundColor=Color.FromArgb("#F8F1DD"), // Cream button
        TextColor=Color.FromArgb("#7A520F"),        // Bronze text
        CornerRadius=22,
        Padding = new Microsoft.Maui.Thickness(14,12),
        FontAttributes=Microsoft.Maui.Controls.FontAttributes.Bold
    };
}
