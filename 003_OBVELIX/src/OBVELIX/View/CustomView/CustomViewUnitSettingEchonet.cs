/*
 * Builds a tappable settings row on CPContentViewBase: a two-column grid with the title filling
 * the left and the detail, sized to its text, on the right. Both labels bind back to this view's
 * own bindable properties, so setting Title, Detail or Enable from a page or XAML updates them
 * directly. Enable only changes the detail label's opacity, through EnableOpacity.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// HEMS (ECHONET) row: title and the current choice (Detail, a text ID); greyed text while
    /// Enable is false. A tap raises Tapped, the page reads CommandParameter.
    /// </summary>
    public class CustomViewUnitSettingEchonet : CPContentViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewUnitSettingEchonet));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(CustomViewUnitSettingEchonet));
        /// <summary>
        /// Enable defaults to true, so a row that never sets it shows its detail at full opacity.
        /// </summary>
        public static readonly BindableProperty EnableProperty = BindableProperty.Create(nameof(Enable), typeof(bool), typeof(CustomViewUnitSettingEchonet), true);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(CustomViewUnitSettingEchonet));

        public CustomViewUnitSettingEchonet()
        {
            var row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            var title = new CPLabel();
            // source: this binds to the control's own properties rather than to its
            // BindingContext, so the row works whatever context the page gives it.
            title.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Title), source: this));
            var detail = new CPLabel();
            detail.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Detail), source: this));
            // Only the detail is dimmed; the title keeps full opacity whatever Enable holds.
            detail.SetBinding(OpacityProperty, new Binding(nameof(Enable), source: this, converter: new EnableOpacity()));
            row.Add(title, 0, 0);
            row.Add(detail, 1, 0);
            // The grid goes into the base class's BodyArea rather than straight into Content.
            BodyArea = row;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public bool Enable { get => (bool)GetValue(EnableProperty); set => SetValue(EnableProperty, value); }
        public string CommandParameter { get => (string)GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    }

    /// <summary>true gives full opacity, false half (a setting that is off).</summary>
    internal class EnableOpacity : IValueConverter
    {
        /// <summary>
        /// Only a boxed false gives 0.5; true, null or any non-bool value gives 1.0, so an unset or
        /// odd binding never greys the text.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => value is bool b && !b ? 0.5 : 1.0;
        /// <summary>
        /// Opacity is bound one way from Enable, so ConvertBack is not expected to run; it throws
        /// if it does.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new System.NotSupportedException();
    }
}
