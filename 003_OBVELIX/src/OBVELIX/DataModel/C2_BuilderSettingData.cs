namespace OBVELIX.DataModel
{
    /// <summary>
    /// Pass-code entry of the builder settings: the builder ID and the authority it grants.
    /// </summary>
    public class C2_BuilderSettingData
    {
        public enum AuthorityType
        {
            AUTHORITY_TYPE_NONE,
            AUTHORITY_TYPE_BUILDER,
            AUTHORITY_TYPE_SERVICE,
            AUTHORITY_TYPE_FACTORY,
        }

        public string BuildId { get; set; }
        public AuthorityType Authority { get; set; }
    }
}
