/*
 * Shows one Image as its content, whose source follows the ImageSource path string. Each change of
 * that bindable property calls ImageSourceRefresh, which turns the path into a source with
 * CPUtils.ToImageSource, so a null or empty path leaves the image without a source.
 * AnimatedDrawLoopStart and AnimatedDrawLoopStop only set and clear IsAnimating, and
 * AnimeOrientation is a plain setting.
 */
namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Image view for the animated power arrows. The arrow runs (IsAnimating) between
    /// AnimatedDrawLoopStart and AnimatedDrawLoopStop, moving along AnimeOrientation; the drawing
    /// itself is the plain image.
    /// </summary>
    public class CPSKImageView : ContentView
    {
        public enum ImageAnimeOrientation
        {
            Vertical,
            Horizontal,
        }

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(CPSKImageView), null,
                propertyChanged: (b, o, n) => ((CPSKImageView)b).ImageSourceRefresh());

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ImageAnimeOrientation AnimeOrientation { get; set; } = ImageAnimeOrientation.Vertical;

        public bool IsAnimating { get; private set; }

        private readonly Image image = new Image();

        public CPSKImageView()
        {
            Content = image;
        }

        public void AnimatedDrawLoopStart()
        {
            IsAnimating = true;
        }

        public void AnimatedDrawLoopStop()
        {
            IsAnimating = false;
        }

        /// <summary>
        /// This reads the current property value rather than the changed one, so calling it again
        /// reloads the same path into the same Image instance.
        /// </summary>
        public void ImageSourceRefresh()
        {
            image.Source = CPUtils.ToImageSource(ImageSource);
        }
    }
}
