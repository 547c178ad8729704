/*
 * Lays out a row cell: a body grid fills the top star row, a half-transparent gray overlay sits in
 * the same cell, and a thin separator border fills the auto-sized bottom row. A tap anywhere on
 * the view raises the Tapped event and then runs TappedCommand, but only while CellEnable is true.
 * Setting CellEnable shows or hides the overlay through the bindable property's change callback.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace OBVELIX.View.CustomParts
{

    public class CPContentViewBase : ContentView
    {
        private Grid rootLayout;
        private Grid bodyArea;
        private Grid disableArea;
        private Border separatorLine;

        public CPContentViewBase()
        {
            // Starts hidden; its 1-unit top and bottom margin leaves a thin strip of the body
            // uncovered at each edge.
            disableArea = new Grid
            {
                BackgroundColor = Colors.Gray,
                Opacity = 0.5,
                IsVisible = false,
                Margin = new Thickness(0, 1, 0, 1)
            };

            // ダミー不可エリアのタップジェスチャー登録
            TapGestureRecognizer disableAreaTap = new TapGestureRecognizer();
            disableAreaTap.Tapped += (s, e) =>
            {
                // 何もしない
            };
            disableArea.GestureRecognizers.Add(disableAreaTap);

            // Row 0 stretches to take all remaining height, and row 1 sizes itself to the
            // separator.
            rootLayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            bodyArea = new Grid();

            // A dynamic resource reference follows later changes to the "PageBackgroundColor"
            // resource at runtime.
            rootLayout.SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");

            float strokeThickness = 1;
            separatorLine = new Border
            {
                Stroke = GetSeparatorColor(),
                StrokeThickness = strokeThickness,
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = (CornerRadius)0
                },
                BackgroundColor = Colors.Transparent,
                Opacity = 0.3f,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0.2, 0, 0.2)
            };

            rootLayout.Add(bodyArea, 0, 0);
            // The overlay is added after the body into the same cell, so it draws on top of the
            // body content.
            rootLayout.Add(disableArea, 0, 0);
            rootLayout.Add(separatorLine, 0, 1);

            separatorLine.VerticalOptions = LayoutOptions.End;
            separatorLine.HorizontalOptions = LayoutOptions.Fill;

            this.Content = rootLayout;

            // Base側のタップジェスチャー登録
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (s, e) => OnTapped();
            this.GestureRecognizers.Add(tapGesture);
        }

        /// <summary>
        /// The getter returns the inner grid, not the view last assigned; the setter clears that
        /// grid and places the new view in it. Assigning twice leaves only the second view, and the
        /// overlay stays above it because the grid itself is never replaced.
        /// </summary>
        public Grid BodyArea
        {
            get => bodyArea;
            set
            {
                bodyArea.Clear();
                bodyArea.Add(value, 0, 0);
            }
        }

        public event EventHandler? Tapped;

        private void OnTapped()
        {
            // A disabled row takes no tap, also on the margin and the separator the overlay leaves.
            if (!CellEnable) return;
            // The event is raised before the command, and the command always receives null as its
            // parameter.
            Tapped?.Invoke(this, EventArgs.Empty);
            TappedCommand?.Execute(null);
        }

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(
                nameof(TappedCommand),
                typeof(Command),
                typeof(CPContentViewBase),
                default(Command),
                BindingMode.OneWay);

        public Command? TappedCommand
        {
            get => (Command?)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        /// <summary>
        /// Fixed color, so unlike the background it does not follow resource changes.
        /// </summary>
        private static Color GetSeparatorColor()
        {
            return Color.FromRgba("#333333");
        }

        /// <summary>
        /// Defaults to true, so a new cell starts enabled with the overlay hidden.
        /// </summary>
        public static readonly BindableProperty CellEnableProperty =
            BindableProperty.Create(
                nameof(CellEnable),
                typeof(bool),
                typeof(CPContentViewBase),
                true,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    bool ena = (bool)newValue;
                    ((CPContentViewBase)bindable).enaChangeCell(ena);
                });

        public bool CellEnable
        {
            get => (bool)GetValue(CellEnableProperty);
            set => SetValue(CellEnableProperty, value);
        }

        private void enaChangeCell(bool ena)
        {
            if (rootLayout != null)
            {
                // CellEnable false makes the overlay visible; true hides it again.
                disableArea.IsVisible = !ena;
            }
        }
    }
}
