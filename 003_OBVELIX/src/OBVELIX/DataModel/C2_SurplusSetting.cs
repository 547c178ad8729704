/*
 * Holds the surplus-charge stop setting. For example, -3 gives byte 3, and 0 (automatic) gives 0.
 */
using System;

namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 余剰電力充電停止設定：-1～-5 %、0 = 自動。電文では低下率の絶対値（0～5）。
    /// </summary>
    public class C2_SurplusSetting
    {
        public int SurplusStopPercent { get; set; }

        public byte getSurplusStop() { return (byte)Math.Abs(SurplusStopPercent); }
    }
}
