namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Image that can also take its source as a path string (ImageSource), as the view models
    /// hand image paths over. IsAnimetion is kept for the XAML that sets it; the image is still.
    /// </summary>
    public class CustomPartsImage : Image
    {
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(CustomPartsImage), null,
                propertyChanged: (b, o, n) => ((CustomPartsImage)b).Source = CPUtils.ToImageSource((string)n));

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public bool IsAnimetion { get; set; } = true;
    }
}
