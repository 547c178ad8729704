/*
 * Keeps a bindable OnOff and a Switch in step in both directions, and tells user flips apart from
 * code changes. A new OnOff value, from code or a binding, goes through SetSwitch. SetSwitch
 * raises a flag while it sets the Switch, so the Toggled handler returns early. A user flip
 * reaches the handler with the flag down; it writes OnOff first and only then raises toggleHandle,
 * so listeners already see the new value.
 */
using System;
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Settings row: a title (text ID) and an on/off switch. When the user flips the switch, OnOff
    /// takes the new value and toggleHandle is raised with the switch's ToggledEventArgs; setting
    /// OnOff from code or a binding raises nothing.
    /// </summary>
    public class CustomViewAppSettingTogle : CPContentViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewAppSettingTogle));
        /// <summary>
        /// TwoWay by default, so a user flip written to OnOff also flows back to a bound source.
        /// </summary>
        public static readonly BindableProperty OnOffProperty = BindableProperty.Create(nameof(OnOff), typeof(bool), typeof(CustomViewAppSettingTogle), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CustomViewAppSettingTogle)b).SetSwitch((bool)n));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(CustomViewAppSettingTogle));

        public event EventHandler toggleHandle;

        /// <summary>
        /// Protected so subclasses can add lines under the title; CustomViewAppSettingTogle2Line
        /// adds its detail to Texts.
        /// </summary>
        protected readonly Grid Row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
        protected readonly StackLayout Texts = new StackLayout { VerticalOptions = LayoutOptions.Center };
        public readonly Switch Switch = new Switch { VerticalOptions = LayoutOptions.Center };
        private bool fromCode;

        public CustomViewAppSettingTogle()
        {
            var title = new CPLabel();
            title.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Title), source: this));
            Texts.Children.Add(title);
            Row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            Row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            Row.Add(Texts, 0, 0);
            Row.Add(Switch, 1, 0);
            Switch.Toggled += (s, e) =>
            {
                if (fromCode) return;
                // Setting OnOff here re-enters SetSwitch with the value the switch already holds,
                // so no second Toggled event follows.
                OnOff = e.Value;
                toggleHandle?.Invoke(this, e);
            };
            BodyArea = Row;
        }

        private void SetSwitch(bool value)
        {
            fromCode = true;
            Switch.IsToggled = value;
            fromCode = false;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        public bool OnOff
        {
            get => (bool)GetValue(OnOffProperty);
            set => SetValue(OnOffProperty, value);
        }
        public string CommandParameter
        {
            get => (string)GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}
