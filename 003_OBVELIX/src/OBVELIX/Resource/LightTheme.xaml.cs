namespace OBVELIX.Resource
{
    /// <summary>
    /// The light counterpart of DarkTheme: the same keys, light values.
    /// </summary>
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
