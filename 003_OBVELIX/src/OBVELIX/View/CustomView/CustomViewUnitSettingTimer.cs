/*
 * Builds a tappable timer row on CPContentViewBase with three columns: the title filling the left,
 * then the time window, then the ON/OFF text at the right. Title, StartTime and EndTime reach
 * their labels through bindings to this view. Enable is not bound; its property-changed callback
 * writes the ON or OFF text ID into the onOff label.
 */
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Timer row: title, ON/OFF (Enable) and the window StartTime - EndTime. A tap raises Tapped,
    /// the page reads CommandParameter.
    /// </summary>
    public class CustomViewUnitSettingTimer : CPContentViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomViewUnitSettingTimer));
        public static readonly BindableProperty StartTimeProperty = BindableProperty.Create(nameof(StartTime), typeof(string), typeof(CustomViewUnitSettingTimer));
        public static readonly BindableProperty EndTimeProperty = BindableProperty.Create(nameof(EndTime), typeof(string), typeof(CustomViewUnitSettingTimer));
        /// <summary>
        /// Enable defaults to false, and the callback runs only when the value changes, so onOff
        /// must start with the OFF text to match the default before Enable is ever set.
        /// </summary>
        public static readonly BindableProperty EnableProperty = BindableProperty.Create(nameof(Enable), typeof(bool), typeof(CustomViewUnitSettingTimer), false,
            propertyChanged: (b, o, n) => ((CustomViewUnitSettingTimer)b).onOff.TextID = (bool)n ? "IDS_COM_ON" : "IDS_COM_OFF");
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(string), typeof(CustomViewUnitSettingTimer));

        private readonly CPLabel onOff = new CPLabel { TextID = "IDS_COM_OFF" };

        public CustomViewUnitSettingTimer()
        {
            var row = new Grid { Padding = new Thickness(15, 10), ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            var title = new CPLabel();
            title.SetBinding(CPLabel.TextIDProperty, new Binding(nameof(Title), source: this));
            var window = new Label();
            // A MultiBinding joins both times with a spaced dash. With no converter set,
            // StringFormat does the joining: StartTime "08:00" and EndTime "17:00" give "08:00 -
            // 17:00".
            window.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding(nameof(StartTime), source: this), new Binding(nameof(EndTime), source: this) },
                StringFormat = "{0} - {1}",
            });
            row.Add(title, 0, 0);
            row.Add(window, 1, 0);
            // onOff is a field rather than a local so that the Enable callback can reach it.
            row.Add(onOff, 2, 0);
            BodyArea = row;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string StartTime { get => (string)GetValue(StartTimeProperty); set => SetValue(StartTimeProperty, value); }
        public string EndTime { get => (string)GetValue(EndTimeProperty); set => SetValue(EndTimeProperty, value); }
        public bool Enable { get => (bool)GetValue(EnableProperty); set => SetValue(EnableProperty, value); }
        public string CommandParameter { get => (string)GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    }
}
