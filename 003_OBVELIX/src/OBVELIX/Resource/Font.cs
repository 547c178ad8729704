/*
 * Turns font style IDs into font sizes through one static table. GetFontSize is the only way in,
 * and it returns 0 for a null or unknown ID.
 */
using System.Collections.Generic;

namespace OBVELIX.Resource
{
    /// <summary>
    /// Font style IDs (IDF_*) used as StyleID: each gives a font size. An unknown ID gives 0, which
    /// leaves the control's own size.
    /// </summary>
    public static class Font
    {
        /// <summary>
        /// Several IDs share a size, such as 24 for all four STATV2H entries; each is still looked
        /// up by its own name.
        /// </summary>
        private static readonly Dictionary<string, double> fonttbl = new Dictionary<string, double>
        {
            { "IDF_DEFAULTTXT", 16 },
            { "IDF_LISTTXT", 15 },
            { "IDF_LISTEXPLANATIONTXT", 12 },
            { "IDF_DLGBODYTXT", 16 },
            { "IDF_DLGGRIDLABELTXT", 14 },
            { "IDF_DROPDOWNTXT", 16 },
            { "IDF_HEADERTXT", 20 },
            { "IDF_HEADERSMALLTXT", 12 },
            { "IDF_MAINLABELTXT", 40 },
            { "IDF_MAINLABELLARGETXT", 140 },
            { "IDF_MAINLABELUNITTXT", 70 },
            { "IDF_STATV2HHTXT", 24 },
            { "IDF_STATV2HVTXT", 24 },
            { "IDF_C2STATV2HHTXT", 24 },
            { "IDF_C2STATV2HVTXT", 24 },
            { "IDF_C2OEM_DEFAULTTXT", 14 },
            { "IDF_C2OEM_V2HSTATE", 16 },
            { "IDF_C2OEM_SOC_V", 48 },
            { "IDF_C2OEM_SOC_H", 40 },
            { "IDF_C2OEM_SOC_HYPHEN_V", 48 },
            { "IDF_C2OEM_SOC_HYPHEN_H", 40 },
            { "IDF_C2OEM_SOC_UNIT_V", 20 },
            { "IDF_C2OEM_SOC_UNIT_H", 16 },
            { "IDF_C2OEM_WATT_V", 32 },
            { "IDF_C2OEM_WATT_H", 28 },
            { "IDF_C2OEM_WATT_UNIT_V", 16 },
            { "IDF_C2OEM_WATT_UNIT_H", 14 },
        };

        public static double GetFontSize(string id)
        {
            // Checking for null first avoids the ArgumentNullException that Dictionary.TryGetValue
            // throws on a null key.
            return id != null && fonttbl.TryGetValue(id, out var size) ? size : 0;
        }
    }
}
