/*
 * Turns a Model.Value.VentilStatus into a MAUI background colour for binding. A connection error
 * gives full red, the three error states a lighter red, a warning a pale red, and any other status
 * transparent. Conversion back returns the input unchanged.
 */
using System.Globalization;

namespace OBVELIX.View.ValueConverter
{
    class DiagMonitorColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Microsoft.Maui.Graphics.Color backgroundColor;
            // The cast throws if the bound value is null or not a VentilStatus.
            switch ((Model.Value.VentilStatus)value)
            {
                case Model.Value.VentilStatus.CONNECTION_ERROR:
                    backgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(255, 0, 0, 255);
                    break;
                case Model.Value.VentilStatus.ERROR:
                case Model.Value.VentilStatus.VENTIL_ERROR:
                case Model.Value.VentilStatus.RFID_ERROR:
                    backgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(255, 128, 128, 255);
                    break;
                case Model.Value.VentilStatus.WARNING:
                    backgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(255, 192, 192, 255);
                    break;
                // Default shares the Ventilation branch, so an unlisted status gets alpha 0 and
                // shows no background.
                default:
                case Model.Value.VentilStatus.Ventilation:
                    backgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0);
                    break;
            }
            return backgroundColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
