using System.Collections.Generic;

namespace OBVELIX.Resource
{
    /// <summary>
    /// Colour IDs (IDC_*) used as ColorID / TextColorID / IndicatorColorID. A value that is not an
    /// ID but a colour string ("#AARRGGBB", "Red") is parsed as written; anything else gives null.
    /// </summary>
    public static class Color
    {
        private static readonly Dictionary<string, string> colortbl = new Dictionary<string, string>
        {
            { "IDC_PRT_COM_RED", "#FF0000" },
            { "IDC_PRT_COM_BLACK", "#000000" },
            { "IDC_PRT_COM_WHITE", "#FFFFFF" },
            { "IDC_PRT_COM_TEXT_DARK", "#333333" },
            { "IDC_PRT_OEM_TEXT_W", "#FFFFFF" },
            { "IDC_PRT_OEM_TEXT_B", "#000000" },
        };

        public static Microsoft.Maui.Graphics.Color GetColor(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            string value = colortbl.TryGetValue(id, out var hex) ? hex : id;
            return Microsoft.Maui.Graphics.Color.TryParse(value, out var color) ? color : null;
        }
    }
}
