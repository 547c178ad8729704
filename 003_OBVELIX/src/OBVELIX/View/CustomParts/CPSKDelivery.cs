/*
 * Shows power delivery as a single BoxView whose colour depends on Direction: None shows
 * BarBgColor, any other direction shows BarColor. Changes to BarColor, BarBgColor or Direction
 * re-run Refresh, so the bar tracks the latest of the three.
 */
namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Power delivery bar: a bar of BarColor on BarBgColor whose flow runs in Direction while
    /// EnableAnimation is on; with Direction None the bar shows only its background.
    /// </summary>
    public class CPSKDelivery : ContentView
    {
        public static readonly BindableProperty EnableAnimationProperty =
            BindableProperty.Create(nameof(EnableAnimation), typeof(bool), typeof(CPSKDelivery), false);

        public static readonly BindableProperty BarColorProperty =
            BindableProperty.Create(nameof(BarColor), typeof(Microsoft.Maui.Graphics.Color), typeof(CPSKDelivery), Colors.Transparent,
                propertyChanged: (b, o, n) => ((CPSKDelivery)b).Refresh());

        public static readonly BindableProperty BarBgColorProperty =
            BindableProperty.Create(nameof(BarBgColor), typeof(Microsoft.Maui.Graphics.Color), typeof(CPSKDelivery), Colors.Transparent,
                propertyChanged: (b, o, n) => ((CPSKDelivery)b).Refresh());

        public static readonly BindableProperty DirectionProperty =
            BindableProperty.Create(nameof(Direction), typeof(AnimeDirection), typeof(CPSKDelivery), AnimeDirection.None,
                propertyChanged: (b, o, n) => ((CPSKDelivery)b).Refresh());

        public bool EnableAnimation
        {
            get => (bool)GetValue(EnableAnimationProperty);
            set => SetValue(EnableAnimationProperty, value);
        }

        public Microsoft.Maui.Graphics.Color BarColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(BarColorProperty);
            set => SetValue(BarColorProperty, value);
        }

        public Microsoft.Maui.Graphics.Color BarBgColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(BarBgColorProperty);
            set => SetValue(BarBgColorProperty, value);
        }

        public AnimeDirection Direction
        {
            get => (AnimeDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        private readonly BoxView bar = new BoxView();

        public CPSKDelivery()
        {
            Content = bar;
            // Applied once here because change callbacks do not run for default values, so a bar
            // with nothing set still gets BarBgColor (Transparent by default).
            Refresh();
        }

        private void Refresh()
        {
            // With Direction None and a grey BarBgColor the bar is grey; setting any other
            // direction switches it straight to BarColor.
            bar.Color = Direction == AnimeDirection.None ? BarBgColor : BarColor;
        }
    }
}
