/*
 * Holds a unit's MCU date, software, release and hardware versions, serial and sales numbers, and
 * three lists of diagnostic, calibration and settling entries.
 */
using System;
using System.Collections.Generic;

namespace OBVELIX.DataModel
{
    public class BuilderUnitInfoData : BaseData
    {
        public DateTime McuSysDate { get; set; }

        public string SoftVersion { get; set; }

        public string ReleaseVersion { get; set; }

        public string HardVersion { get; set; }

        public string SerialNo { get; set; }

        public string SalesNo { get; set; }

        public List<DiagInfo> DiagInfoList { get; set; } = new List<DiagInfo>();

        public List<CalibrationInfo> CalibrationInfoList { get; set; } = new List<CalibrationInfo>();

        /// <summary>
        /// Settling entries reuse the CalibrationInfo type, and each list starts empty rather than
        /// null.
        /// </summary>
        public List<CalibrationInfo> SettlingInfoList { get; set; } = new List<CalibrationInfo>();

    }
}
