/*
 * Picker whose font size follows a style ID: each change of StyleID goes to CPUtils.ApplyStyleID,
 * which sets the font size only when the looked-up size is above zero.
 */
namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Picker with a style ID (IDF_*).
    /// </summary>
    public class CPPicker : Picker
    {
        public static readonly BindableProperty StyleIDProperty =
            BindableProperty.Create(nameof(StyleID), typeof(string), typeof(CPPicker), null,
                propertyChanged: (b, o, n) => CPUtils.ApplyStyleID(b, (string)n));

        public string StyleID
        {
            get => (string)GetValue(StyleIDProperty);
            set => SetValue(StyleIDProperty, value);
        }
    }
}
