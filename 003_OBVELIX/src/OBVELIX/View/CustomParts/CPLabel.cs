using OBVELIX.Resource;

namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Label whose text comes from a text ID (lang_id; an unknown ID shows as written), whose font
    /// size comes from a style ID (IDF_*) and whose text colour comes from a colour ID (IDC_*).
    /// </summary>
    public class CPLabel : Label
    {
        public static readonly BindableProperty TextIDProperty =
            BindableProperty.Create(nameof(TextID), typeof(string), typeof(CPLabel), null,
                propertyChanged: (b, o, n) => ((CPLabel)b).Text = lang_id.getTextID((string)n));

        public static readonly BindableProperty StyleIDProperty =
            BindableProperty.Create(nameof(StyleID), typeof(string), typeof(CPLabel), null,
                propertyChanged: (b, o, n) => CPUtils.ApplyStyleID((CPLabel)b, (string)n));

        public static readonly BindableProperty ColorIDProperty =
            BindableProperty.Create(nameof(ColorID), typeof(string), typeof(CPLabel), null,
                propertyChanged: (b, o, n) => CPUtils.ApplyColorID((CPLabel)b, (string)n));

        public CPLabel()
        {
            // The theme's text colour until a TextColor or a ColorID is given.
            SetDynamicResource(TextColorProperty, "PrimaryTextColor");
        }

        public string TextID
        {
            get => (string)GetValue(TextIDProperty);
            set => SetValue(TextIDProperty, value);
        }

        public string StyleID
        {
            get => (string)GetValue(StyleIDProperty);
            set => SetValue(StyleIDProperty, value);
        }

        public string ColorID
        {
            get => (string)GetValue(ColorIDProperty);
            set => SetValue(ColorIDProperty, value);
        }
    }
}
