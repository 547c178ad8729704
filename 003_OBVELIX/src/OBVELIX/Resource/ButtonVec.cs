/*
 * Maps button vector IDs to a fill colour and a frame colour, kept as hex strings. Both getters
 * look up the same table, so a known ID gives both colours and an unknown or null ID gives null
 * for both.
 */
using System.Collections.Generic;

namespace OBVELIX.Resource
{
    /// <summary>
    /// Button vector IDs (IDG_*) used as ButtonVecID: each gives the fill and the frame colour of
    /// the button's rounded background. An unknown ID gives no background.
    /// </summary>
    public static class ButtonVec
    {
        private static readonly Dictionary<string, (string fill, string stroke)> vectbl = new Dictionary<string, (string, string)>
        {
            { "IDG_BTNVEC_DLGBTN", ("#005899", "#005899") },
            { "IDG_BTNVEC_DLG2BTN", ("#E0E0E0", "#A0A0A0") },
            { "IDG_BTNVEC_DLG2BTN_DARK", ("#585858", "#808080") },
            { "IDG_BTNVEC_DLGRADIOBTN", ("#FFFFFF", "#A0A0A0") },
            { "IDG_BTNVEC_INITPAIRINGBTN", ("#FFFFFF", "#005899") },
            { "IDG_BTNVEC_INITPAIRINGBTN_DARK", ("#585858", "#FFFFFF") },
            { "IDG_BTNVEC_HISTBTN", ("#FFFFFF", "#A0A0A0") },
            { "IDG_BTNVEC_HISTBTN_DARK", ("#585858", "#808080") },
            { "IDG_BTNVEC_HISTHIGHLIGHTBTN", ("#005899", "#005899") },
            { "IDG_BTNVEC_HISTHIGHLIGHTBTN_DARK", ("#005899", "#FFFFFF") },
            { "IDG_BTNVEC_OPEMENUSELBTN", ("#FFFFFF", "#A0A0A0") },
            { "IDG_BTNVEC_OPEMENUSELBTN_DARK", ("#585858", "#808080") },
        };

        public static Microsoft.Maui.Graphics.Color GetFillColor(string id)
        {
            // The null check comes first because Dictionary.TryGetValue throws
            // ArgumentNullException on a null key. The stored "#RRGGBB" strings are parsed by
            // Color.FromArgb.
            return id != null && vectbl.TryGetValue(id, out var v) ? Microsoft.Maui.Graphics.Color.FromArgb(v.fill) : null;
        }

        public static Microsoft.Maui.Graphics.Color GetStrokeColor(string id)
        {
            return id != null && vectbl.TryGetValue(id, out var v) ? Microsoft.Maui.Graphics.Color.FromArgb(v.stroke) : null;
        }
    }
}
