/*
 * Builds a tappable state-of-charge row on CPContentViewBase: the title on the left and, on the
 * right, a stack with the upper limit above the lower. Max and Min are plain ints bound back to
 * this view. Each label formats its number with a localized prefix, looked up once when the row is
 * built, followed by a percent sign.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Charge/discharge stop row: title, then the upper (Max) and lower (Min) state of charge in %.
    /// A tap raises Tapped, the page reads CommandParameter.
    /// </summary>
    public class CustomViewUnitSettingSOC : CPContentViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewUnitSettingSOC));
        /// <summary>
        /// Max and Min have no default given, so they start at 0 and an unset row shows 0% for
        /// both.
        /// </summary>
        public static readonly BindableProperty MaxProperty = BindableProperty.Create(nameof(Max), typeof(int), typeof(CustomViewUnitSettingSOC));
        public static readonly BindableProperty MinProperty = BindableProperty.Create(nameof(Min), typeof(int), typeof(CustomViewUnitSettingSOC));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(CustomViewUnitSettingSOC));

        public CustomViewUnitSettingSOC()
        {
            var row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            var title = new CPLabel();
            title.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Title), source: this));
            var values = new StackLayout();
            var max = new Label();
            // The prefix text is fetched once here and baked into the format string, so a later
            // language change does not alter it; with Max 80 the label reads the upper-limit text,
            // then " 80%".
            max.SetBinding(Label.TextProperty, new Binding(nameof(Max), source: this, stringFormat: Resource.lang_id.getTextID("IDS_COM_UPPER") + " {0}%"));
            var min = new Label();
            // Min uses the lower-limit prefix the same way: Min 20 gives the lower-limit text
            // followed by " 20%".
            min.SetBinding(Label.TextProperty, new Binding(nameof(Min), source: this, stringFormat: Resource.lang_id.getTextID("IDS_COM_LOWER") + " {0}%"));
            values.Children.Add(max);
            values.Children.Add(min);
            row.Add(title, 0, 0);
            row.Add(values, 1, 0);
            BodyArea = row;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public int Max { get => (int)GetValue(MaxProperty); set => SetValue(MaxProperty, value); }
        public int Min { get => (int)GetValue(MinProperty); set => SetValue(MinProperty, value); }
        public string CommandParameter { get => (string)GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    }
}
