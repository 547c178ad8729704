namespace OBVELIX.DataModel
{
    /// <summary>
    /// One calibration (or settling) entry of BuilderUnitInfoData; no member is read yet.
    /// </summary>
    public class CalibrationInfo
    {
    }
}
