namespace OBVELIX.DataModel
{
    /// <summary>
    /// Default state read by DefaultUpdate: false while the unit's main state forbids settings.
    /// </summary>
    public class DefaultData : BaseData
    {
        public bool MainStateEnable { get; set; } = true;
    }
}
