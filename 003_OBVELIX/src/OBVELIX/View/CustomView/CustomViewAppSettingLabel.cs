/*
 * Builds a three-column settings row and hands it to the base class as BodyArea: the title takes
 * the remaining width, while the value and the ">" mark take only the width they need. Each inner
 * control binds to this row's own properties with the row as source. So they follow Title,
 * DefaultData2 and TransitionMarkVisible whatever the BindingContext is.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Settings row: a title (text ID), a value on the right (DefaultData2) and a "&gt;" mark when
    /// the row leads somewhere (TransitionMarkVisible). A tap raises Tapped, the caller reads
    /// CommandParameter.
    /// </summary>
    public class CustomViewAppSettingLabel : CPContentViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewAppSettingLabel));
        public static readonly BindableProperty DefaultData2Property = BindableProperty.Create(nameof(DefaultData2), typeof(string), typeof(CustomViewAppSettingLabel));
        public static readonly BindableProperty TransitionMarkVisibleProperty = BindableProperty.Create(nameof(TransitionMarkVisible), typeof(bool), typeof(CustomViewAppSettingLabel), true);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(CustomViewAppSettingLabel));

        public CustomViewAppSettingLabel()
        {
            var row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            // Star column: the title gets whatever width the two Auto columns leave, which keeps
            // the value and mark at the right edge.
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            var title = new CPLabel { VerticalOptions = LayoutOptions.Center };
            // Title and DefaultData2 both go through CPLabel.TextID, so each is looked up by
            // lang_id.getTextID rather than shown directly.
            title.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Title), source: this));
            var value = new CPLabel { VerticalOptions = LayoutOptions.Center };
            value.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(DefaultData2), source: this));
            var mark = new Label { Text = ">", VerticalOptions = LayoutOptions.Center };
            // TransitionMarkVisible defaults to true, so the mark shows unless a row sets it to
            // false.
            mark.SetBinding(IsVisibleProperty, new Binding(nameof(TransitionMarkVisible), source: this));
            row.Add(title, 0, 0);
            row.Add(value, 1, 0);
            row.Add(mark, 2, 0);
            BodyArea = row;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        public string DefaultData2
        {
            get => (string)GetValue(DefaultData2Property);
            set => SetValue(DefaultData2Property, value);
        }
        public bool TransitionMarkVisible
        {
            get => (bool)GetValue(TransitionMarkVisibleProperty);
            set => SetValue(TransitionMarkVisibleProperty, value);
        }
        public string CommandParameter
        {
            get => (string)GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}
