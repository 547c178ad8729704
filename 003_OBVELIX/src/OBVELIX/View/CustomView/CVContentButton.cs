/*
 * Wraps any content in a Border that acts as a button. Fill and CornerRadius become the Border's
 * Background and StrokeShape when they change. A tap gesture runs Command with a null parameter.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Rounded button around any Content: Fill paints it, CornerRadius rounds it, a tap runs
    /// Command.
    /// </summary>
    public class CVContentButton : Border
    {
        public static readonly BindableProperty FillProperty =
            BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(CVContentButton), null,
                propertyChanged: (b, o, n) => ((CVContentButton)b).Background = (Brush)n);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CVContentButton), 0d,
                propertyChanged: (b, o, n) => ((CVContentButton)b).StrokeShape = new RoundRectangle { CornerRadius = (double)n });

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CVContentButton), null);

        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public CVContentButton()
        {
            // No outline, so only Fill shows.
            StrokeThickness = 0;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // Disabled, no Command, or CanExecute(null) returning false all mean the tap does
                // nothing.
                if (IsEnabled && Command != null && Command.CanExecute(null))
                {
                    Command.Execute(null);
                }
            };
            GestureRecognizers.Add(tap);
        }
    }
}
