/*
 * Draws a ring gauge on its own canvas. The view is its own IDrawable, so each change to a
 * bindable property invalidates it and Draw runs again. Draw strokes a full background circle,
 * then a foreground arc in BarColor with a glow. The arc's sweep is ProgressValue as a share of
 * 360 degrees. Both strokes share one square, centred in the view.
 */
namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Circular progress gauge (state of charge): ProgressValue in percent drawn as an arc of
    /// BarColor over a ring of BarBgColor.
    /// </summary>
    public class CPSKCircleProgress : GraphicsView, IDrawable
    {
        public static readonly BindableProperty ProgressValueProperty =
            BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(CPSKCircleProgress), 0d, propertyChanged: Redraw);

        public static readonly BindableProperty BarColorProperty =
            BindableProperty.Create(nameof(BarColor), typeof(Microsoft.Maui.Graphics.Color), typeof(CPSKCircleProgress), Colors.Transparent, propertyChanged: Redraw);

        public static readonly BindableProperty BarBgColorProperty =
            BindableProperty.Create(nameof(BarBgColor), typeof(Microsoft.Maui.Graphics.Color), typeof(CPSKCircleProgress), Colors.Transparent, propertyChanged: Redraw);

        public static readonly BindableProperty BarBgTicknessProperty =
            BindableProperty.Create(nameof(BarBgTickness), typeof(float), typeof(CPSKCircleProgress), 1f, propertyChanged: Redraw);

        public static readonly BindableProperty BarFgTicknessProperty =
            BindableProperty.Create(nameof(BarFgTickness), typeof(float), typeof(CPSKCircleProgress), 1f, propertyChanged: Redraw);

        public static readonly BindableProperty BlurSigmaProperty =
            BindableProperty.Create(nameof(BlurSigma), typeof(float), typeof(CPSKCircleProgress), 0f, propertyChanged: Redraw);

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        public Microsoft.Maui.Graphics.Color BarColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(BarColorProperty);
            set => SetValue(BarColorProperty, value);
        }

        public Microsoft.Maui.Graphics.Color BarBgColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(BarBgColorProperty);
            set => SetValue(BarBgColorProperty, value);
        }

        public float BarBgTickness
        {
            get => (float)GetValue(BarBgTicknessProperty);
            set => SetValue(BarBgTicknessProperty, value);
        }

        public float BarFgTickness
        {
            get => (float)GetValue(BarFgTicknessProperty);
            set => SetValue(BarFgTicknessProperty, value);
        }

        /// <summary>
        /// Blur of the arc's glow.
        /// </summary>
        public float BlurSigma
        {
            get => (float)GetValue(BlurSigmaProperty);
            set => SetValue(BlurSigmaProperty, value);
        }

        public CPSKCircleProgress()
        {
            // Hooks the GraphicsView to this class's Draw; without it Invalidate would have
            // nothing of the gauge to paint.
            Drawable = this;
        }

        /// <summary>
        /// Shared change callback of every bindable property here, so any new value is repainted.
        /// </summary>
        private static void Redraw(BindableObject bindable, object oldValue, object newValue)
        {
            ((CPSKCircleProgress)bindable).Invalidate();
        }

        public void Draw(ICanvas canvas, RectF rect)
        {
            // Shrinks the square by the background stroke width because a stroke is centred on its
            // path: a 200 x 120 view with BarBgTickness 10 gives size 110, so the 5 of stroke
            // outside each edge still fits within 120.
            float size = Math.Min(rect.Width, rect.Height) - BarBgTickness;
            float x = rect.Center.X - size / 2, y = rect.Center.Y - size / 2;
            canvas.StrokeColor = BarBgColor;
            canvas.StrokeSize = BarBgTickness;
            canvas.DrawEllipse(x, y, size, size);
            canvas.StrokeColor = BarColor;
            canvas.StrokeSize = BarFgTickness;
            // Set only after the background circle is drawn, so the glow falls on the arc and not
            // on the ring.
            canvas.SetShadow(SizeF.Zero, BlurSigma, BarColor);
            // Clamps to 0..100 before scaling: 25 gives a sweep of 90, 150 is treated as 100 (a
            // full 360), and a negative value as 0.
            float sweep = (float)(360 * Math.Clamp(ProgressValue, 0, 100) / 100);
            // Starts at 90 degrees and ends at 90 minus the sweep, drawn clockwise and left open;
            // at 25 percent the arc runs from 90 to 0.
            canvas.DrawArc(x, y, size, size, 90, 90 - sweep, true, false);
        }
    }
}
