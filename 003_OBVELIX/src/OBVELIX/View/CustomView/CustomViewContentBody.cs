namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Base of the content bodies FoundationPage shows between its header and footer. The page
    /// raises ContentBodyDisplayed when the body is put on screen and ContentBodyDisplayEnded when
    /// it is taken off; IsActive is true in between. IsPortrait / IsLandscape follow the size.
    /// </summary>
    public class CustomViewContentBody : ContentView
    {
        public event EventHandler ContentBodyDisplayed;
        public event EventHandler ContentBodyDisplayEnded;
        // Sleep / Resume have no sender in this app; the bodies subscribe to them.
#pragma warning disable CS0067
        public event EventHandler ContentBodySleep;
        public event EventHandler ContentBodyResume;
#pragma warning restore CS0067

        public static readonly BindableProperty IsPortraitProperty =
            BindableProperty.Create(nameof(IsPortrait), typeof(bool), typeof(CustomViewContentBody), true);

        public static readonly BindableProperty IsLandscapeProperty =
            BindableProperty.Create(nameof(IsLandscape), typeof(bool), typeof(CustomViewContentBody), false);

        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(CustomViewContentBody), false);

        public bool IsPortrait
        {
            get => (bool)GetValue(IsPortraitProperty);
            set => SetValue(IsPortraitProperty, value);
        }

        public bool IsLandscape
        {
            get => (bool)GetValue(IsLandscapeProperty);
            set => SetValue(IsLandscapeProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public void OnContentBodyDisplayed()
        {
            IsActive = true;
            ContentBodyDisplayed?.Invoke(this, EventArgs.Empty);
        }

        public void OnContentBodyDisplayEnded()
        {
            IsActive = false;
            ContentBodyDisplayEnded?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // A square size counts as portrait, as in the footer and C2_Status.
            IsLandscape = width > height;
            IsPortrait = !IsLandscape;
        }
    }
}
