/*
 * Yields true when the bound int equals the parameter parsed as an integer, for example value 2
 * with parameter "2"; a non-string or unparsable parameter yields false.
 */
using System.Globalization;

namespace OBVELIX.View.ValueConverter
{
    public class IntValueMatchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is string parameterString)
            {
                if (int.TryParse(parameterString, out int intValue))
                {
                    // Unboxing throws if the value is null or not an int.
                    return (int)value == intValue;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
