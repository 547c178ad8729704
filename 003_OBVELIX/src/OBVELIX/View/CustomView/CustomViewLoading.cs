/*
 * Wraps an ActivityIndicator that starts out running and then follows the view's visibility, so
 * hiding the view stops the animation and showing it again restarts it.
 */
namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Loading spinner; it runs while it is visible.
    /// </summary>
    public class CustomViewLoading : ContentView
    {
        private readonly ActivityIndicator indicator = new ActivityIndicator { IsRunning = true, Color = Colors.White };

        public CustomViewLoading()
        {
            Content = indicator;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsVisible))
            {
                indicator.IsRunning = IsVisible;
            }
        }
    }
}
