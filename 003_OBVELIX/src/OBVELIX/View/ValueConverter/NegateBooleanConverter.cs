using System.Globalization;

namespace OBVELIX.View.ValueConverter
{
    /// <summary>
    /// bool to its negation, both ways (used to show a placeholder while a value is disabled).
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
