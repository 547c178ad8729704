/*
 * Adds a detail line under the toggle row's title. The base constructor has already put the title
 * in Texts, so the detail label appended here sits below it.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Toggle row with a second line under the title: Detail (text ID) in the style DetailLabelStyle.
    /// </summary>
    public class CustomViewAppSettingTogle2Line : CustomViewAppSettingTogle
    {
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(CustomViewAppSettingTogle2Line));
        public static readonly BindableProperty DetailLabelStyleProperty = BindableProperty.Create(nameof(DetailLabelStyle), typeof(string), typeof(CustomViewAppSettingTogle2Line));

        public CustomViewAppSettingTogle2Line()
        {
            var detail = new CPLabel();
            // Detail is a text ID, looked up by lang_id.getTextID through the label.
            detail.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Detail), source: this));
            // DetailLabelStyle goes to CPUtils.ApplyStyleID; a style ID with no size above zero
            // leaves the font size unchanged.
            detail.SetBinding(CPLabel.StyleIDProperty, new Binding(nameof(DetailLabelStyle), source: this));
            Texts.Children.Add(detail);
        }

        public string Detail
        {
            get => (string)GetValue(DetailProperty);
            set => SetValue(DetailProperty, value);
        }
        public string DetailLabelStyle
        {
            get => (string)GetValue(DetailLabelStyleProperty);
            set => SetValue(DetailLabelStyleProperty, value);
        }
    }
}
