namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Lays its children out at the design size BaseWidth x BaseHeight and scales them so that
    /// the width (WidthFit) or the height (HeightFit) fills the space given.
    /// </summary>
    public class ScaleLayout : Grid
    {
        public enum FitTypeDefine
        {
            WidthFit,
            HeightFit,
        }

        public double BaseWidth { get; set; }

        public double BaseHeight { get; set; }

        public FitTypeDefine FitType { get; set; } = FitTypeDefine.WidthFit;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (BaseWidth <= 0 || BaseHeight <= 0 || width <= 0 || height <= 0)
            {
                return;
            }
            double scale = FitType == FitTypeDefine.WidthFit ? width / BaseWidth : height / BaseHeight;
            foreach (var child in Children.OfType<VisualElement>())
            {
                child.WidthRequest = BaseWidth;
                child.HeightRequest = BaseHeight;
                child.AnchorX = 0;
                child.AnchorY = 0;
                child.Scale = scale;
            }
        }
    }
}
