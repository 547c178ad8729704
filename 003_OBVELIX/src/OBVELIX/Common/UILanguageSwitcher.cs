namespace OBVELIX.View
{
    /// <summary>
    /// The UI's language. The texts come from Resource.lang_id, which holds one language.
    /// </summary>
    public static class UILanguageSwitcher
    {
    }
}
