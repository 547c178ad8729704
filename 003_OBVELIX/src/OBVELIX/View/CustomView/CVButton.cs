/*
 * Builds a button from four layers stacked in one grid cell, later ones on top: a rounded Border
 * for the background, an Image, a CPLabel and a ContentView for custom content. Each bindable ID
 * property forwards its new value to the layer it drives. ColorID and ButtonVecID both rebuild the
 * background. A tap goes through OnTapped, which applies the pressed look, schedules TouchCancel
 * to undo it and runs Command. CPRadioGroup turns Anime off and sets Command itself.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.CustomView
{
    /// <summary>
    /// Tappable button made of a rounded background (ButtonVecID, IDG_*, or a plain ColorID), an
    /// image (ImageID), a text (TextID in TextColorID) and, in place of image and text, any
    /// CustomContent. A tap runs Command with CommandParameter; with Anime on, the button shows
    /// FadeInOpacity / FadeInScaleRate while pressed and returns after FadeOutTime.
    /// </summary>
    public class CVButton : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CVButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CVButton), null);

        public static readonly BindableProperty CustomContentProperty =
            BindableProperty.Create(nameof(CustomContent), typeof(Microsoft.Maui.Controls.View), typeof(CVButton), null,
                propertyChanged: (b, o, n) => ((CVButton)b).customArea.Content = (Microsoft.Maui.Controls.View)n);

        public static readonly BindableProperty ImageIDProperty =
            BindableProperty.Create(nameof(ImageID), typeof(string), typeof(CVButton), null,
                propertyChanged: (b, o, n) => ((CVButton)b).image.Source = CPUtils.ToImageSource((string)n));

        public static readonly BindableProperty ColorIDProperty =
            BindableProperty.Create(nameof(ColorID), typeof(string), typeof(CVButton), null,
                propertyChanged: (b, o, n) => ((CVButton)b).ShowBackground());

        public static readonly BindableProperty ButtonVecIDProperty =
            BindableProperty.Create(nameof(ButtonVecID), typeof(string), typeof(CVButton), null,
                propertyChanged: (b, o, n) => ((CVButton)b).ShowBackground());

        public static readonly BindableProperty TextIDProperty =
            BindableProperty.Create(nameof(TextID), typeof(string), typeof(CVButton), null,
                propertyChanged: (b, o, n) => ((CVButton)b).label.TextID = (string)n);

        public static readonly BindableProperty TextColorIDProperty =
            BindableProperty.Create(nameof(TextColorID), typeof(string), typeof(CVButton), null,
                propertyChanged: (b, o, n) => ((CVButton)b).label.ColorID = (string)n);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public Microsoft.Maui.Controls.View CustomContent
        {
            get => (Microsoft.Maui.Controls.View)GetValue(CustomContentProperty);
            set => SetValue(CustomContentProperty, value);
        }

        public string ImageID
        {
            get => (string)GetValue(ImageIDProperty);
            set => SetValue(ImageIDProperty, value);
        }

        public string ColorID
        {
            get => (string)GetValue(ColorIDProperty);
            set => SetValue(ColorIDProperty, value);
        }

        public string ButtonVecID
        {
            get => (string)GetValue(ButtonVecIDProperty);
            set => SetValue(ButtonVecIDProperty, value);
        }

        public string TextID
        {
            get => (string)GetValue(TextIDProperty);
            set => SetValue(TextIDProperty, value);
        }

        public string TextColorID
        {
            get => (string)GetValue(TextColorIDProperty);
            set => SetValue(TextColorIDProperty, value);
        }

        /// <summary>
        /// Switches both the pressed look and its reset in TouchCancel on or off; the command runs
        /// either way.
        /// </summary>
        public bool Anime { get; set; } = true;
        public double FadeInOpacity { get; set; } = 0.5;
        public double FadeInScaleRate { get; set; } = 0.9;
        /// <summary>
        /// Not an animation length: added to FadeOutTime it gives the delay before TouchCancel, 50
        /// + 100 = 150 ms by default.
        /// </summary>
        public uint FadeInScaleTime { get; set; } = 50;
        public uint FadeOutTime { get; set; } = 100;

        private readonly Border background = new Border { StrokeShape = new RoundRectangle { CornerRadius = 5 }, StrokeThickness = 1 };
        private readonly Image image = new Image();
        /// <summary>
        /// Gets the IDF_DEFAULTTXT font size when that ID maps to a size above zero; its text and
        /// colour come later through TextID and TextColorID.
        /// </summary>
        private readonly CPLabel label = new CPLabel { StyleID = "IDF_DEFAULTTXT", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        private readonly ContentView customArea = new ContentView();

        public CVButton()
        {
            // Run once here because change callbacks skip default values, so a button with no IDs
            // still gets a transparent fill and stroke.
            ShowBackground();
            Content = new Grid { Children = { background, image, label, customArea } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnTapped();
            GestureRecognizers.Add(tap);
        }

        private void OnTapped()
        {
            // A disabled button ignores the tap completely: no pressed look and no command.
            if (!IsEnabled)
            {
                return;
            }
            if (Anime)
            {
                Opacity = FadeInOpacity;
                Scale = FadeInScaleRate;
                // The look is set at once, not animated, and reset after the combined delay; if
                // the current thread has no dispatcher, nothing is scheduled and the look stays
                // until TouchCancel is called.
                Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread()?.DispatchDelayed(TimeSpan.FromMilliseconds(FadeInScaleTime + FadeOutTime), TouchCancel);
            }
            // Runs straight after the pressed look is set, before the reset, and only when
            // CanExecute accepts CommandParameter.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Ends the pressed look at once.
        /// </summary>
        public void TouchCancel()
        {
            if (Anime)
            {
                Opacity = 1.0;
                Scale = 1.0;
            }
        }

        private void ShowBackground()
        {
            // ButtonVecID wins whenever it yields a fill colour, ColorID is tried only otherwise,
            // and with neither the fill is transparent; the stroke comes from ButtonVecID alone.
            var fill = Resource.ButtonVec.GetFillColor(ButtonVecID) ?? Resource.Color.GetColor(ColorID);
            background.BackgroundColor = fill ?? Colors.Transparent;
            background.Stroke = Resource.ButtonVec.GetStrokeColor(ButtonVecID) ?? Colors.Transparent;
        }
    }
}
