using OBVELIX.View.CustomView;

namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Grid of CVButtons that act as radio buttons: tapping the n-th button makes SelectIndex n;
    /// the selected button is shown at full opacity, the others dimmed.
    /// </summary>
    public class CPRadioGroup : Grid
    {
        public static readonly BindableProperty SelectIndexProperty =
            BindableProperty.Create(nameof(SelectIndex), typeof(int), typeof(CPRadioGroup), -1,
                propertyChanged: (b, o, n) => ((CPRadioGroup)b).ShowSelection());

        public int SelectIndex
        {
            get => (int)GetValue(SelectIndexProperty);
            set => SetValue(SelectIndexProperty, value);
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is CVButton button)
            {
                button.Anime = false;
                button.Command = new Microsoft.Maui.Controls.Command(() => SelectIndex = Buttons().IndexOf(button));
                ShowSelection();
            }
        }

        private List<CVButton> Buttons()
        {
            return Children.OfType<CVButton>().ToList();
        }

        private void ShowSelection()
        {
            var buttons = Buttons();
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Opacity = (i == SelectIndex) ? 1.0 : 0.5;
            }
        }
    }
}
