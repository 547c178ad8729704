/*
 * Passes the bound string ID to Resource.Color.GetColor and returns that colour; conversion back
 * always yields an empty string.
 */
using System.Globalization;

namespace OBVELIX.View.ValueConverter
{
    public class IDColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value becomes null here.
            var Id = value as string;
            return Resource.Color.GetColor(Id);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return String.Empty;
        }
    }
}
