namespace OBVELIX.Model.Value
{
    /// <summary>
    /// Diagnosis monitor state of one item, as DiagMonitorColorConverter colours it.
    /// </summary>
    public enum VentilStatus
    {
        Ventilation,
        WARNING,
        ERROR,
        VENTIL_ERROR,
        RFID_ERROR,
        CONNECTION_ERROR,
    }
}
