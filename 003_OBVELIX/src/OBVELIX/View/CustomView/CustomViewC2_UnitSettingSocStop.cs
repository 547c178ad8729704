/*
 * Lays out a stop-setting row as a two-column, three-row grid: the title alone in the first row,
 * then a sub-title with its value in each of the next two rows. Every cell is a CPLabel made by
 * Text and bound to one of this row's own properties, with the row as source. CvC2UnitSetSocStop
 * reuses the layout inside a list template by binding those same properties to its list item.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Charge or discharge stop row: the title, then two lines, each a sub-title (text ID) and its
    /// value (GeneralVal, SpecialVal). A tap raises Tapped.
    /// </summary>
    public class CustomViewC2_UnitSettingSocStop : CPContentViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewC2_UnitSettingSocStop));
        public static readonly BindableProperty SubTitleGeneralProperty = BindableProperty.Create(nameof(SubTitleGeneral), typeof(string), typeof(CustomViewC2_UnitSettingSocStop));
        public static readonly BindableProperty SubTitleSpecialProperty = BindableProperty.Create(nameof(SubTitleSpecial), typeof(string), typeof(CustomViewC2_UnitSettingSocStop));
        public static readonly BindableProperty GeneralValProperty = BindableProperty.Create(nameof(GeneralVal), typeof(string), typeof(CustomViewC2_UnitSettingSocStop));
        public static readonly BindableProperty SpecialValProperty = BindableProperty.Create(nameof(SpecialVal), typeof(string), typeof(CustomViewC2_UnitSettingSocStop));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(CustomViewC2_UnitSettingSocStop));

        public CustomViewC2_UnitSettingSocStop()
        {
            var row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            // Three Auto rows, one per line of text; the second column of the first row stays
            // empty.
            for (int i = 0; i < 3; i++)
            {
                row.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            }
            row.Add(Text(nameof(Title), true), 0, 0);
            row.Add(Text(nameof(SubTitleGeneral), true), 0, 1);
            // Values bind to plain Text and show exactly as given, while titles and sub-titles are
            // text IDs; a GeneralVal of "30" shows as 30.
            row.Add(Text(nameof(GeneralVal), false), 1, 1);
            row.Add(Text(nameof(SubTitleSpecial), true), 0, 2);
            row.Add(Text(nameof(SpecialVal), false), 1, 2);
            BodyArea = row;
        }

        private CPLabel Text(string property, bool isTextId)
        {
            var label = new CPLabel();
            // Chooses the target: true binds TextID, whose value is looked up by
            // lang_id.getTextID, and false binds Label.Text directly.
            label.SetBinding(isTextId ? CPLabel.TextIDProperty : Label.TextProperty, new Binding(property, source: this));
            return label;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string SubTitleGeneral { get => (string)GetValue(SubTitleGeneralProperty); set => SetValue(SubTitleGeneralProperty, value); }
        public string SubTitleSpecial { get => (string)GetValue(SubTitleSpecialProperty); set => SetValue(SubTitleSpecialProperty, value); }
        public string GeneralVal { get => (string)GetValue(GeneralValProperty); set => SetValue(GeneralValProperty, value); }
        public string SpecialVal { get => (string)GetValue(SpecialValProperty); set => SetValue(SpecialValProperty, value); }
        public string CommandParameter { get => (string)GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    }

    /// <summary>
    /// The same row in C2_UnitSetting's XAML template: bound to its list item (UnitSettingItem); a
    /// tap runs the item's Command.
    /// </summary>
    public class CvC2UnitSetSocStop : CustomViewC2_UnitSettingSocStop
    {
        public CvC2UnitSetSocStop()
        {
            // With no source, these bindings read the item in BindingContext by paths equal to
            // this row's property names, so the item needs properties with those names; the
            // default one-way mode copies item values into the row only.
            this.SetBinding(TitleProperty, nameof(Title));
            this.SetBinding(SubTitleGeneralProperty, nameof(SubTitleGeneral));
            this.SetBinding(SubTitleSpecialProperty, nameof(SubTitleSpecial));
            this.SetBinding(GeneralValProperty, nameof(GeneralVal));
            this.SetBinding(SpecialValProperty, nameof(SpecialVal));
            this.SetBinding(CommandParameterProperty, nameof(CommandParameter));
            this.SetBinding(CellEnableProperty, nameof(CellEnable));
            // A tap hands this row to CvC2UnitSetRow.RunItemCommand.
            Tapped += (s, e) => CvC2UnitSetRow.RunItemCommand(this);
        }
    }
}
