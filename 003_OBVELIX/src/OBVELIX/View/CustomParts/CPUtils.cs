namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Applies style (IDF_*) and colour (IDC_*) IDs to the custom parts.
    /// </summary>
    public static class CPUtils
    {
        public static void ApplyStyleID(BindableObject view, string styleId)
        {
            double size = Resource.Font.GetFontSize(styleId);
            if (size > 0)
            {
                view.SetValue(Label.FontSizeProperty, size);
            }
        }

        /// <summary>
        /// Image source for a path given as a string (null or empty gives none).
        /// </summary>
        public static ImageSource ToImageSource(string path)
        {
            return string.IsNullOrEmpty(path) ? null : ImageSource.FromFile(path);
        }

        public static void ApplyColorID(BindableObject view, string colorId)
        {
            var color = Resource.Color.GetColor(colorId);
            if (color != null)
            {
                view.SetValue(Label.TextColorProperty, color);
            }
        }
    }
}
